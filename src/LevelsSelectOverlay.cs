/// <summary>
/// Levels overlay. StartOpen shows it at once, for a title that comes back with it open.
/// </summary>
public class LevelsSelectOverlay : SlideOverlay {

	public void StartOpen() {
		Slide (1, 0f);
		setButtons (true);
	}

	public void Close(bool instant) {
		Slide (-1, instant ? 0f : 0.3f);
		setButtons (false);
	}
}
