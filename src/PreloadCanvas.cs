using UnityEngine;
using UnityEngine.UI;

public class PreloadCanvas : MonoBehaviour 
{

    public GameObject sceneChangerOverlay;
    Image sceneChangerOverlay_img;
    public GameObject nattyImage;
    Image nattyImage_img;

    float fadeTime = .6f;

	// Use this for initialization
    void Awake()
    {
        sceneChangerOverlay_img = sceneChangerOverlay.GetComponent<Image> ();
        nattyImage_img = nattyImage.GetComponent<Image> ();
    }

    public void fadeOutPreload()
    {
        nattyImage_img.CrossFadeAlpha (0f, fadeTime, false);
        // Invoke finds the method by its name string, so fadeChangerDel must keep that exact name.
        // The one-second delay outlasts the 0.6-second image fade, so the image is gone before the
        // overlay starts to fade.
        Invoke ("fadeChangerDel", 1f);
    }

    void fadeChangerDel()
    {
        sceneChangerOverlay_img.CrossFadeAlpha (0f, .5f, false);
    }

    void Start () 
	{

        
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
