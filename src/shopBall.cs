/*
 * Drives one ball cell in the skin shop. Setup stores the ball and sheet ids, marks the equipped
 * ball or dims a locked one, and keeps the sprite sheet for the detail popup. Tapping the info
 * icon, or the background of a locked ball, fills the shared shopSub popup with this ball and
 * opens it. Show and Hide fade the cell and its BallButton together, and Hide deactivates the cell
 * once the fade is done. A looping scale pulse can be started and stopped on the ball image.
 */
using UnityEngine;
using UnityEngine.UI;

public class shopBall : MonoBehaviour
{
    private int ballId;
    private int sheetId;
    
    private GameObject shopSub_go;
    private shopSub shopSub_sc;

    private GameObject ballBu;
    private BallButton ballBu_sc;
    private Button infoBu;
    private Button ballBgBu;

    private Image ballImg;
    
    
    private Image infoImg;
    private GameObject newText;
    private ColorFlashing newText_cf;
    private Sprite[] ballSheet;

	private RectTransform ball_img_rt;

    /// <summary>
    /// Children are looked up by fixed index: 0 the background BallButton, 1 the ball image, 2 the
    /// info icon and button, and 3 the "new" label.
    /// </summary>
    void Awake()
    {
       
        // Setup references:
        shopSub_go = GameObject.Find("ShopSubOverlay");
        shopSub_sc = shopSub_go.GetComponent<shopSub>();

        ballBu = gameObject.transform.GetChild(0).gameObject;
        ballBu_sc = ballBu.GetComponent<BallButton>();

        //then ball. 
        ballImg = gameObject.transform.GetChild(1).gameObject.GetComponent<Image>();
		infoImg = gameObject.transform.GetChild(2).gameObject.GetComponent<Image>();
		infoBu = gameObject.transform.GetChild(2).gameObject.GetComponent<Button>();
        ballBgBu = ballBu.GetComponent<Button>();
        newText = gameObject.transform.GetChild(3).gameObject;
        newText_cf = newText.GetComponent<ColorFlashing>();

		ball_img_rt = gameObject.transform.GetChild (1).gameObject.GetComponent<RectTransform> ();
    }

    void Start()
    {
       
        infoBu.onClick.AddListener(infoTap);
        ballBgBu.onClick.AddListener(ballTap);
        // This uses the ids stored by Setup, so when Setup has already run it repeats the same
        // create call.
        ballBu_sc.create(ballId,sheetId);

    }

    public void ballTap()
    {
        // Tapping an unlocked ball's background does nothing in this class.
        if (!PlayerPrefsX.GetBoolArray("ballsUnlocked")[ballId])
        {
            infoTap();
        }
        
    }

    void infoTap()
    {
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            UIAction = "Click",
            UILocation = "SkinMenu",
            UIName = Manager.instance.BALL_NAME[ballId],
            UIType = "Button"
        });


        // The popup has to be updated before Open, because Open reads the stored ball id to choose
        // its analytics event.
        shopSub_sc.UpdateSubOverlay(ballId, sheetId, ballSheet);
		shopSub_sc.Open ();
    }

    public void Setup(int id, int sheet, bool unlocked, Sprite ballSp, Sprite infoSp, Sprite[] sheetObj, bool isNew)
    {
        
        sheetId = sheet;
        ballId = id;

        ballBu_sc.create(id, sheet);
        // The equipped ball is highlighted even if it is locked. Dimming applies only to locked
        // balls that are not equipped.
        if (Manager.instance.currentBalls == ballId)
        {
            highlight();
        } else {
            if (!unlocked)
            {
                dimBall();
            }

		}

        ballImg.sprite = ballSp;
        infoImg.sprite = infoSp;

        if (isNew)
        {
            newText.SetActive(true);
            newText_cf.startAnimation();
        }

        ballSheet = sheetObj;
    }

    public void unhighlight()
    {
        ballBu_sc.unhighlight();
    }

    public void highlight()
    {
        ballBu_sc.highlight();
    }

    public void dimBall()
    {
        // Dimming sets the Image colour alpha, which multiplies with the CrossFadeAlpha renderer
        // alpha. A dimmed ball that Show fades to 1 therefore ends at 0.4.
        ballImg.color = new Color(ballImg.color.r, ballImg.color.g, ballImg.color.b, 0.4f);
    }

    public void Hide(float fadeTime)
    {
        infoImg.CrossFadeAlpha(0, fadeTime, false);

        ballImg.CrossFadeAlpha(0, fadeTime, false);

        ballBu_sc.Hide(fadeTime);
        // Deactivating after the fade keeps the faded cell from taking raycasts; Show cancels a
        // pending kill and reactivates it first.
        Invoke("kill", fadeTime);
    }

    public void Show(float fadeTime)
    {
        CancelInvoke("kill");
        unkill();
        infoImg.CrossFadeAlpha(0, 0, false);
        ballImg.CrossFadeAlpha(0, 0, false);

        infoImg.CrossFadeAlpha(1, fadeTime, false);

        ballImg.CrossFadeAlpha(1, fadeTime, false);

        ballBu_sc.Show(fadeTime);
    }

    public void animateNote()
    {
        ScaleBall();
    }

    public void stopAnimateNote()
    {
        StopScaleBall();
    }

    void ScaleBall()

	{

		// A ping-pong loop swings the image between its current scale and 1.1 every 0.6 s until
		// StopScaleBall is called.
		iTween.ScaleTo(ball_img_rt.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.6f, "loopType",iTween.LoopType.pingPong,"easetype",iTween.EaseType.linear));
	}

	void StopScaleBall()
	{
		iTween.Stop(ball_img_rt.gameObject);
		// Stopping the tween leaves the image at whatever scale it had reached, so the scale is
		// reset to 1 here.
		ball_img_rt.gameObject.transform.localScale = new Vector3 (1f,1f,1f);
	}

    public void kill()
    {

        this.gameObject.SetActive(false);
    }
    
    public void unkill()
    {
        this.gameObject.SetActive(true);
    }

    public void deActivateButtons()
    {
        infoImg.raycastTarget = false;
        ballBu_sc.deActivateButton();
        infoBu.interactable = false;
    }

    public void activateButtons()
    {
       
        infoImg.raycastTarget = true;
        ballBu_sc.activateButton();
        infoBu.interactable = true;
    }



}
