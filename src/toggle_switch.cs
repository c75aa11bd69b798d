/*
 * Animated on/off switch for the sfx or vibe setting stored in PlayerPrefs. Start reads the stored
 * value and colours the face; when the setting is off, it shifts the face right by 100 units times
 * the canvas scaleFactor. slideFace flips the stored setting, plays a sound and tweens the face
 * with iTween. The colour is applied in changeFaceColor once the tween ends. buOn tracks the
 * visual state and must match the face position, since each slide moves by a fixed relative
 * offset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class toggle_switch : MonoBehaviour
{

    public GameObject face;
    public GameObject buBg;
    public Canvas canvas;
    public Color onColor;
    public Color offColor;
	public CanvasRenderer targetSpriteRenderer;
    public Color targetColor;
	public float tweenDuration = 1f;
	bool buOn = true;
	public string toggleType;
	float scaleFactor;

    // Start is called before the first frame update
    void Start()
    {
		// get targetSpriteRenderer
		targetSpriteRenderer = face.GetComponent<CanvasRenderer>();
		// set curve correction value
		scaleFactor = face.GetComponentInParent<Canvas>().scaleFactor;

		// check toggle type
		if (toggleType == "sfx") {
			// A missing key reads as 0, so the switch shows off until the key is set to 1.
			if (PlayerPrefs.GetInt("sfx") == 1) {
				buOn = true;
				targetColor = onColor;
				targetSpriteRenderer.SetColor(targetColor);
			} else {
				buOn = false;
				targetColor = offColor;
				targetSpriteRenderer.SetColor(targetColor);
				// The face is laid out at the on position; off moves it right by 100 times
				// scaleFactor, for example 200 units at a factor of 2.
				Vector3 correctX = new Vector3(face.transform.position.x + (100f * scaleFactor), face.transform.position.y, 0);
				face.transform.SetPositionAndRotation(correctX, Quaternion.identity);
				face.transform.position = correctX;
			}
		}
		if (toggleType == "vibe") {
			if (PlayerPrefs.GetInt("vibe") == 1) {
				buOn = true;
				targetColor = onColor;
				targetSpriteRenderer.SetColor(targetColor);
			} else {
				buOn = false;
				targetColor = offColor;
				targetSpriteRenderer.SetColor(targetColor);
				Vector3 correctX = new Vector3(face.transform.position.x + (100f * scaleFactor), face.transform.position.y, 0);
				face.transform.SetPositionAndRotation(correctX, Quaternion.identity);
				face.transform.position = correctX;
			}
		}
    }

    public void slideFace () {
		// The initial 20 is always replaced by one of the two branches.
		float hor = 20;
		float duration = .1f;
		if (buOn) {
			// Moving right means off, matching the offset Start applies for a stored 0.
			hor = 100f * face.GetComponentInParent<Canvas>().scaleFactor;

			targetColor = offColor;
			AudioManager.instance.Play("slide");
			if (toggleType == "sfx") {
				PlayerPrefs.SetInt("sfx", 0);
			} else if (toggleType == "vibe") {
				iOSHapticFeedback.Instance.IsEnabled = false; // skickar hardvaru feedback stäng av.
				PlayerPrefs.SetInt("vibe", 0);
			}

		} else {
			hor = -100f * face.GetComponentInParent<Canvas>().scaleFactor;
			targetColor = onColor;      
			if (toggleType == "sfx") {
				PlayerPrefs.SetInt("sfx", 1);
			} else if (toggleType == "vibe") {
				iOSHapticFeedback.Instance.IsEnabled = true;
				PlayerPrefs.SetInt("vibe", 1);
			}
			AudioManager.instance.Play("slide");
		}

		// MoveBy is relative, so slides alternate between +hor and -hor around the on position.
		// The colour change waits for the oncomplete callback, which calls changeFaceColor by name
		// on this object.
		iTween.MoveBy(face, iTween.Hash("x", hor, "time", duration, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "changeFaceColor"));
		// buOn flips at tap time, so the next tap takes the other branch even if the tween is
		// still running.
		buOn = !buOn;
	}


	void changeFaceColor() 
    {               
        targetSpriteRenderer.SetColor(targetColor);
    }
}
