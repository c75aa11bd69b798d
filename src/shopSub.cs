/*
 * Runs the ball detail popup. UpdateSubOverlay fills it from the shop data for one ball: header
 * and panel layout from the unlock flag, an eight-slot preview row of the balls reached so far, a
 * description, and a progress bar with its count. Open reports an impression, tells the shop and
 * slides the panel in. Close, xTap and EquipTap slide it back out. EquipTap also asks the shop to
 * equip the ball with its stored sheet id. The popup reads its state from fields that
 * UpdateSubOverlay sets, so UpdateSubOverlay has to run before Open.
 */
using UnityEngine;
using UnityEngine.UI;

public class shopSub : MonoBehaviour {

	public GameObject shop_go;
	private shop shop_sc;

	public GameObject aManager;
	private AudioManager audioManager;

	public GameObject xBu;
	public GameObject header;
	private Text headerTxt;

	public GameObject graph;

	public GameObject bar;
	private RectTransform barRect;

	public GameObject barText;
	private Text barText_txt;

	public GameObject ballImg;
	private Image bImg;


	public GameObject desc;
	private Text descTxt;

	private Button xButton;
	public GameObject equip;

	public GameObject panel;
	public GameObject panel_under;
    public GameObject panel_lrg;
    public GameObject panel_under_lrg;

    public GameObject ballSeq;
	private Image[] seqImgs;

	private Sprite[] defaultBalls;

	int ballId;
	int sheetid;

	void Awake () {

		// The audio manager is found by name, which replaces whatever was assigned to aManager in
		// the inspector.
		aManager = GameObject.Find ("AudioManager");
		audioManager = aManager.GetComponent<AudioManager> ();

		shop_sc = shop_go.GetComponent<shop> ();

		barRect = bar.GetComponent<RectTransform> ();
		barText_txt = barText.GetComponent<Text>();
		bImg = ballImg.GetComponent<Image> ();
		headerTxt = header.GetComponent<Text> ();
		descTxt = desc.GetComponent<Text> ();

		// The preview row expects exactly eight child Images under ballSeq.
		seqImgs = new Image[8];
		seqImgs[0] = ballSeq.transform.GetChild(0).gameObject.GetComponent<Image>();
		seqImgs[1] = ballSeq.transform.GetChild(1).gameObject.GetComponent<Image>();
		seqImgs[2] = ballSeq.transform.GetChild(2).gameObject.GetComponent<Image>();
		seqImgs[3] = ballSeq.transform.GetChild(3).gameObject.GetComponent<Image>();
		seqImgs[4] = ballSeq.transform.GetChild(4).gameObject.GetComponent<Image>();
		seqImgs[5] = ballSeq.transform.GetChild(5).gameObject.GetComponent<Image>();
		seqImgs[6] = ballSeq.transform.GetChild(6).gameObject.GetComponent<Image>();
		seqImgs[7] = ballSeq.transform.GetChild(7).gameObject.GetComponent<Image>();

		// These placeholder sprites fill the preview slots the player has not reached yet, and
		// they are indexed by sheet id.
		defaultBalls = Resources.LoadAll<Sprite>("defaults_balls");




	}

	// Use this for initialization
	void Start () {
	
		xButton = xBu.GetComponent<Button>();

		// The bar starts with zero width until UpdateSubOverlay sets its fill.
		barRect.localScale = new Vector3 (0, 1, 1);
	}

	public void Open(){
        if (PlayerPrefsX.GetBoolArray("ballsUnlocked")[ballId])
        {
            UiEventDispatcher.NotifyPopupOpen(new PopupInfo
            {
                UIAction = "Impression",
                UILocation = "UnlockedBallPopup",
                UIName = Manager.instance.BALL_NAME[ballId] + " UnlockedBallPopup",
                UIType = "Popup"
            });
        }
        else
        {
            UiEventDispatcher.NotifyPopupOpen(new PopupInfo
            {
                UIAction = "Impression",
                UILocation = "UnlockBallPopup",
                UIName = Manager.instance.BALL_NAME[ballId] + " UnlockBallPopup",
                UIType = "Popup"
            });
        }
        
		shop_sc.OpenSub ();
		iTween.MoveBy(this.gameObject, iTween.Hash("x",1504f * GetComponentInParent<Canvas>().scaleFactor, "time", 0.30f, "easetype", iTween.EaseType.linear));
		// The close button is enabled again on every Open, because xTap and EquipTap disable it
		// before closing.
		xButton.interactable = true;
	}

	public void Close(){
		shop_sc.CloseSub();
		iTween.MoveBy(this.gameObject, iTween.Hash("x",-1504f * GetComponentInParent<Canvas>().scaleFactor, "time", 0.30f, "easetype", iTween.EaseType.linear));
	}

	void activateShopSubButtons(){
		xButton.interactable = true;

	}

	void deActivateShopSubButtons(){
		xButton.interactable = false;

	}

	public void xTap(){
        // The header text set by UpdateSubOverlay decides which popup name the close click is
        // reported under.
        if(headerTxt.text == "UNLOCKED")
        {
            UiEventDispatcher.NotifyButtonClick(new ClickInfo
            {
                UIAction = "Click",
                UILocation = Manager.instance.BALL_NAME[ballId] + " UnlockedBallPopup",
                UIName = "closeButton",
                UIType = "Button"
            });
        }

        if (headerTxt.text == "UNLOCK BALL")
        {
            UiEventDispatcher.NotifyButtonClick(new ClickInfo
            {
                UIAction = "Click",
                UILocation = Manager.instance.BALL_NAME[ballId] + " UnlockBallPopup",
                UIName = "closeButton",
                UIType = "Button"
            });
        }

        xButton.interactable = false;
		Close ();
	}

	public void EquipTap(){
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            UIAction = "Equip",
            UILocation = "SkinMenu",
            UIName = Manager.instance.BALL_NAME[ballId],
            UIType = "Button"
        });

        // The shop receives both ids, so the sheet id stored by UpdateSubOverlay has to belong to
        // the ball being equipped.
        shop_sc.Equip (ballId,sheetid);
		xButton.interactable = false;
		Close();
	}

	public void UpdateSubOverlay(int achId, int sId,  Sprite[] sheet){
		ballId = achId;
		sheetid = sId;

		int[] achInts = Manager.instance.GetShopInts(achId);
		float percent = Manager.instance.GetShopPecent (achId);



		//if it is the default ball, there will be no graph;
		if(achId == 0){
			graph.SetActive(false);

		}else{
			graph.SetActive(true);
		}

		// An unlocked ball uses the large panels and shows the equip button. A locked one uses the
		// small panels, hides equip and plays the "locked" sound after 0.2 s.
		if (PlayerPrefsX.GetBoolArray ("ballsUnlocked") [achId]) {
			headerTxt.text = "UNLOCKED";
			panel.SetActive (false);
			panel_under.SetActive (false);
            panel_lrg.SetActive(true);
            panel_under_lrg.SetActive(true);
            equip.SetActive(true);
		}
		else{
			headerTxt.text = "UNLOCK BALL";
			audioManager.PlayDelay("locked", 0.2f);
			panel.SetActive (true);
			panel_under.SetActive (true);
            panel_lrg.SetActive(false);
            panel_under_lrg.SetActive(false);
            equip.SetActive(false);


		}


		// Slots below the ball's furthest reached count show real sprites, and the rest show the
		// placeholder. With a count of 3, slots 0 to 2 take columns 1 to 3 of ballSets and slots 3
		// to 7 take defaultBalls[sheetid].
		for(int i = 0; i< seqImgs.Length; i++){
			if (i < PlayerPrefsX.GetIntArray("furthestBall")[achId]) {

				seqImgs [i].sprite = sheet [Manager.instance.ballSets [achId, i+1]];
			} else {
				seqImgs [i].sprite = defaultBalls [sheetid];

			}
		}
		// Column 0 of the ball's ballSets row supplies the large image.
		bImg.sprite = sheet [Manager.instance.ballSets [achId, 0]];


		if (Manager.instance.debugOn) {
			descTxt.text = Manager.instance.achStrings_debug [achId];
		} else {
			descTxt.text = Manager.instance.achStrings [achId];
		}


		barText_txt.text =  achInts[0] + "/" + achInts[1];

		// For balls 7 and 12 both numbers are shown one higher, so 2/9 is displayed as 3/10.
		if (achId == 7 || achId == 12) {
			barText_txt.text =  (achInts [0] + 1) + "/" + (achInts [1] + 1);

		}

		// Only the x scale changes, so a percent of 0.5 draws the bar at half its full width.
		barRect.localScale = new Vector3 (percent, 1, 1);




	}




}
