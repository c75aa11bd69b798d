/*
 * Runs the continue popup with analytics. Open starts pulsing the ball and revive graphics, slides
 * the panel on screen through Show, and after 0.2 s starts two timers: the meter countdown and a
 * delayed fade-in of the No Thanks option. Show reports an impression to UiEventDispatcher and
 * raises OnRvImpression. The Continue and No Thanks handlers log a click and set a flag that Fade
 * acts on. Continuing plays a rewarded video whose result goes to rvDidClose, which raises
 * OnRvWatched on reward and tells GameLogic either way. Close stops every timer and pulse and
 * slides the panel away.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ContinueOverlay_new : MonoBehaviour
{
    
    /// <summary>
    /// Sent as the location in every analytics record and RV event this popup raises.
    /// </summary>
    private const string LOCATION = "ContinuePopup";
    
    /// <summary>
    /// Raised on each Show, carrying whether a rewarded video is ready at that moment.
    /// </summary>
    public static event System.Action<RvInfo> OnRvImpression;
    /// <summary>
    /// Raised only when a video ends rewarded, just before GameLogic grants the balls.
    /// </summary>
    public static event System.Action<RvInfo> OnRvWatched;
    

    public GameObject gameLogic;
    GameLogic gameLogic_sc;
    
    // Start with Circle Meter and Continue btn and BG 
    public GameObject header;
    Text headerTxt;
    RectTransform headerRt;
    
    // Labyrinth logic (CircleMeter)
    public GameObject circleMeter;
    public Color[] pieColors;
    Image circleMeter_img;
    int pieCounter = 0;
    
    public GameObject continueGame;
    Button continueGame_bu;
    GameObject revive;
    
    ColorFlashing iconCf;

    GameObject meter;
    Button meterBu;


    public GameObject noThanks;
    Button noThanks_bu;
    Text noThanks_text;

    CanvasGroup canvasGroup;

    public GameObject ball;
    Image ballImg;
    RectTransform ballImgRt;
    
    int ballId, sheetid;
    
    bool hasContinued = false;
    bool hasNoThanked = false;

    bool isPaused = false;
    
    // Animation
    float pieAm = 0f;
    float pieThresh = 0.25f;

    void Awake()
    {
        headerTxt = header.GetComponent<Text>();
        gameLogic_sc = gameLogic.GetComponent<GameLogic>();
        circleMeter_img = circleMeter.GetComponent<Image>();
        continueGame_bu = continueGame.GetComponent<Button>();
        noThanks_bu = noThanks.GetComponent<Button>();
        canvasGroup = gameObject.GetComponent<CanvasGroup> ();
        // Awake reads children by index, so hierarchy order matters. The first child of noThanks
        // holds its label, and children 2 and 3 of continueGame hold the revive graphic and its
        // flashing icon. Child 4 of this object is the meter button.
        noThanks_text = noThanks.transform.GetChild (0).GetComponent<Text> ();
        ballImg = ball.GetComponent<Image>();
        ballImgRt = ballImg.GetComponent<RectTransform>();
        headerRt = header.GetComponent<RectTransform> ();
        revive = continueGame.transform.GetChild (2).gameObject;
        iconCf = continueGame.transform.GetChild (3).gameObject.GetComponent<ColorFlashing>();
        meter = transform.GetChild (4).gameObject;
        meterBu = meter.GetComponent<Button> ();
    }

    void Start()
    {
        // The No Thanks label starts invisible; ShowNoThanks fades it in during each countdown.
        noThanks_text.CrossFadeAlpha (0f, 0f, false);
        circleMeter_img.type = Image.Type.Filled;
        circleMeter_img.fillAmount = 0;
        circleMeter_img.color = pieColors[0];
        deActivateButtons();
    }

    public void UpdateBallImage()
    {
        ballImg.sprite = gameLogic_sc.GetCurrentBall ();
    }


    void StartAnimation()
    {
        pieCounter = 0;
        pieAm = 0f;

        circleMeter_img.type = Image.Type.Filled;
        circleMeter_img.fillAmount = 0;
        circleMeter_img.color = pieColors[0];

        StartCoroutine (ShowNoThanks ());
        StartCoroutine (Fade());
    }

    /// <summary>
    /// Holds the No Thanks option back for 0.8 s after the countdown starts. activateButtons leaves
    /// that button disabled, so it is enabled only here.
    /// </summary>
    IEnumerator ShowNoThanks()
    {
        yield return new WaitForSeconds (.8f);
        noThanks_text.CrossFadeAlpha (1f, 0.2f, false);
        noThanks_bu.interactable = true;
    }


    /// <summary>
    /// Fills the meter from 0 to 1 in 0.01 steps, each at least 0.03 s, so about three seconds when
    /// nothing holds it. Colour changes near fills 0.25, 0.5 and 0.75 only while f &lt; 0.8, so
    /// pieColors needs four entries.
    /// </summary>
    IEnumerator Fade()
    {
        for(float f = 0f; f <= 1f; f += 0.01f)
        {
            
            // Holds while the app is paused or an ad is visible, checking once a second.
            while (isPaused || Manager.instance.isAppPaused || PublishingService.Instance.IsAdVisible() )
            {
                yield return new WaitForSeconds (1f);
            }

            
            pieAm += 0.01f;
            
            if(pieAm >= pieThresh && f < 0.8f)
            {
                pieCounter++;
                pieAm = 0f;
                circleMeter_img.color = pieColors[pieCounter];
            }
            
            circleMeter_img.fillAmount = f;
            
            yield return new WaitForSeconds(0.03f);
            
            // Flags are checked after each wait, so a button tap ends the countdown within one
            // step.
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
            // The meter filled with no tap, so the popup closes as No Thanks without the click
            // sound.
            NoThanksTap(false);
        }
    }

    public void Open()
    {
        pieCounter = 0;
        circleMeter_img.fillAmount = 0;

        hasContinued = false;
        hasNoThanked = false;

        noThanks_text.CrossFadeAlpha (0f, 0f, false);
        // Both pulses loop until Close stops them and sets their scale back to 1.
        iTween.ScaleTo(ball, iTween.Hash("x",1.05f,"y",1.05f,"time",0.2f,"loopType",iTween.LoopType.pingPong,"easetype", iTween.EaseType.linear));
        iTween.ScaleTo(revive, iTween.Hash("x",1.1f,"y",1.1f,"time",0.6f,"loopType", iTween.LoopType.pingPong,"easetype", iTween.EaseType.linear));
        iconCf.startAnimation();
        Invoke ("StartAnimation", 0.2f);
        Show();
    }

    public void Show()
    {
        // Fire Analytics event
        UiEventDispatcher.NotifyPopupOpen(new PopupInfo{
            UIAction = "Impression",
            UILocation = LOCATION,
            UIName = "ContinuePopupImpression",
            UIType = "Popup",
        });
        isPaused = false;
        // Close moves by the same amount in reverse, so Show and Close must alternate for the
        // panel to stay in place.
        iTween.MoveBy(gameObject, iTween.Hash(
            "x", 1504*gameObject.GetComponentInParent<Canvas>().scaleFactor,
            "time", 0.3f,
            "easetype", iTween.EaseType.linear));

        // FIRE RV_IMPRESSION
        if (OnRvImpression != null)
        {
            // Availability is sampled when the popup appears, not when the button is tapped.
            RvInfo rv = new RvInfo {
                Location = LOCATION,
                IsRvAvailable = PublishingService.Instance.IsRewardedVideoAvailable (),
                RvType = "revive"
            };
            OnRvImpression (rv);
        }

        activateButtons();
    }

    public void Close()
    {
        // A closed popup's countdown and No Thanks timer end here; Open starts new ones.
        CancelInvoke("StartAnimation");
        StopAllCoroutines();
        iTween.Stop (ball);
        iTween.Stop (revive);
        ball.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
        revive.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);

        isPaused = true;
        
        iconCf.stopAnimation();
        iTween.MoveBy(gameObject, iTween.Hash(
            "x", -1504*gameObject.GetComponentInParent<Canvas>().scaleFactor,
            "time", 0.3f,
            "easetype", iTween.EaseType.linear));
        
        deActivateButtons();
    }

    
    void activateButtons()
    {
        meterBu.interactable = true;
        continueGame_bu.interactable = true;
    }
    
    void deActivateButtons()
    {
        meterBu.interactable = false;
        continueGame_bu.interactable = false;
        noThanks_bu.interactable = false;
    }

    public void xTap()
    {
        AudioManager.instance.Play("click");

        Close();
    }

    /// <summary>
    /// Logs the click first, whatever happens next. With a video ready it only sets the flag, and
    /// Fade calls ContinueTap on its next step.
    /// </summary>
    public void ContinueBool()
    {
        // Fire Analytics event
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{
            UIAction = "Click",
            UILocation = LOCATION,
            UIName = "ReviveButton",
            UIType = "Button",
        });
        
        deActivateButtons();
        if (PublishingService.Instance.IsRewardedVideoAvailable ())
        {
            hasContinued = true;
        }
        else
        {
            Close ();
            // Close ends the countdown, so its end actions never run on this path.
            isPaused = true;
            gameLogic_sc.onContinueNoInternet();
        }
    }

    public void NoThanksBool()
    {
        // Fire Analytics event
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{
            UIAction = "Click",
            UILocation = LOCATION,
            UIName = "NoThanksButton",
            UIType = "Button",
        });
        deActivateButtons();
        hasNoThanked = true;
    }

    /// <summary>
    /// Closes the popup before the video so its countdown and pulses stop. It then passes
    /// rvDidClose to the video call to receive the result.
    /// </summary>
    public void ContinueTap()
    {
        AudioManager.instance.Play("click");
        deActivateButtons();
        
        print ("ContinueTap ....... ");
        Close();
        
        PublishingService.Instance.ShowRewardedVideo(rvDidClose);
    }

    /// <summary>
    /// Receives whether the video paid out. A reward raises OnRvWatched before GameLogic grants the
    /// balls; otherwise GameLogic handles the unrewarded case.
    /// </summary>
    private void rvDidClose(bool rewarded){
        
        print ("ContimueOverlay - RV DID CLose here -------- ");
        if (rewarded) {
            if (OnRvWatched != null)
            {
                RvInfo rv = new RvInfo {
                    Location = LOCATION,
                    RvType = "revive"
                };
                OnRvWatched (rv);
            }
            gameLogic_sc.GiveRewardedBalls ();
        } else {
            gameLogic_sc.RvNotRewarded ();
        }
    }

    /// <summary>
    /// playSfx is true when the player tapped No Thanks and false when the countdown ran out.
    /// </summary>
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
}
