/// <summary>
/// A button click reported through UiEventDispatcher.
/// </summary>
public class ClickInfo
{
    public string UIAction;
    public string UILocation;
    public string UIName;
    public string UIType;
}
