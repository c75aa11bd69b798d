/// <summary>
/// A popup impression reported through UiEventDispatcher.
/// </summary>
public class PopupInfo
{
    public string UIAction;
    public string UILocation;
    public string UIName;
    public string UIType;
}
