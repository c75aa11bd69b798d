/// <summary>
/// Privacy overlay opened from settings.
/// </summary>
public class GDPROverlay : SlideOverlay {
}
