/*
 * Shows a UI text alert that either blinks or pulses. Show picks the effect by its text: "EXTRA
 * BALL" fades in once, then pulses in scale through iTween until StopScale ends it, while any
 * other text blinks through repeated Loop calls until FadeOut has counted loopThresh fade-outs.
 * Move slides the alert down through Update and, for other text, restarts the blink dimmer. Reset
 * cancels all of it and puts the alert back where Start found it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Alert : MonoBehaviour {
	Text alertText;
	RectTransform rt;
	Vector3 new_v, start_v;
	/// <summary>
	/// Times are in seconds: with loopDel 0.5 and fadeLoopDel 0.2, a blink starts every 0.5 s and
	/// each starts fading out 0.2 s after it fades in.
	/// </summary>
	private float hideDel = 1.5f,	sTime = 0.2f,	hTime = 0.2f,	loopDel = 0.5f,	fadeLoopDel = 0.2f,	moveSpeed = 5;
	private bool moving;
	private int loopCounter;
	private int loopThresh = 3;

	private float fadeToA = 1;
	

	void Awake () {
		alertText = this.gameObject.GetComponent<Text>();
		rt = this.gameObject.GetComponent<RectTransform> ();
	}

	void Start () {
		// Captured after Awake has found rt; Reset returns the alert to this point.
		start_v = new Vector3 (rt.position.x, rt.position.y, rt.position.z);
	}
	

	void Update () {
		if (moving) {
			MoveDown ();
		}
	}

	public void SetText(string s){
		alertText.text = s;
	}

	public void Show(string s){
		if (s == "EXTRA BALL") {
			ExtraLoop ();
		}
		else {
			AlphaLoop ();
		}
	}

	IEnumerator ShowDel(string s, float del){
		yield return new WaitForSeconds (del);
		Show (s);
	}

	void AlphaLoop(){
		InvokeRepeating ("Loop", 0, loopDel);
	}

	void Loop(){
		FadeIn ();
		Invoke ("FadeOut", fadeLoopDel);
	}

	public void FadeIn(){
		alertText.CrossFadeAlpha (fadeToA, hTime, false);
	}

	public void FadeOut(){
		loopCounter++;

		// loopCounter is raised before the check, so with loopThresh 3 the repeat is cancelled
		// during the third fade-out, which still runs, giving three blinks in all.
		if (loopCounter >= loopThresh) {
			CancelInvoke ("Loop");
		}
			alertText.CrossFadeAlpha (0, hTime, false);
		
	}

	public void Hide(){
		alertText.CrossFadeAlpha (0, 0, false);
	}

    void ExtraLoop()
    {
        Loop_Extra();
    }

    void Loop_Extra(){
        FadeIn();
        Invoke("ScaleIn", 0.3f);
        Invoke("StopScale", 1.6f);
    }

    void ScaleIn()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash(
            "x", 1.6f,
            "y", 1.6f,
            "time", 0.2f,
            "loopType", iTween.LoopType.pingPong,
            "easetype", iTween.EaseType.linear
            ));
    }

    void StopScale()
    {
        iTween.Stop(this.gameObject);
        transform.localScale = new Vector3 (1f, 1f, 1f);
        alertText.CrossFadeAlpha(0, hTime, false);
    }

	public void Move(){
		new_v = new Vector3 (rt.position.x, rt.position.y - 0.7f, rt.position.z); //.7 for movement

			moving = true;

		if (alertText.text == "EXTRA BALL") {
						
		} else {
						// Zeroing the counter lets a new three-blink run play at alpha 0.2,
						// starting 0.1 s later.
						fadeToA = .2f;
						CancelInvoke ("Loop");
						loopCounter = 0;
						StartCoroutine (ShowDel (alertText.text, .1f));
				}
	}

	void MoveDown () {
		float step = moveSpeed * Time.deltaTime; // calculate distance to move
		transform.position = Vector3.MoveTowards(rt.position, new_v, step);
		if (rt.position.y <= new_v.y) {
			moving = false;
		}
	}


    public void Reset(){
        // Cancels every pending blink, fade, pulse and delayed show, and ends a running pulse.
        CancelInvoke();
        StopAllCoroutines();
        StopScale();
        alertText.CrossFadeAlpha(0, 0.2f, false);
        fadeToA = 1;
        loopCounter = 0;
        moving = false;
        rt.position = start_v;
    }

    public void Hello()
    {
    }

    }
