/// <summary>
/// Quit confirmation opened by the back key on the title.
/// </summary>
public class QuitOverlay_title : SlideOverlay {
}
