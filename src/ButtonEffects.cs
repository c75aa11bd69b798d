/*
 * Loops a glint sweep: AnimateGlint moves the glint by endX over 1.8 seconds, then resetGlintPos
 * snaps it back to startX and schedules another sweep 0.9 seconds later while glintActive stays
 * set.
 */
using UnityEngine;

public class ButtonEffects : MonoBehaviour {
	public GameObject glint;
	private bool glintActive;

	public float startX = -550f;
	public float endX = 1100f;

	// Use this for initialization
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		glintActive = false;
		glint.transform.localPosition = new Vector3 (startX, 0f, 0f);
	}
	
	public void AnimateGlint(){
		glintActive = true;
		iTween.MoveBy (glint, iTween.Hash ("x",endX, "time", 1.8f, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "resetGlintPos"));
	}

	private void resetGlintPos(){
		glint.transform.localPosition = new Vector3 (startX, 0f, 0f);
		if (glintActive) {
			Invoke ("AnimateGlint", 0.9f);
		}
	}

	public void StopAnimateGlint(){
		glintActive = false;
		// A sweep already moving still finishes and resets, but the cleared flag keeps it from
		// rescheduling.
		CancelInvoke ("AnimateGlint");
	}
}
