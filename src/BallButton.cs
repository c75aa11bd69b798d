/*
 * Acts as one selectable ball in the shop. Start finds the shop component two levels up and sends
 * ballId and sheetId, set through create, to ballTap on each click. The highlight methods set the
 * image alpha directly, Hide and Show cross-fade it, and activate/deActivate toggle raycasts and
 * interactability together.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallButton : MonoBehaviour {

	public GameObject shopOver;
	private shop shopOver_sc;
	public int ballId;
	public int sheetId;
	private Button bu;
	private Image buImage;

	// Use this for initialization
	void Awake () 
	{
		bu = gameObject.GetComponent<Button>();
		buImage = gameObject.GetComponent<Image>();
	}

	void Start () 
	{
		// This replaces any inspector value, so the button must sit exactly two levels below the
		// shop object.
		shopOver = gameObject.transform.parent.parent.gameObject;
		shopOver_sc = shopOver.GetComponent<shop>();		
		bu.onClick.AddListener (buttonTap);
	}

	void buttonTap()
	{
		shopOver_sc.ballTap(ballId, sheetId);
	}

	void Update () {
	}

	/// <summary>
	/// The ids are read at click time, so create only has to run before the first tap.
	/// </summary>
	public void create(int id, int sheet)
	{
		sheetId = sheet;
		ballId = id;
	}

	public void highlight()
	{
		alphaSelectedBall(1f);
	}

	public void unhighlight()
	{
		alphaSelectedBall(0f);
	}

	public void Hide(float fadeTime)
	{
		buImage.CrossFadeAlpha(0, (fadeTime), false);
	}

	public void Show(float fadeTime)
	{
		buImage.CrossFadeAlpha(1, (fadeTime), false);
	}

	public void AnimateNote()
	{
		alphaSelectedBall(0.2f);
	}

	void alphaSelectedBall(float transparency)
	{
		Color color = buImage.color;
		color.a = transparency;
		buImage.color = color;
	}

	public void deActivateButton() 
	{
		// make raycast false
		buImage.raycastTarget = false;
		// make non interactable
		bu.interactable = false;
	}

	public void activateButton() 
	{
		// make raycast true
		buImage.raycastTarget = true;
		// make interactable
		bu.interactable = true;
	}
}
