using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A title overlay that waits off screen and slides in sideways by 1504 canvas units, as the rate
/// and no-internet popups do. Its buttons are tappable only while it is shown.
/// </summary>
public class SlideOverlay : MonoBehaviour {

	public GameObject[] buttons;

	public void Open() {
		Slide (1, 0.3f);
		setButtons (true);
	}

	public void Close() {
		Slide (-1, 0.3f);
		setButtons (false);
	}

	protected void Slide(int direction, float time) {
		float x = direction * 1504 * gameObject.GetComponentInParent<Canvas>().scaleFactor;
		if (time == 0) {
			transform.position = new Vector3 (transform.position.x + x, transform.position.y, transform.position.z);
		} else {
			iTween.MoveBy (gameObject, iTween.Hash ("x", x, "time", time, "easetype", iTween.EaseType.linear));
		}
	}

	protected void setButtons(bool on) {
		for (int i = 0; i < buttons.Length; i++) {
			buttons [i].GetComponent<Button> ().interactable = on;
		}
	}
}
