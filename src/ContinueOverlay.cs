/*
 * Runs the continue popup shown when a game ends. Open slides the panel on screen, enables its
 * buttons and, after a short delay, starts a countdown that fills a circular meter while stepping
 * through pieColors. The button handlers only set a flag, and the countdown acts on it at its next
 * step. A continue goes through ContinueTap, which plays a rewarded video and reports the result
 * to GameLogic; a decline goes through NoThanksTap. A meter that fills with no tap closes the
 * popup as a silent No Thanks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class ContinueOverlay : MonoBehaviour
{
    public GameObject shop_go;
    shop shop_sc;

    public GameObject gameLogic;
    GameLogic gameLogic_sc;


    // Sub Info Layer components
    public GameObject xBu;
    
    public GameObject header;
    Text headerTxt;
    
    public GameObject bar;
    RectTransform barRect;
    
    public GameObject circleMeter;
    public Color[] pieColors;
    private Image circleMeter_img;
    private int pieCounter = 0;

    public GameObject desc;
    Text descTxt;
    
    Button xButton;
    
    public GameObject continueGame;
    Button continueGame_bu;
    
    public GameObject noThanks;
    Button noThanks_bu;
    
    public GameObject panel;
    public GameObject panel_under;
    
    int ballId, sheetid;
    
    bool hasContinued = false;
    bool hasNoThanked = false;

    /// <summary>
    /// Cleared by Show and set by Close; while true, the countdown in Fade stands still.
    /// </summary>
    bool isPaused = false;
    
    // Animation
    private float pieAm = 0f;
    /// <summary>
    /// Fill gained between colour changes, so the meter changes colour roughly every 25 of its 0.01
    /// steps.
    /// </summary>
    float pieThresh = 0.25f;

    void Awake()
    {
        gameLogic_sc = gameLogic.GetComponent<GameLogic>();
        circleMeter_img = circleMeter.GetComponent<Image>();
        continueGame_bu = continueGame.GetComponent<Button>();
        noThanks_bu = noThanks.GetComponent<Button>();
    }

    void Start()
    {
        circleMeter_img.type = Image.Type.Filled;
        circleMeter_img.fillAmount = 0;
        circleMeter_img.color = pieColors[0];
        deActivateButtons();
    }

    void StartAnimation()
    {
        pieCounter = 0;
        pieAm = 0f;

        circleMeter_img.type = Image.Type.Filled;
        circleMeter_img.fillAmount = 0;
        circleMeter_img.color = pieColors[0];

        StartCoroutine (Fade());
    }

    /// <summary>
    /// Steps the fill from 0 to 1 by 0.01, waiting at least 0.03 s per step. That is about 100
    /// steps, or three seconds when nothing holds it. It then picks the outcome from the flags the
    /// buttons set.
    /// </summary>
    IEnumerator Fade()
    {
        for(float f = 0f; f <= 1f; f += 0.01f)
        {
            // Holds the countdown while the app is paused or an ad is showing. It checks once a
            // second.
            while (isPaused || Manager.instance.isAppPaused || PublishingService.Instance.IsAdVisible() )
            {
                yield return new WaitForSeconds (1f);
            }
            
            pieAm += 0.01f;
            
            // The f < 0.8 limit caps colour changes at about three, near fills 0.25, 0.5 and 0.75.
            // So pieCounter reaches 3 and pieColors needs at least four entries.
            if(pieAm >= pieThresh && f < 0.8f)
            {
                pieCounter++;
                pieAm = 0f;
                circleMeter_img.color = pieColors[pieCounter];
            }
            
            circleMeter_img.fillAmount = f;
            
            yield return new WaitForSeconds(0.03f);
            
            // The flags are read after the wait, so a tap ends the countdown within one step.
            if(hasContinued || hasNoThanked)
            {
                break;
            }
        }
        
        if(hasContinued)
        {
            ContinueTap();
        }
        else if(hasNoThanked)
        {
            NoThanksTap(true);
        }
        else
        {
            // Reached when the meter filled with no tap; the popup closes as No Thanks without the
            // click sound.
            NoThanksTap(false);
        }
    }

    public void Open()
    {
        pieCounter = 0;
        circleMeter_img.fillAmount = 0;

        hasContinued = false;
        hasNoThanked = false;

        // Show runs at once while the countdown begins 0.2 s later; Close cancels this pending
        // call if the popup shuts first.
        Invoke ("StartAnimation", 0.2f);
        Show();
    }

    public void Show()
    {
        isPaused = false;

        // Show and Close move the panel by equal and opposite amounts, so their calls must
        // alternate for the panel to return to its place.
        iTween.MoveBy(gameObject, iTween.Hash(
            "x", 1504*gameObject.GetComponentInParent<Canvas>().scaleFactor,
            "time", 0.3f,
            "easetype", iTween.EaseType.linear));

        activateButtons();
    }

    public void Close()
    {
        // A closed popup's countdown ends here; Open starts a new one.
        CancelInvoke("StartAnimation");
        StopAllCoroutines();
        isPaused = true;

        iTween.MoveBy(gameObject, iTween.Hash(
            "x", -1504*gameObject.GetComponentInParent<Canvas>().scaleFactor,
            "time", 0.3f,
            "easetype", iTween.EaseType.linear));
        
        deActivateButtons();
    }

    void activateButtons()
    {
        continueGame_bu.interactable = true;
        noThanks_bu.interactable = true;
    }
    
    void deActivateButtons()
    {
        continueGame_bu.interactable = false;
        noThanks_bu.interactable = false;
    }

    public void xTap()
    {
        AudioManager.instance.Play("click");
        Close();
    }


    /// <summary>
    /// With a video available this only sets a flag; the countdown calls ContinueTap on its next
    /// step.
    /// </summary>
    public void ContinueBool()
    {
        deActivateButtons();
           if (PublishingService.Instance.IsRewardedVideoAvailable ())
          {
               hasContinued = true;
          }
        else
          {
              // With no video ready, Close ends the countdown and the game logic takes over.
              Close ();
              isPaused = true;
              gameLogic_sc.onContinueNoInternet();
          }
    }

    public void NoThanksBool()
    {
        deActivateButtons();
        hasNoThanked = true;
    }

    public void ContinueTap()
    {
        AudioManager.instance.Play("click");
        deActivateButtons();
        Close();
        
        PublishingService.Instance.ShowRewardedVideo(rvDidClose);
    }

    private void rvDidClose(bool rewarded){
        if (rewarded) {
            gameLogic_sc.GiveRewardedBalls ();
        } else {
            gameLogic_sc.RvNotRewarded ();
        }
    }

    public void NoThanksTap(bool playSfx)
    {
        if(playSfx)
        {
            AudioManager.instance.Play("click");
        }
        
        deActivateButtons();
        Close();
        gameLogic_sc.NoThanksTap();
    }

    public void UpdateSubOverlay(int achId, int sId, Sprite[] sheet)
    {
        
    }
    
    void UpdateBar()
    {
        
    }
}
