/*
 * Runs the shop popup, which has a balls tab and a hoops tab. Start shifts the UI down by the
 * safe-area inset, loads the sprite sheets and builds 18 ball slots and 8 hoop slots. Each slot
 * gets its unlock flag from PlayerPrefsX. Open and Close slide the panel by the screen height and
 * switch the slot buttons on or off. ButtonTap swaps tabs using currentScreen. The sub-overlay
 * methods dim an overlay and, after a delayed Invoke, set Manager.instance.currentScene. Equip,
 * ballTap, BuyHoop and hoopTap write the chosen ball, sheet or hoop to both Manager.instance and
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Profiling;

public class shop : MonoBehaviour {
	/// <summary>
	/// Used only in Start, to push the panel one full screen height below its placed position.
	/// </summary>
	private RectTransform thisRect;

	public GameObject shopSub;
	private shopSub shopSub_sc;
	public GameObject shopSub_hoop;
	private ShopSub_hoop shopSub_sc_hoop;
	public GameObject sceneChangerOverlayTop;
	private Image sceneChangerOverlayTop_img;
	public GameObject balls_bu;
	private Button balls_button;
	private Image balls_img;
	private Text balls_txt;
	public GameObject hoop_bu;
	private Button hoop_button;
	private Image hoop_img;
	private Text hoop_txt;
	public GameObject scrollView;
	private ScrollRect scrollRect;
	private Image scrollRect_img;
	public GameObject scrollBar;
	public GameObject scrollView_hoops;
	private ScrollRect scrollRect_hoops;
	private Image scrollRect_hoops_img;
	public GameObject scrollBar_hoops;
	public GameObject ballsCont;
	public GameObject hoopsCont;
	public GameObject back_bu;
	private Button back_bu_button;
	public GameObject header;
	private Text header_txt;
	public GameObject stars;
	private Text stars_txt;

	public GameObject ballPrefab;
	public GameObject hoopPrefab;
	public GameObject hoopPrefab_r;
	private GameObject currentHoopPrefab;
	/// <summary>
	/// Jagged array indexed by a sheet id. Start fills it in the order plain, soccer, donuts, pool,
	/// monsters, so ids 0..4 from Manager.instance.ballSheets must follow that order.
	/// </summary>
	private Sprite[][] ballSheets;
	private Sprite[] ballSheet;
	private Sprite[] ballSheet_soccer;
	private Sprite[] ballSheet_donuts;
	private Sprite[] ballSheet_pool;
	private Sprite[] ballSheet_monsters;

	private Sprite info_1;
	private List<Sprite> infosList = new List<Sprite>();
	private Sprite[] infos;

	private Sprite[] hoopSprites;

	/// <summary>
	/// The _0 colors go on the tab button images and the _1 colors on their label texts. Ac marks
	/// the active tab and Inac the other one.
	/// </summary>
	public Color buInacColor_0;
	public Color buAcColor_0;
	public Color buInacColor_1;
	public Color buAcColor_1;

	/// <summary>
	/// Index 0 is the balls tab and index 1 the hoops tab, in both buImages and buText.
	/// </summary>
	private Image[] buImages;
	private Text[] buText;

	private GameObject[] balls = new GameObject[3];
	/// <summary>
	/// ballsList and ballsList_sc are parallel lists. A slot's position in both is its ball id
	/// (0..17), which ballTap and Equip use as an index.
	/// </summary>
	private List<GameObject> ballsList = new List<GameObject>();
	private List<shopBall> ballsList_sc = new List<shopBall>();

	private List<GameObject> hoopsList = new List<GameObject>();
	private List<ShopHoop> hoopsList_sc = new List<ShopHoop>();

	/// <summary>
	/// Indexed by ball slot, so the stored array needs at least 18 entries or Start throws while
	/// building slots.
	/// </summary>
	private bool[] ballsUnlockedArray;
	/// <summary>
	/// Slot index of the highlighted ball. It must still name the old ball when Equip or ballTap
	/// unhighlights it, before it is overwritten.
	/// </summary>
	public int currentBall;

	private bool[] hoopsUnlockedArray;

	/// <summary>
	/// 0 while the balls tab is shown and 1 while the hoops tab is shown. ButtonTap acts only on
	/// the tab that is not current.
	/// </summary>
	private int currentScreen;

	public GameObject starCont;

	/// <summary>
	/// These objects are moved down by the safe-area offset in Start, together with both scroll
	/// views and scroll bars.
	/// </summary>
	private GameObject[] objsToMove;

	private const string LOCATION = "ShopPopup";

	private void Awake() {
		thisRect = gameObject.GetComponent<RectTransform>();
		shopSub_sc = shopSub.GetComponent<shopSub>();
		shopSub_sc_hoop = shopSub_hoop.GetComponent<ShopSub_hoop>();
		balls_txt = balls_bu.transform.GetChild(0).GetComponent<Text>();
		balls_img = balls_bu.GetComponent<Image>();
		hoop_txt = hoop_bu.transform.GetChild(0).GetComponent<Text>();
		hoop_img = hoop_bu.GetComponent<Image>();
		buImages = new Image[] { balls_img, hoop_img };
		buText = new Text[] { balls_txt, hoop_txt };
		header_txt = header.transform.GetChild(0).GetComponent<Text>();
		stars_txt = stars.GetComponent<Text>();
		objsToMove = new GameObject[] {
			header,
			starCont,
			hoop_bu,
			balls_bu,
			back_bu
		};
		back_bu_button = back_bu.GetComponent<Button>();
		scrollRect = scrollView.GetComponent<ScrollRect>();
		scrollRect_hoops = scrollView_hoops.GetComponent<ScrollRect>();
		scrollRect_img = scrollRect.GetComponent<Image>();
		scrollRect_hoops_img = scrollRect_hoops.GetComponent<Image>();
		balls_button = balls_bu.GetComponent<Button>();
		hoop_button = hoop_bu.GetComponent<Button>();
		sceneChangerOverlayTop_img = sceneChangerOverlayTop.GetComponent<Image>();
		// Makes the dimming overlay fully transparent at once. OpenSub later fades it to 0.6.
		sceneChangerOverlayTop_img.CrossFadeAlpha(0.0f, 0.0f, false);
	}

	private void Start() {
		var fullHeight = Screen.height;
		// Half the vertical space outside the safe area. For example, Screen.height 2436 with
		// safeArea.height 2202 gives 117, the same value testSafeDiff forces.
		var diff = (Screen.height - Screen.safeArea.height)/2;
		if(Manager.instance.testSafeDiff){
			diff = 117;
		}
		// Starts the panel off-screen below the view. Open's MoveBy of Screen.height + 1 brings it
		// back up.
		thisRect.transform.position = new Vector3(thisRect.transform.position.x, thisRect.transform.position.y - fullHeight, thisRect.transform.position.z);

		for(int i=0;i<objsToMove.Length;i++){
			objsToMove[i].transform.position = new Vector3(objsToMove[i].transform.position.x, objsToMove[i].transform.position.y - (diff), objsToMove[i].transform.position.z);
		}

		//Begin shop
		scrollRect.transform.position = new Vector3(scrollRect.transform.position.x, scrollRect.transform.position.y - (diff), scrollRect.transform.position.z);
		scrollBar.transform.position = new Vector3(scrollBar.transform.position.x, scrollBar.transform.position.y - (diff), scrollBar.transform.position.z);

		scrollRect_hoops.transform.position = new Vector3(scrollRect_hoops.transform.position.x, scrollRect_hoops.transform.position.y - (diff), scrollRect_hoops.transform.position.z);
		scrollBar_hoops.transform.position = new Vector3(scrollBar_hoops.transform.position.x, scrollBar_hoops.transform.position.y - (diff), scrollBar_hoops.transform.position.z);

		header_txt.text = "CHOOSE BALLS";
		buImages[0].color = buAcColor_0;
		buText[0].color = buAcColor_1;

		buImages[1].color = buInacColor_0;
		buText[1].color = buInacColor_1;

		scrollBar.SetActive(true);
		scrollBar_hoops.SetActive(false);

		// Only the visible scroll view keeps raycastTarget on, so drags reach the list that is
		// shown.
		scrollRect_img.CrossFadeAlpha(1.0f, 0.0f, true);
		scrollRect_img.raycastTarget = true;

		scrollRect_hoops_img.CrossFadeAlpha(0.0f, 0.0f, true);
		scrollRect_hoops_img.raycastTarget = false;

		currentScreen = 0; //shown screen

		// Cached for slot setup only. BuyHoop and ballTap read the stored arrays again instead of
		// these fields.
		ballsUnlockedArray = PlayerPrefsX.GetBoolArray("ballsUnlocked");
		hoopsUnlockedArray = PlayerPrefsX.GetBoolArray("hoopsUnlocked");

		stars_txt.text = PlayerPrefs.GetInt("stars").ToString();

		currentBall = Manager.instance.currentBalls;

		ballSheet = Resources.LoadAll<Sprite>("ballSheet@4x");
		ballSheet_soccer = Resources.LoadAll<Sprite>("ballSheet_soccer@4x");
		ballSheet_donuts = Resources.LoadAll<Sprite>("ballSheet_donuts@4x");
		ballSheet_pool = Resources.LoadAll<Sprite>("ballSheet_pool@4x");
		ballSheet_monsters = Resources.LoadAll<Sprite>("ballSheet_monsters@4x");
		infos = Resources.LoadAll<Sprite>("infos");

		hoopSprites = Resources.LoadAll<Sprite>("hoops");

		ballSheets=new Sprite[][]{ballSheet,ballSheet_soccer,ballSheet_donuts,ballSheet_pool,ballSheet_monsters};

		int balIter = 0;

		// Ball rows start at y -650 - diff and step down 370. The columns sit at x -350, 0 and
		// 350, in the shop's local space.
		float startingPointSheets = -650 - diff;
		float spacingVert = 370;
		float spacingHorizontal = 350;

		float[] horPos = new float[]{-spacingHorizontal,0,+spacingHorizontal };

		Vector2 assignPos = new Vector2(0,startingPointSheets);

		for (int i = 0; i < 6; i++) {
			for (int column = 0; column < 3; column++) {
				
				assignPos.x = horPos[column];
				GameObject ballTemp = Instantiate(ballPrefab, assignPos, transform.rotation);
				ballTemp.transform.SetParent(transform,false);
				ballTemp.transform.position = assignPos;
				// localPosition is set last, so it decides where the slot sits relative to the
				// shop panel.
				ballTemp.GetComponent<RectTransform>().localPosition = assignPos;

				ballsList.Add(ballTemp);
				shopBall sb = ballTemp.GetComponent<shopBall>();
				ballsList_sc.Add(sb);

				// Assigning transform.parent keeps the world position, so the slot keeps its
				// computed place when it moves under ballsCont.
				ballTemp.transform.parent = ballsCont.transform;

				bool isNew = false;

				// Slots 15..17 are marked new, matching the wider gap opened before the
				// last row below.
				if(balIter>14){
					isNew = true;
				}



				// Manager.instance.ballSheets maps a slot to its sheet id. ballSets[slot, 0] picks
				// the icon sprite inside that sheet, and infos needs one sprite per slot.
				int sheetId = Manager.instance.ballSheets[balIter];

				Sprite[] sheet = ballSheets[sheetId];
				Sprite ballSprite = (ballSheets[sheetId])[Manager.instance.ballSets[balIter,0]];
				sb.Setup(balIter,sheetId,ballsUnlockedArray[balIter],ballSprite,infos[balIter],sheet,isNew);
				balIter++;
			}
			// Checked after each row of three is finished, so balIter is 3, 6, 9, 12, 15 or 18
			// here.
			if (balIter == 15) {
				startingPointSheets = startingPointSheets - spacingVert - 200;
			} else {
				startingPointSheets = startingPointSheets - spacingVert;
			}

			assignPos.y = startingPointSheets;
		}

		int hoopIter = 0;

		// Hoop rows start at y -800 - diff and step down 550.
		float hoopStartingPointSheetsVert = -800 - diff;
		float hoopSpacingVert = 550;
		float[] hoopSpacingHoriz = new float[]{-450,450,-400,400 };

		Vector2 assignPosHoop = new Vector2(0,hoopStartingPointSheetsVert);

		GameObject[] hoopPrefabs=new GameObject[2]{hoopPrefab,hoopPrefab_r};

		// Builds 8 hoop slots in 4 rows of 2, alternating hoopPrefab (left, x -450) and
		// hoopPrefab_r (right, x 450); the last two offsets in hoopSpacingHoriz are never read
		// because column only reaches 1.
		for (int i = 0; i < 4; i++) {
			for (int column = 0; column < 2; column++) {

				assignPosHoop.x = hoopSpacingHoriz [column];
				// Column 0 uses hoopPrefab and column 1 uses hoopPrefab_r.
				GameObject hoopTemp = Instantiate( hoopPrefabs[column], assignPosHoop, transform.rotation);
				hoopTemp.transform.SetParent(transform,false);
				hoopTemp.GetComponent<RectTransform>().localPosition = assignPosHoop;

				// Reparented the same way as the balls, keeping the position set relative to the
				// shop.
				hoopTemp.transform.parent = hoopsCont.transform;

				hoopsList.Add(hoopTemp);
				ShopHoop sb = hoopTemp.GetComponent<ShopHoop>();
				hoopsList_sc.Add(sb);

				bool isNew = false;

				// Hoop slots 6 and 7 are marked new, and after the third row (hoopIter 6) the last row
				// drops 50 units further: y -800, -1350, -1900, then -2500 with diff 0.
				if (hoopIter > 5) {
					isNew = true;
				}

				// hoopSprites is indexed by hoop slot, so it needs at least 8 sprites.
				Sprite hoopSprite = hoopSprites[hoopIter];
				sb.Setup(hoopIter,hoopsUnlockedArray[hoopIter],hoopSprite,isNew);

				hoopIter++;
			}
			if (hoopIter == 6) {
				hoopStartingPointSheetsVert = hoopStartingPointSheetsVert - hoopSpacingVert - 50;
			} else {
				hoopStartingPointSheetsVert = hoopStartingPointSheetsVert - hoopSpacingVert;
			}

			assignPosHoop.y = hoopStartingPointSheetsVert;
		}
			
	}
			
	/// <summary>
	/// Hides the native campaign canvas if one exists and reports the impression. It then slides
	/// the panel up, enables only the ball slot buttons and the back button, and starts the note
	/// animations.
	/// </summary>
	public void Open() {
		if(GameObject.Find("Canvas_title_Native")!=null){
			GameObject.Find("Canvas_title_Native").GetComponent<NativeCampaignManager>().HideNativeCampaign();
		}
		var popupInfo = new PopupInfo
		{
				UIAction = "Impression",
				UILocation = LOCATION,
				UIName = "ShopPopupImpression",
				UIType = "Popup"
		};
		UiEventDispatcher.NotifyPopupOpen (popupInfo);
		// MoveBy is relative, so every Open must be paired with a Close to bring the panel back to
		// its off-screen offset.
		iTween.MoveBy(gameObject, iTween.Hash("y",Screen.height + 1, "time",0.2f,"easetype",iTween.EaseType.linear));
		activateShopButtons();
		animateNoteBalls();
	}

	/// <summary>
	/// Reverses Open. It slides the panel down by the same amount over 0.2 s, shows the native
	/// campaign again and stops every slot's note animation.
	/// </summary>
	public void Close() {
		iTween.MoveBy(gameObject, iTween.Hash("y",-(Screen.height + 1), "time",0.2f,"easetype",iTween.EaseType.linear));

		if(GameObject.Find("Canvas_title_Native")!=null){
			GameObject.Find("Canvas_title_Native").GetComponent<NativeCampaignManager>().ShowNativeCampaign();
		}

		deActivateShopButtons();
		stopAnimateNoteBalls();


	}

	/// <summary>
	/// A ball animates its note when entry i of the stored "ballsNotes" array is 1. The equipped
	/// ball is skipped, with Manager.instance.currentBalls deciding which one that is.
	/// </summary>
	private void animateNoteBalls(){
		for (int i = 0; i < ballsList_sc.Count; i++) {
			if (i != Manager.instance.currentBalls) {
				if (PlayerPrefsX.GetIntArray("ballsNotes") [i] == 1) {
					ballsList_sc [i].animateNote ();
				}
			}
		}
	}

	private void stopAnimateNoteBalls(){
		for (int i = 0; i < ballsList_sc.Count; i++) {
			ballsList_sc [i].stopAnimateNote ();
		}
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it breaks ButtonTap without a compile error.
	/// </summary>
	private void AllowButtonsAgain(){
		balls_button.interactable = true;
		hoop_button.interactable = true;
	}
		
	/// <summary>
	/// Tabs are identified by the tapped button's GameObject name, "hoopBu" or "ballsBu". Tapping
	/// the tab already shown only locks both tab buttons for 0.22 s.
	/// </summary>
	public void ButtonTap(Button buIs) {
		//block other taps
		balls_button.interactable = false;
		hoop_button.interactable = false;

		// Re-enables the tabs just after the 0.2 s fade-in of the incoming slots.
		Invoke ("AllowButtonsAgain",0.22f);

		if (currentScreen == 0 && buIs.name == "hoopBu") {
			//change from balls to hoop

			var clickInfo = new ClickInfo
			{
				UIAction = "Click",
				UILocation = "SkinMenu",
				UIName = "hoopButton",
				UIType = "Button"
			};
			UiEventDispatcher.NotifyButtonClick (clickInfo);


			scrollBar.SetActive(false);
			scrollBar_hoops.SetActive(true);

			// Duration 0 makes the alpha swap between the two scroll backgrounds immediate.
			scrollRect_img.CrossFadeAlpha(0.0f, 0.0f, true);
			scrollRect_hoops_img.CrossFadeAlpha(1.0f, 0.0f, true);
			scrollRect_img.raycastTarget = false;
			scrollRect_hoops_img.raycastTarget = true;
			AudioManager.instance.Play("click");

			// Outgoing ball slots vanish at once and lose their buttons, while hoop slots fade in
			// over 0.2 s.
			for (int i = 0; i < ballsList.Count; i++) {
				ballsList_sc[i].deActivateButtons();
				ballsList_sc[i].Hide(0.0f);
			}

			for (int i = 0; i < hoopsList.Count; i++) {
				hoopsList_sc[i].activateButtons();
				hoopsList_sc[i].Show(0.2f);
			}



			header_txt.text = "CHOOSE HOOP";
			buImages[0].color = buInacColor_0;
			buText[0].color = buInacColor_1;

			buImages[1].color = buAcColor_0;
			buText[1].color = buAcColor_1;

			currentScreen = 1;

		} else if (currentScreen == 1 && buIs.name == "ballsBu") {

			var clickInfo = new ClickInfo
			{
				UIAction = "Click",
				UILocation = "HoopMenu",
				UIName = "ballsButton",
				UIType = "Button"
			};
			UiEventDispatcher.NotifyButtonClick (clickInfo);

			scrollBar.SetActive(true);
			scrollBar_hoops.SetActive(false);

			scrollRect_img.CrossFadeAlpha(1.0f, 0.0f, true);
			scrollRect_hoops_img.CrossFadeAlpha(0.0f, 0.0f, true);
			scrollRect_img.raycastTarget = true;
			scrollRect_hoops_img.raycastTarget = false;
			AudioManager.instance.Play("click");

			// The mirror of the hoop switch: ball slots fade in over 0.2 s and hoop slots hide at
			// once.
			for (int i = 0; i < ballsList.Count; i++) {
				ballsList_sc[i].activateButtons();
				ballsList_sc[i].Show(0.2f);
			}

			for (int i = 0; i < hoopsList.Count; i++) {
				hoopsList_sc[i].deActivateButtons();
				hoopsList_sc[i].Hide(0.0f);
			}

			header_txt.text = "CHOOSE BALLS";
			buImages[0].color = buAcColor_0;
			buText[0].color = buAcColor_1;

			buImages[1].color = buInacColor_0;
			buText[1].color = buInacColor_1;

			currentScreen = 0;
		}
	}

	private void UpdateStars() {
		stars_txt.text = PlayerPrefs.GetInt("stars").ToString();
	}
		
	/// <summary>
	/// Blocks scrolling and every shop input, and sets the scene to "none" during the transition.
	/// It dims the overlay to 0.6 over 0.6 s and, 0.5 s later, sets the scene to "shop_sub_balls".
	/// </summary>
	public void OpenSub() {//only for ballSub
		scrollRect_hoops.vertical = false;
		scrollRect.vertical = false;
		Manager.instance.currentScene = "none";
		AudioManager.instance.Play("click");
		deActivateShopButtons();
		balls_button.interactable = false;
		hoop_button.interactable = false;
		sceneChangerOverlayTop_img.CrossFadeAlpha(0.6f, 0.6f, false);
		Invoke ("changeScene_shopSub",0.5f);
	}
	private void changeScene_shopSub(){
		Manager.instance.currentScene = "shop_sub_balls";
	}

	private void changeScene_shopSub_hoop(){
		Manager.instance.currentScene = "shop_sub_hoop";
	}

	private void changeScene_shop(){
		Manager.instance.currentScene = "shop";
	}

	public void backTapped_balls() {
		shopSub_sc.Close();
	}
	public void backTapped_hoop() {
		shopSub_sc_hoop.Close();
	}

	/// <summary>
	/// Undoes OpenSub: it clears the overlay over 0.3 s and restores scrolling right away. After
	/// 0.5 s, CloseSubDel sets the scene back to "shop" and re-enables the ball slots and tabs.
	/// </summary>
	public void CloseSub() {

		Manager.instance.currentScene = "none";
		AudioManager.instance.Play("click");

		sceneChangerOverlayTop_img.CrossFadeAlpha(0.0f, 0.3f, false);
		scrollRect_hoops.vertical = true;
		scrollRect.vertical = true;
		Invoke ("CloseSubDel",0.5f);
	}
	private void CloseSubDel(){
		changeScene_shop();


		activateShopButtons();
		balls_button.interactable = true;
		hoop_button.interactable = true;
	}
	/// <summary>
	/// Works like OpenSub for the hoop overlay, but here the scene is not set to "none" and no
	/// click sound plays. The scene becomes "shop_sub_hoop" after 0.5 s.
	/// </summary>
	public void OpenSub_hoop() {
		scrollRect_hoops.vertical = false;
		scrollRect.vertical = false;

		deActivateShopButtons_hoop();
		balls_button.interactable = false;
		hoop_button.interactable = false;
		sceneChangerOverlayTop_img.CrossFadeAlpha(0.6f, 0.6f, false);
		Invoke ("changeScene_shopSub_hoop",0.5f);
	}

	/// <summary>
	/// Restores the shop from the hoop overlay. After 0.5 s, CloseSub_hoop_Del re-enables the hoop
	/// slots, the back button and both tabs.
	/// </summary>
	public void CloseSub_hoop() {
		Manager.instance.currentScene = "none";
		sceneChangerOverlayTop_img.CrossFadeAlpha(0.0f, 0.3f, false);
		scrollRect_hoops.vertical = true;
		scrollRect.vertical = true;
		Invoke ("CloseSub_hoop_Del",0.5f);
	}
	private void CloseSub_hoop_Del(){
		changeScene_shop();




		activateShopButtons_hoop();
		balls_button.interactable = true;
		hoop_button.interactable = true;
	}

	/// <summary>
	/// These four methods also switch the shared back button. Whichever pair ran last decides
	/// whether it responds.
	/// </summary>
	public void activateShopButtons(){
		for (int i = 0; i < ballsList.Count; i++) {
			ballsList_sc[i].activateButtons();
		}
		back_bu_button.interactable = true;
	}

	public void deActivateShopButtons(){
		for (int i = 0; i < ballsList.Count; i++) {
			ballsList_sc[i].deActivateButtons();
		}
		back_bu_button.interactable = false;
	}

	public void activateShopButtons_hoop(){
		for (int i = 0; i < hoopsList.Count; i++) {
			hoopsList_sc[i].activateButtons();
		}
		back_bu_button.interactable = true;
	}

	public void deActivateShopButtons_hoop(){
		for (int i = 0; i < hoopsList.Count; i++) {
			hoopsList_sc[i].deActivateButtons();
		}
		back_bu_button.interactable = false;
	}

	public void backTap() {
		var clickInfo = new ClickInfo
		{
			UIAction = "Click",
			UILocation = LOCATION,
			UIName = "BackButton",
			UIType = "Button"
		};
		UiEventDispatcher.NotifyButtonClick (clickInfo);

		Close();
	}
		
	/// <summary>
	/// Switches the highlight from the old ball to bId and stores the ball and sheet ids in both
	/// Manager.instance and PlayerPrefs. It does not check unlock state.
	/// </summary>
	public void Equip(int bId,int sId) {

		Debug.Log("PrinomexLogEvetn - Shop:ballEquip - currentBalls:"+bId);
		Debug.Log("PrinomexLogEvetn - Shop:ballEquip - currentSheet:"+sId);
		ballsList[currentBall].GetComponent<shopBall>().unhighlight();

		currentBall = bId;

		Manager.instance.currentBalls = bId;
		Manager.instance.currentSheet = sId;
		PlayerPrefs.SetInt ("currentBalls", Manager.instance.currentBalls);
		PlayerPrefs.SetInt ("currentSheet", Manager.instance.currentSheet);

		ballsList[currentBall].GetComponent<shopBall>().highlight();

	}
		

	public void BuyHoop(int hoopId) {
		
		Debug.Log("PrinomexLogEvetn - Shop:buyHoop:"+hoopId);
		// Example: 500 stored stars and a price of 200 leave 300. The new total is written back
		// before UpdateStars refreshes the label.
		int stars = PlayerPrefs.GetInt ("stars");
		stars -= Manager.instance.hoopPrices[hoopId];

		// Reads the stored array fresh, so hoopsUnlockedArray cached in Start is left unchanged.
		bool[] hoopsUnlocked = PlayerPrefsX.GetBoolArray ("hoopsUnlocked");
		hoopsUnlocked [hoopId] = true;
		PlayerPrefsX.SetBoolArray ("hoopsUnlocked", hoopsUnlocked);
		PlayerPrefs.SetInt ("stars", stars);

		UpdateStars();

		// Every hoop is unhighlighted before the bought hoop becomes current and runs its own
		// BuyHoop.
		for (int i = 0; i < hoopsList_sc.Count; i++) {
			hoopsList_sc[i].unhighlight();
		}

		Manager.instance.currentHoop = hoopId;
		PlayerPrefs.SetInt ("currentHoop", Manager.instance.currentHoop);
		hoopsList_sc[hoopId].BuyHoop();
	}

	public void ballTap(int ballId,int sheetId) {
		print("BALL TAPPED HERE "+ballId+" curr "+currentBall);

		// Unlock state comes from PlayerPrefs on each tap, so balls unlocked after Start count at
		// once.
		if (!PlayerPrefsX.GetBoolArray ("ballsUnlocked") [ballId]){
			//if ball isnt unlocked, do nothing
			return;
		}

		Debug.Log("PrinomexLogEvetn - Shop:ballEquipTap:"+ballId);
		AudioManager.instance.Play("click");
		// The old highlight is cleared while currentBall still holds the old id.
		ballsList[currentBall].GetComponent<shopBall>().unhighlight();

		currentBall = ballId;

		Manager.instance.currentBalls = ballId;
		Manager.instance.currentSheet = sheetId;
		ballsList[currentBall].GetComponent<shopBall>().highlight();

		PlayerPrefs.SetInt ("currentBalls", Manager.instance.currentBalls);
		PlayerPrefs.SetInt ("currentSheet", Manager.instance.currentSheet);



	}



	/// <summary>
	/// An unlocked hoop is equipped, saved and reported as "Equip". A locked one is reported as
	/// "Click" and opens the hoop sub overlay for that id and sprite.
	/// </summary>
	public void hoopTap(bool unlocked,int hoopId,Sprite hoopSprite) {
		if (unlocked) {

			// Every hoop is unhighlighted, as in BuyHoop, before the tapped one highlights itself.
			for (int i = 0; i < hoopsList_sc.Count; i++) {
				hoopsList_sc [i].unhighlight ();
			}


			Manager.instance.currentHoop = hoopId;
			PlayerPrefs.SetInt ("currentHoop", Manager.instance.currentHoop);

			Debug.Log("PrinomexLogEvetn - Shop:hoopEquipTap:"+hoopId);

			var clickInfo = new ClickInfo
			{
				UIAction = "Equip",
				UILocation = "HoopMenu",
				UIName = Manager.instance.HOOP_NAME[hoopId],
				UIType = "Button"
			};
			UiEventDispatcher.NotifyButtonClick (clickInfo);

		} else {
			var clickInfo = new ClickInfo
			{
				UIAction = "Click",
				UILocation = "HoopMenu",
				UIName = Manager.instance.HOOP_NAME[hoopId],
				UIType = "Button"
			};
			UiEventDispatcher.NotifyButtonClick (clickInfo);

			shopSub_sc_hoop.UpdateSubOverlay (hoopId, hoopSprite);
			shopSub_sc_hoop.Open ();
		}
	}

	/// <summary>
	/// Sets the alpha of the Image on the first Button found under balls[currentBall].
	/// </summary>
	private void alphaSelectedBall(float transparency) {

		Button buTemp = balls[currentBall].GetComponentInChildren<Button> ();
		Image imgTemp = buTemp.GetComponent<Image> ();

		Color curralpha = imgTemp.color;

		curralpha.a = transparency;

		imgTemp.color = curralpha;
	}
}
