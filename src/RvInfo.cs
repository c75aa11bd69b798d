/// <summary>
/// A rewarded-video impression or view reported by the continue popup.
/// </summary>
public class RvInfo
{
    public string Location;
    public bool IsRvAvailable;
    public string RvType;
}
