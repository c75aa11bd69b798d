/*
 * Strobes a Text, Image or SpriteRenderer, chosen by sourceInt as 0, 1 or 2, through a gradient.
 * startAnimation sets gradientAni, and Update then samples the gradient every frame. stopAnimation
 * clears the flag and writes origColor back to the same target, so sourceInt must match the
 * component that is present.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFlashing : MonoBehaviour {
	public int sourceInt;
	public Color origColor;
	public Gradient gradient;
	private bool gradientAni;
	private Text textIs;
	private Image imageIs;
	private SpriteRenderer srIs;
	private Color lerpedColor;
	public float strobeDuration = 1f;
	private float timeIs = 5f;
	private Renderer rend;
	private Object objIs;

	// Use this for initialization
	void Awake () {
		rend = GetComponent<Renderer>();
		textIs = GetComponent<Text>();
		imageIs = GetComponent<Image>();
		srIs = GetComponent<SpriteRenderer> ();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (gradientAni) {
			// PingPong bounces t between 0 and strobeDuration. With a duration of 1, t rises from
			// 0 to 1 in one second and then falls back.
			float t= Mathf.PingPong (Time.time / 1f, strobeDuration);
			if (sourceInt == 0) {
				// Alpha is forced to 1, whatever the gradient's alpha is.
				textIs.color = new Color (gradient.Evaluate(t).r,gradient.Evaluate(t).g,gradient.Evaluate(t).b, 1f);
			} else if (sourceInt == 1) {
				imageIs.color = new Color (gradient.Evaluate(t).r,gradient.Evaluate(t).g,gradient.Evaluate(t).b, 1f);
			} else if (sourceInt == 2) {
				srIs.color = new Color (gradient.Evaluate(t).r,gradient.Evaluate(t).g,gradient.Evaluate(t).b, 1f);
			}

		}
	}
	void stopAni(){
		gradientAni = false;
		rend.material.color = Color.white;
	}
	public void startAnimation(){
		timeIs = 1f;
		gradientAni = true;
	}
	public void stopAnimation(){
		gradientAni = false;
		if (sourceInt == 0) {
			textIs.color = origColor;
		} else if (sourceInt == 1) {
			imageIs.color = origColor;
		} else if (sourceInt == 2) {
			srIs.color = origColor;
		}
	}
}
