/*
 * Shows and hides a notice made of an image and a text by fading their alpha together. ShowNote
 * puts the shop note count from Manager into the text and fades both in over fadeInTime. HideNote
 * hides them at once, and FadeNote fades them out over a given time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{

    float fadeInTime = .1f;
    Text note_text;
    Image note_image;

    void Awake()
    {
        // The child order is relied on: child 1 must hold the Text and child 0 the Image, or these
        // fields are null.
        note_text = this.gameObject.transform.GetChild (1).gameObject.GetComponent<Text> ();
        note_image = this.gameObject.transform.GetChild (0).gameObject.GetComponent<Image> ();
        // A zero duration hides both at once, so the notice starts invisible.
        note_text.CrossFadeAlpha (0f, 0f, false);
        note_image.CrossFadeAlpha (0f, 0f, false);
    }

    void Start ()
    {
        note_text.text = "0";
    }

    public void ShowNote()
    {
        note_text.text = Manager.instance.GetNotes_shop().ToString ();
        note_text.CrossFadeAlpha (1f, fadeInTime, false);
        note_image.CrossFadeAlpha (1f, fadeInTime, false);
    }

    public void HideNote()
    {
        note_text.CrossFadeAlpha (0f, 0f, false);
        note_image.CrossFadeAlpha (0f, 0f, false);
    }

    public void FadeNote(float fadeTimeIs)
    {
        note_text.CrossFadeAlpha (0f, fadeTimeIs, false);
        note_image.CrossFadeAlpha (0f, fadeTimeIs, false);
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
