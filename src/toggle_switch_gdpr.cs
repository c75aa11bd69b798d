/*
 * Ad consent switch backed by the allAds PlayerPref, which counts as on when unset. Start sets the
 * face colour and the YES/NO label; when the pref is off, it also shifts the face right by 200
 * units times scaleFactor. slideFace reports the click through UiEventDispatcher, flips the pref
 * and label, plays a sound and tweens the face. The colour is applied in changeFaceColor when the
 * tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class toggle_switch_gdpr : MonoBehaviour
{
	public GameObject face;
    public GameObject buBg;
    public GameObject faceTxt;
    Text faceTxt_txt;
    public Canvas canvas;
    public Color onColor;
    public Color offColor;
	public CanvasRenderer targetSpriteRenderer;
    public Color targetColor;
	public float tweenDuration = 1f;
	bool buOn = true;
	bool allAds = true;
	float scaleFactor;

    void Awake()
    {
		// The label is looked up in Awake so it exists before Start writes to it.
		faceTxt_txt = faceTxt.GetComponent<Text>();
    }

	void Start()
    {
		// get targetSpriteRenderer
		targetSpriteRenderer = face.GetComponent<CanvasRenderer>();
		// set curve correction value
		scaleFactor = face.GetComponentInParent<Canvas>().scaleFactor;

		// check toggle type
		allAds = PlayerPrefs.GetInt("allAds", 1) == 1;
		if (allAds) {
			faceTxt_txt.text = "YES";
			buOn = true;
			targetColor = onColor;
			targetSpriteRenderer.SetColor(targetColor);
		} else {
			faceTxt_txt.text = "NO";
			buOn = false;
			targetColor = offColor;
			targetSpriteRenderer.SetColor(targetColor);
			Vector3 correctX = new Vector3(face.transform.position.x + (200f * scaleFactor), face.transform.position.y, 0);
			face.transform.SetPositionAndRotation(correctX, Quaternion.identity);
			face.transform.position = correctX;
		}
    }

    public void slideFace () {
		print("slideFace");
		float hor = 20;
		float duration = .1f;
		if (buOn) {
			// The click is reported before the slide, named for the action taken: TurnOff while
			// the switch is on.
			UiEventDispatcher.NotifyButtonClick(new ClickInfo
			{
				UIAction = "Click",
				UILocation = "GDPRPopup",
				UIName = "Button_TurnOff",
				UIType = "Button"
			});

			// With scaleFactor 1.5 the face moves 300 units right, landing where Start places an
			// off switch.
			hor = 200f * scaleFactor;
			targetColor = offColor;
			AudioManager.instance.Play("slide");
			faceTxt_txt.text = "NO";
			PlayerPrefs.SetInt("allAds", 0);
		} else {
			UiEventDispatcher.NotifyButtonClick(new ClickInfo
			{
				UIAction = "Click",
				UILocation = "GDPRPopup",
				UIName = "Button_TurnOn",
				UIType = "Button"
			});
			// Moves back by the same amount, returning the face to the on position.
			hor = -200f * scaleFactor;
			targetColor = onColor;      

			AudioManager.instance.Play("slide");
			faceTxt_txt.text = "YES";
			PlayerPrefs.SetInt("allAds", 1);
		}

		// The label and pref change at tap time; only the colour waits for the tween to finish.
		iTween.MoveBy(face, iTween.Hash("x", hor, "time", duration, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "changeFaceColor"));
		buOn = !buOn;
	}


	void changeFaceColor() 
    {   
		print("changeFaceColor");      
        targetSpriteRenderer.SetColor(targetColor);
    }
}
