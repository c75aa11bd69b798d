/*
 * Fades the sprite's alpha with iTween value tweens, each calling setAlpha by name with the
 * interpolated value on every update. FadeOutFromValue saves its starting alpha in lastAlpha,
 * which FadeInToValue later fades back up to.
 */
using UnityEngine;

public class Alpha : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	private float lastAlpha = 1f;

	// Use this for initialization
	void Awake () {
		spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	public void FadeOut(float timeIs){
		iTween.ValueTo (gameObject, iTween.Hash ("from",1f, "to", 0f, "time", timeIs, "easetype", "linear", "onupdate", "setAlpha"));
	}
	public void FadeIn(float timeIs){
		iTween.ValueTo (gameObject, iTween.Hash ("from",0f, "to", 1f, "time", timeIs, "easetype", "linear", "onupdate", "setAlpha"));
	}
	public void FadeOutFromValue(float timeIs, float aVal){
		aVal = spriteRenderer.color.a;
		// Saved so that FadeInToValue can restore this level. For example, 0.6 fades to 0 and
		// later back to 0.6.
		lastAlpha = aVal;
		iTween.ValueTo (gameObject, iTween.Hash ("from",aVal, "to", 0f, "time", timeIs, "easetype", "linear", "onupdate", "setAlpha"));
	}
	public void FadeInToValue(float timeIs, float aVal){
		aVal = lastAlpha;
		iTween.ValueTo (gameObject, iTween.Hash ("from",0f, "to", aVal, "time", timeIs, "easetype", "linear", "onupdate", "setAlpha"));
	}
	public void setAlpha(float newAlpha){
		// Only alpha changes; the sprite's RGB is kept.
		spriteRenderer.color = new Color (spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, newAlpha);
	}
}
