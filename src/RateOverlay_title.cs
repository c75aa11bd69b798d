/*
 * Slides a rating popup sideways onto and off the screen, enabling its yes and no buttons when
 * opened and disabling them when closed. Awake caches the Text and Button components, so Open and
 * Close rely on it having run first. Open also reports an impression to the UI event dispatcher,
 * and the tap handlers only play a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateOverlay_title : MonoBehaviour {

	public GameObject canvas;
	private CanvasScript canvas_sc;

	public GameObject header;
	private Text headerTxt;
	public GameObject yes, no;
	private Button yes_bu, no_bu;
	public GameObject panel;
	public GameObject panel_under;


	void Awake () {
		canvas_sc = canvas.GetComponent<CanvasScript>();

		headerTxt = header.GetComponent<Text>();
		yes_bu = yes.GetComponent<Button>();
		no_bu = no.GetComponent<Button>();
	}

	// Use this for initialization
	void Start () {
	}

	public void Open() {
		UiEventDispatcher.NotifyPopupOpen(new PopupInfo() {
			UIAction = "Impression",
			UILocation = "RatePopup",
			UIName = "RatePopupImpression",
			UIType = "Popup"
		});

		// MoveBy is relative, and multiplying by the canvas scaleFactor turns the 1504-unit offset
		// into screen units (a scale of 0.5 moves 752).
		iTween.MoveBy(gameObject, iTween.Hash("x", 1504 * gameObject.GetComponentInParent<Canvas>().scaleFactor, "time", 0.3f, "easetype", iTween.EaseType.linear));
		activateButtons();
	}
	public void Close() {
		iTween.MoveBy(gameObject, iTween.Hash("x", -1504 * gameObject.GetComponentInParent<Canvas>().scaleFactor, "time", 0.3f, "easetype", iTween.EaseType.linear));
		deActivateButtons();
	}

	void activateButtons() {
		yes_bu.interactable = true;
		no_bu.interactable = true;
	}

	void deActivateButtons() {
		yes_bu.interactable = false;
		no_bu.interactable = false;
	}

	public void xTap() {
		AudioManager.instance.Play("click");
	}

	public void YesTap() {
		AudioManager.instance.Play("click");
	}

	public void NoTap() {
		AudioManager.instance.Play("click");
	}
}
