/*
 * Shows and hides a popup panel by sliding it sideways with iTween, and reports each opening as a
 * popup impression through UiEventDispatcher. Awake caches the header text and OK button
 * components from the assigned objects. Open and Close move the panel by equal and opposite
 * amounts, so it returns to its starting place only if the calls alternate.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoAdsOverlay : MonoBehaviour
{
    public GameObject gameLogic;
    private GameLogic gameLogic_sc;
    public GameObject header;
    private Text headerTxt;
    public GameObject ok;
    private Button ok_bu;


    public GameObject panel;//we put the image here that shows it is used as a button
    public GameObject panel_under;//we put the invisible image here that actually handles the 'click / tap' events


    /// <summary>
    /// Components are looked up in Awake, which Unity runs before Start, so they are cached before
    /// any other script's Start code runs.
    /// </summary>
    void Awake()
    {
        gameLogic_sc = gameLogic.GetComponent<GameLogic>();
        //OK stuff
        headerTxt = header.GetComponent<Text>();

        ok_bu = ok.GetComponent<Button>();
        
    }
    void Start()
    {
        
    }

    //------------------Open-----------------------
    public void Open()
    {
        UiEventDispatcher.NotifyPopupOpen(new PopupInfo {
            UIAction = "Impression",
            UILocation = "NoAdsPopup",
            UIName = "NoAdsPopupImpression",
            UIType = "Popup"
        });
        print("no internet OPEN");
        // The 1504 distance is multiplied by the parent Canvas's scaleFactor.
        iTween.MoveBy(gameObject,
            iTween.Hash("x", 1504 * gameObject.GetComponentInParent<Canvas>().scaleFactor,
                        "time", 0.3f,
                        "easetype", iTween.EaseType.linear));
    }
    //------------------Close-----------------------
    public void Close()
    {
        iTween.MoveBy(gameObject,
            iTween.Hash("x", -1504 * gameObject.GetComponentInParent<Canvas>().scaleFactor,
                        "time", 0.3f,
                        "easetype", iTween.EaseType.linear));
        
    }
    //------------------BUTTONS On Off-----------------------
    private void activateButtons()
    {
        ok_bu.interactable = true;
    }
    private void deActivateButtons()
    {
        ok_bu.interactable = false;
    }

    //------------------xClose-----------------------
    public void xTap()
    {
        // Each of the three tap handlers only plays the click sound.
        AudioManager.instance.Play("click");
    }
    public void YesOkTapTap()
    {
        AudioManager.instance.Play("click");
    }
    public void NoTap()
    {
        AudioManager.instance.Play("click");
    }
}
