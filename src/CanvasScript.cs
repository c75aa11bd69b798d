/*
 * Runs the title screen: it caches every title widget in Awake, shifts them for the device's safe
 * area in Start, and routes taps and the platform back key to the settings, shop, levels, quit,
 * rate, no-internet and privacy overlays. The shared string Manager.instance.currentScene works as
 * a small state machine. Openers set it to "none", disable the title buttons, and write the
 * overlay's name through a delayed Invoke. Closers return through delActivateButtons, which
 * restores "title" and re-enables the buttons. Update reads that string to decide what the back
 * key closes, and a play tap slides the title away before the scene manager loads gameplay.
 */
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class CanvasScript : MonoBehaviour {

	private GameObject sceneManager;

	private sManager sceneManager_sc;

	public GameObject shop_note;
	private Notification shop_note_sc;

	public GameObject sceneChangerOverlay;
	private Image sceneChangerOverlay_img;

	public GameObject sceneChangerOverlayTop;
	private Image sceneChangerOverlayTop_img;

	public GameObject NoAdsOverlay;
	private NoAdsOverlay NoAdsOverlay_sc;

	public GameObject GDPROverlay_go;
	private GDPROverlay GDPROverlay_sc;

	public GameObject quit;
	private QuitOverlay_title quit_sc;

	public GameObject rate;
	private RateOverlay_title rate_sc;

	private ColorFlashing sceneChangerCF;

	public GameObject logo;
	private RectTransform logo_rect;

	public GameObject playBu;
	private RectTransform playBu_rect;
	private playBu playBu_sc;
	private Image playImg;

	public GameObject levelBu;
	private RectTransform levelBu_rect;
	private Image levelBu_img;

	public GameObject mainBg;
	private Image mainBg_img;

	public GameObject lower;
	private RectTransform lower_rect;

	public GameObject levelsButtton;
	private Image levelsBu_under;
	private Image levelsBu_top;
	private Text levelsBu_text;
	ButtonEffects levelsBu_under_effects;
	[SerializeField] private RectTransform mButtonPanelHolderNoNative;
	[SerializeField] private RectTransform mButtonPanelHolderNative;
	[SerializeField] private RectTransform mPlayBtnHolderNoNative;
	[SerializeField] private RectTransform mPlayBtnHolderNative;
	public GameObject buttonsBg;
	public GameObject shopBu;
	public GameObject leaderBu;
	public GameObject shareBu;
	public GameObject moreBu;
	public GameObject settingsBu;
	public GameObject[] levelParticles;
	private GameObject[] lowerObjects = new GameObject[5];
    const string LOCATION = "MainScreen";

    private RectTransform settingsRT;

	private Button playButton;
	private Button shopButton;
	private Button leaderButton;
	private Button shareButton;
	private Button moreButton;
	private Button settingsButton;
	private Button levelsButton;

	/// <summary>
	/// The four title images (settings, star icon, no-ads, play) that animateCanvas fades out
	/// together.
	/// </summary>
	private Image[] sundries_img = new Image[4];
	/// <summary>
	/// The eight title labels that animateCanvas fades out. Their slots are filled in Awake, partly
	/// from fixed child indices of bestScore and noAds.
	/// </summary>
	private Text[] sundries_text = new Text[8];

	public GameObject settingsOverlay;
	public GameObject shopOverlay;
	private settings settingsScript;
	private shop shopScript;
	public GameObject levelOverlay;
	private LevelsSelectOverlay levelScript;

	public GameObject starCont;
	private RectTransform starContRT;

	/// <summary>
	/// Counts taps received by HiddenDebugMode; it is never reset in this class.
	/// </summary>
	private int debugPresses = 0;
	private int debugThreshold = 2;

	public GameObject lastCont;
	private RectTransform lastContRT;

	public GameObject bestCont;
	private RectTransform bestCont_rect;

	public GameObject newBest;
	private Text newBest_text;
	
	public GameObject stars;
	private Text starsText;

	public GameObject starIcon;
	public GameObject last;
	private Text lastText;

	public GameObject bestScore;
	public GameObject lastLabel;
	private Text lastLabelText;

	public GameObject noAds;
	private RectTransform noAdsRT;
	private Button noAdsButton;

	public GameObject underlay;
	private CanvasRenderer underlayRenderer;

	private Canvas canvas;

	public Color uActiveColor;
	public Color uInActiveColor;

	public GameObject debug;
	private Text debug_text;

	/// <summary>
	/// Records which layout UpdateView last applied, so it only reparents and repositions on a
	/// change. It starts false, so a first call with nativeVisible false does nothing.
	/// </summary>
	bool lastMoveWasUp;
	/// <summary>
	/// Base positions captured in Start before the safe-area shift, so UpdateView can recompute
	/// offsets from them without stacking shifts.
	/// </summary>
	Vector3 logoLocal;
	Vector3 bestContLocal;
	Vector3 levelLocal;

	/// <summary>
	/// Vertical safe-area offset in canvas units, set once in Start and reused by UpdateView.
	/// </summary>
	float safeDiff;
	/// <summary>
	/// Extra upward shift, in canvas units, applied to the logo, best-score block and levels button
	/// while the native layout is shown.
	/// </summary>
	float nativeMoveY = 90;

	/// <summary>
	/// Canvas scale factor, used to turn canvas-unit gaps into world-space gaps when placing the
	/// levels button below the play button.
	/// </summary>
	float canFac;

	/// <summary>
	/// Fills every cached reference before any Start runs, so Start and the tap handlers can use
	/// them directly. Each lookup assumes the referenced objects and components exist, and several
	/// rely on a fixed child order in the hierarchy.
	/// </summary>
	void Awake(){
		// Looks the object up by name, so the scene must contain an object named exactly
		// "sceneManager".
		sceneManager = GameObject.Find ("sceneManager");
		sceneManager_sc = sceneManager.GetComponent<sManager> ();

		lowerObjects [0] = this.buttonsBg;
		lowerObjects [1] = this.shopBu;
		lowerObjects [2] = this.leaderBu;
		lowerObjects [3] = this.shareBu;
		lowerObjects [4] = this.moreBu;
		playButton = this.playBu.GetComponent<Button> ();
		shopButton = shopBu.GetComponent<Button> ();
		leaderButton = leaderBu.GetComponent<Button> ();
		shareButton = shareBu.GetComponent<Button> ();
		moreButton = moreBu.GetComponent<Button> ();
		levelsButton = levelBu.GetComponent<Button> ();
		settingsButton = settingsBu.GetComponent<Button> ();
		noAdsButton = noAds.GetComponent<Button> ();
		settingsRT = settingsBu.GetComponent<RectTransform> ();
		starContRT = starCont.GetComponent<RectTransform> ();
		lastContRT = lastCont.GetComponent<RectTransform> ();
		bestCont_rect = bestCont.GetComponent<RectTransform> ();
		noAdsRT = noAds.GetComponent<RectTransform> ();
		underlayRenderer = underlay.GetComponent<CanvasRenderer> ();
		canvas = this.gameObject.GetComponent<Canvas> ();
		settingsScript = settingsOverlay.GetComponent<settings> ();
		shopScript = shopOverlay.GetComponent<shop> ();
		levelScript = levelOverlay.GetComponent<LevelsSelectOverlay> ();
		starsText = stars.GetComponent<Text> ();
		lastText = last.GetComponent<Text> ();
		mainBg_img = mainBg.GetComponent<Image> ();
		logo_rect= logo.GetComponent<RectTransform> ();
		playBu_rect = this.playBu.GetComponent<RectTransform> ();
		lower_rect= lower.GetComponent<RectTransform> ();
		sundries_img [0] = settingsBu.GetComponent<Image> ();
		sundries_img [1] = starIcon.GetComponent<Image> ();
		sundries_img [2] = noAds.GetComponent<Image> ();
		sundries_img [3] = this.playBu.GetComponent<Image> ();
		sundries_text [0] = stars.GetComponent<Text> ();
		// Child indices 0 and 1 of bestScore, and 0 to 2 of noAds, must hold Text components;
		// reordering children in the hierarchy breaks these lookups.
		sundries_text [1] = bestScore.transform.GetChild (0).GetComponent<Text> ();
		sundries_text [2] = bestScore.transform.GetChild (1).GetComponent<Text> ();
		sundries_text [3] = last.GetComponent<Text> ();
		sundries_text [4] = lastLabel.GetComponent<Text> ();
		sundries_text [5] = noAds.transform.GetChild (0).GetComponent<Text> ();
		sundries_text [6] = noAds.transform.GetChild (1).GetComponent<Text> ();
		sundries_text [7] = noAds.transform.GetChild (2).GetComponent<Text> ();
		sceneChangerOverlay_img = sceneChangerOverlay.GetComponent<Image> ();
		sceneChangerCF = sceneChangerOverlay.GetComponent<ColorFlashing> ();
		NoAdsOverlay_sc = this.NoAdsOverlay.GetComponent<NoAdsOverlay> ();
		GDPROverlay_sc = GDPROverlay_go.GetComponent<GDPROverlay>();
		sceneChangerOverlayTop_img = sceneChangerOverlayTop.GetComponent<Image> ();
		// A zero-duration cross-fade hides the top scene-change overlay at once; transitionToTitle
		// later makes it opaque when it reopens the levels overlay.
		sceneChangerOverlayTop_img.CrossFadeAlpha (0f, 0f, false);
		quit_sc = quit.GetComponent<QuitOverlay_title> ();
		rate_sc = rate.GetComponent<RateOverlay_title> ();
		shop_note_sc = shop_note.GetComponent<Notification> ();
		debug_text = debug.GetComponent<Text>();
		// The debug label shows at half alpha only while debug mode is on; otherwise it is hidden
		// instantly.
		if (Manager.instance.debugOn) {
			debug_text.CrossFadeAlpha (0.5f, 0f, true);
		} else {
			debug_text.CrossFadeAlpha (0f, 0f, true);
		}
		playBu_sc = this.playBu.GetComponent<playBu> ();
		levelBu_rect = levelBu.GetComponent<RectTransform> ();
		levelBu_img = levelBu.GetComponent<Image> ();
		// The levels button's first child carries the under image and ButtonEffects, and that
		// child's own children 0 and 1 carry the top image and the label.
		levelsBu_under = levelsButtton.transform.GetChild (0).GetComponent<Image> ();
		levelsBu_top = levelsButtton.transform.GetChild (0).gameObject.transform.GetChild (0).GetComponent<Image> ();
		levelsBu_text = levelsButtton.transform.GetChild (0).gameObject.transform.GetChild (1).GetComponent<Text> ();
		levelsBu_under_effects = levelsButtton.transform.GetChild (0).gameObject.GetComponent<ButtonEffects> ();
		playImg = this.playBu.GetComponent<Image>();
		newBest_text = newBest.GetComponent<Text> ();
	}

	/// <summary>
	/// Applies the safe-area layout once, fills the star and last-score labels, leaves the title
	/// buttons disabled, and subscribes to settings and purchase events that OnDestroy removes.
	/// </summary>
	void Start () {
		levelsBu_under_effects.AnimateGlint ();
		// Half of the screen height not covered by the safe area. For example, a 2436-pixel screen
		// with a 2202-pixel safe area gives (2436 - 2202) / 2 = 117.
		safeDiff = ( Screen.height -  Screen.safeArea.height ) / 2;
		if (Manager.instance.testSafeDiff) {
			safeDiff = 117;
		}
		// A positive offset is enlarged by 1.4, so 117 becomes 163.8; a zero offset leaves every
		// position below unchanged.
		if (safeDiff > 0) {
			safeDiff = safeDiff * 1.4f;
		}
		// Top elements (settings, stars, last score, logo, levels, no-ads) move down by safeDiff.
		// The best-score block moves up by half of it, and the bottom row moves up by the full
		// amount.
		Vector3 settingsLocal = settingsRT.localPosition;
		Vector3 resSet = new Vector3 (settingsLocal.x, settingsLocal.y-safeDiff, settingsLocal.z) ;
		settingsRT.localPosition = resSet;

		Vector3 starLocal = starContRT.localPosition;
		Vector3 resStar = new Vector3 (starLocal.x, starLocal.y-safeDiff, starLocal.z) ;
		starContRT.localPosition = resStar;

		Vector3 lastLocal = lastContRT.localPosition;
		Vector3 resLast = new Vector3 (lastLocal.x, lastLocal.y - safeDiff, lastLocal.z) ;
		lastContRT.localPosition = resLast;

		logoLocal =logo_rect.localPosition;
		Vector3 resLogo = new Vector3 (logoLocal.x, logoLocal.y - safeDiff, logoLocal.z) ;
		logo_rect.localPosition = resLogo;

		bestContLocal = bestCont_rect.localPosition;
		Vector3 resBestCont = new Vector3 (bestContLocal.x, bestContLocal.y + safeDiff/2, bestContLocal.z) ;
		bestCont_rect.localPosition = resBestCont;
		// Keeps the new-best label 80 units below the best-score block; UpdateView repeats this
		// after moving the block.
		newBest.transform.localPosition = new Vector3 (newBest.transform.localPosition.x, bestCont_rect.localPosition.y-80, newBest.transform.localPosition.z) ; 

		levelLocal = levelBu_rect.localPosition;
		Vector3 resLev = new Vector3 (levelLocal.x, levelLocal.y - safeDiff, levelLocal.z);
		levelBu_rect.localPosition = resLev;

		Vector3 noLocal = noAdsRT.localPosition;
		Vector3 resNo = new Vector3 (noLocal.x, noLocal.y - safeDiff, noLocal.z) ;
		noAdsRT.localPosition = resNo;

		Vector3 bottomLocal = lower_rect.localPosition;
		Vector3 resBottom = new Vector3 (bottomLocal.x, bottomLocal.y + safeDiff, bottomLocal.z);
		lower_rect.localPosition = resBottom;

		// The underlay stays invisible until an overlay opener calls showUnderlay.
		underlayRenderer.SetAlpha (0f);
		starsText.text = PlayerPrefs.GetInt ("stars").ToString ();
		lastText.text = Manager.instance.lastScore.ToString ();

		// Buttons start disabled; sceneStart or transitionToTitle re-enables them later through
		// delActivateButtons.
		deactivateTitleButtons ();

		canFac = canvas.scaleFactor;
		// Places the levels button 400 canvas units below the play button in world space. With a
		// scale factor of 2 the gap is 800 world units.
		levelBu_rect.position = new Vector3 (playBu_rect.position.x, playBu_rect.position.y-400*canFac, playBu_rect.position.z) ;

		// These three subscriptions are paired with the unsubscriptions in OnDestroy, so a
		// destroyed title does not keep receiving the events.
		settingsScript.OnNoInternetFailure += OnSettingsNoInternet;
		PublishingService.Instance.OnPurchaseOrRestoreSucceeded += OnPurchaseOrRestoreSucceeded;
		PublishingService.Instance.OnPurchaseFailed += OnPurchaseFailed;
    }

    void OnDestroy() {
		settingsScript.OnNoInternetFailure -= OnSettingsNoInternet;
		PublishingService.Instance.OnPurchaseOrRestoreSucceeded -= OnPurchaseOrRestoreSucceeded;
		PublishingService.Instance.OnPurchaseFailed -= OnPurchaseFailed;
    }

	#region Unity message handlers

	/// <summary>
	/// Handles the back key only on the platform named by Manager.instance.backPlatform, and only
	/// while no ad is visible.
	/// </summary>
	private void Update() {
		if (Application.platform == Manager.instance.backPlatform && Input.GetKeyDown(KeyCode.Escape) && !PublishingService.Instance.IsAdVisible()) {
			// The publishing service gets the first chance to consume the press; if it does, the
			// title does nothing.
			if (PublishingService.Instance.ProcessBackButtonPress()) {
				return;
			}

			// Dispatches on currentScene. During transitions the value is "none", which matches no
			// branch, so back presses are ignored until the delayed scene name is written.
			if (Manager.instance.currentScene == "title") {//make sure currently not transitioning scene
				print ("BACKBU - Quit");
				AudioManager.instance.Play ("click");
				quitOpen ();
			} else if (Manager.instance.currentScene == "settings") {
				print ("BACKBU - Close settings");
				settingsScript.Close ();
				settingsClose ();
			} else if (Manager.instance.currentScene == "shop") {
				print ("BACKBU - Close shop");
				shopScript.backTap ();
				shopClose ();
			} else if (Manager.instance.currentScene == "shop_sub_balls") {
				print ("shop_sub");
				shopScript.backTapped_balls ();
				shopScript.CloseSub ();
			} else if (Manager.instance.currentScene == "shop_sub_hoop") {
				print ("shop_sub_hoop");
				shopScript.backTapped_hoop ();
				shopScript.CloseSub_hoop ();
			} else if (Manager.instance.currentScene == "no_internet_title") {
				print ("no_internet_title");
				noAdsClose ();
			} else if (Manager.instance.currentScene == "no_internet_settings") {
				print ("no_internet_settings");
				noAdsClose ();
			} else if (Manager.instance.currentScene == "quit") {
				print ("quit");
				quitClose ();
			} else if (Manager.instance.currentScene == "rate") {
				print ("rate");
				rateClose ();
			} else if (Manager.instance.currentScene == "levels") {
				print ("backLevels");
				levelsCloseAndroidBack ();
			}
				
		}
	}
    #endregion
    /// <summary>
    /// Shows the scene-change overlay at full opacity at once, covering the title, and marks the
    /// scene as "title".
    /// </summary>
    public void sceneStart_gameplay(){
		Manager.instance.currentScene = "title";
		sceneChangerOverlay_img.CrossFadeAlpha (1f, 0f, false);
	}

	/// <summary>
	/// Reveals the title immediately by clearing both overlays. The buttons only become usable 0.5
	/// s later through delActivateButtons.
	/// </summary>
	public void sceneStart(){
		Invoke ("showNote_shop", 0f);
		Manager.instance.currentScene = "title";
		sceneChangerOverlay_img.CrossFadeAlpha (0f, 0f, false);
		sceneChangerOverlayTop_img.CrossFadeAlpha (0f, 0f, false);
		Invoke ("delActivateButtons", 0.5f);
	}
	private void delActivateButtons(){
		Manager.instance.currentScene = "title";//only after timer
		activateTitleButtons ();
	}

	/// <summary>
	/// Fades the scene-change overlay out over 0.3 s; transitionToTitle schedules it.
	/// </summary>
	private void fadeOutDel(){
		sceneChangerOverlay_img.CrossFadeAlpha (0f, 0.3f, false);
	}

	/// <summary>
	/// Returns from gameplay to the title. An openOverlay of 1 reopens the levels overlay directly
	/// behind an opaque top overlay that fades after 0.2 s; any other value re-enables the title
	/// buttons after 0.1 s. Either way, an interstitial is requested, and OnSceneTransitionHidden
	/// runs when it is done.
	/// </summary>
	public void transitionToTitle(int openOverlay){
		Invoke ("showNote_shop", 0.1f);
		Invoke ("fadeOutDel", 0f);
		if (openOverlay == 1) { //open the levels overlay
			sceneChangerOverlayTop_img.CrossFadeAlpha (1f, 0f, false);
			deactivateTitleButtons ();
			levelScript.StartOpen ();
			Manager.instance.currentScene = "none";
			Invoke ("changeScene_levels", 0f);
			Invoke ("hideNote_shop", 0f);
			Invoke ("fadeOverlayTop", 0.2f);
			showUnderlay ();
			print ("Levels START OPEN HERE here .... ");
			if (Manager.instance.debugOn) {
				debug_text.CrossFadeAlpha (0f, 0.2f, true);
			}else {
			}
		} else {
			Invoke ("delActivateButtons", 0.1f); 
		}
        PublishingService.Instance.ShowInterstitial(InterstitialLocation.BACK_TO_MAIN_MENU, OnSceneTransitionHidden);
	}
	private void fadeOverlayTop(){
		sceneChangerOverlayTop_img.CrossFadeAlpha (0f, 0.3f, false);
	}

	/// <summary>
	/// Decides whether to prompt for a rating. The first branch runs once ever: the persisted flag
	/// must be 0, total games must be at least 5, and a connection must be present. Otherwise the
	/// else-if prompts once per session after more than 19 games, for example on game 20.
	/// </summary>
	private void OnSceneTransitionHidden() {
		if (PlayerPrefs.GetInt("rate us has been shown", 0) == 0 && Manager.instance.gamesCountTotal >= 5) {
			if (InternetChecker.Status()) {
				// The flag is written before the prompt opens, so the once-ever branch cannot fire
				// again even if the prompt is dismissed.
				PlayerPrefs.SetInt("rate us has been shown", 1);

				// Android needs the custom rate us message & platform dependant behavior
				if (Application.platform == RuntimePlatform.Android) {
					Invoke ("rateOpen", 0.2f); 	
				} 
				else {//other operating systems use platform's default rate us
					PublishingService.Instance.ShowRateUs();
				}
				Manager.instance.rateShown = true;
			}
		} else if (Manager.instance.gamesInSession > 19 && !Manager.instance.rateShown) {
			// Android needs the custom rate us message & platform dependant behavior
			if (Application.platform == RuntimePlatform.Android) {
				Invoke ("rateOpen", 0.2f); 	
			} else {//other operating systems use platform's default rate us
				PublishingService.Instance.ShowRateUs();
			}
			Manager.instance.rateShown = true;
		} 

		// The new-best sound plays after the rate check, whether or not a prompt opened.
		if (Manager.instance.newBestTriggered) {
			AudioManager.instance.Play("newBest");
		}
	}

	/// <summary>
	/// Dims the title to 0.6 alpha over 0.6 s and opens settings. currentScene becomes "settings"
	/// only 0.5 s later, so a back press during the opening is ignored.
	/// </summary>
	public void settingsTap(){
		Manager.instance.currentScene = "none";
		Debug.Log("DevLogEvetn - UI_Flow:title:settings");
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = LOCATION, UIName = "SettingsButton", UIType = "Button" });

		sceneChangerOverlay_img.CrossFadeAlpha (0.6f, 0.6f, false);
		AudioManager.instance.Play ("click");
		showUnderlay ();
		deactivateTitleButtons ();
		settingsScript.Open ();
		Invoke ("changeScene_settings", 0.5f);
	}

	/// <summary>
	/// Opens the shop and hides the shop notification. currentScene becomes "shop" after 0.5 s, and
	/// the debug label fades out if debug mode is on.
	/// </summary>
	public void shopTap(){
        Manager.instance.currentScene = "none";
		Debug.Log("DevLogEvetn - UI_Flow:title:shop");
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = LOCATION, UIName = "ShopButton", UIType = "Button" });

		AudioManager.instance.Play ("click");
		showUnderlay ();
		deactivateTitleButtons ();
		shopScript.Open ();
		Invoke ("changeScene_shop", 0.5f);
		Invoke ("hideNote_shop", 0.5f);
		if (Manager.instance.debugOn) {
			debug_text.CrossFadeAlpha (0f, 0.2f, true);
		}else {
		}
	}

	/// <summary>
	/// Same sequence as shopTap, but for the levels overlay; currentScene becomes "levels" after
	/// 0.5 s.
	/// </summary>
	public void levelsTap(){
        Manager.instance.currentScene = "none";
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = LOCATION, UIName = "LevelsButton", UIType = "Button" });

		AudioManager.instance.Play ("click");
		showUnderlay ();
		deactivateTitleButtons ();
		levelScript.Open ();
		Invoke ("changeScene_levels", 0.5f);
		Invoke ("hideNote_shop", 0.5f);
		if (Manager.instance.debugOn) {
			debug_text.CrossFadeAlpha (0f, 0.2f, true);
		}else {
		}
	}

	/// <summary>
	/// Shows the shop notification only when Manager reports a positive note count; zero or a
	/// negative count leaves it hidden.
	/// </summary>
	private void showNote_shop(){
		int noteShownNumber = Manager.instance.GetNotes_shop ();
		if (noteShownNumber > 0) {
			shop_note_sc.ShowNote ();
		}
	}
	private void hideNote_shop(){
		shop_note_sc.HideNote ();
	}
	private void fade_note_shop(){
		shop_note_sc.FadeNote (0.3f);
	}

	/// <summary>
	/// These setters exist as Invoke targets. Invoke finds methods by name, so renaming one
	/// requires changing every Invoke string that schedules it.
	/// </summary>
	private void changeScene_settings(){
		Manager.instance.currentScene = "settings";
	}
	private void changeScene_shop(){
		Manager.instance.currentScene = "shop";
	}
	private void changeScene_title(){
		Manager.instance.currentScene = "title";
	}
	private void changeScene_noInternet_title(){
		Manager.instance.currentScene = "no_internet_title";
	}
	private void changeScene_noInternet_settings(){
		Manager.instance.currentScene = "no_internet_settings";
	}
	private void changeScene_quit(){
		Manager.instance.currentScene = "quit";
	}
	private void changeScene_rate(){
		Manager.instance.currentScene = "rate";
	}
	private void changeScene_levels(){
		Manager.instance.currentScene = "levels";
	}

	/// <summary>
	/// Opens the leaderboard through the publishing service; the title buttons stay enabled and
	/// currentScene is unchanged.
	/// </summary>
	public void leaderTap(){
		Debug.Log("DevLogEvetn - UI_Flow:title:leader");
		AudioManager.instance.Play ("click");
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = LOCATION, UIName = "LeaderboardButton", UIType = "Button" });
        PublishingService.Instance.ShowLeaderboard();
	}

	public void moreTap(){
		Debug.Log("DevLogEvetn - UI_Flow:title:more");
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = LOCATION, UIName = "MoreAppsButton", UIType = "Button" });
        print ("more tap....");
		AudioManager.instance.Play ("click");

        PublishingService.Instance.ShowAppShelf();
	}

	/// <summary>
	/// Sends a share request through the publishing service, with an empty first argument, a title,
	/// a message and a store address.
	/// </summary>
	public void instaTap()
	{
		Debug.Log("DevLogEvetn - UI_Flow:title:share");
		UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = LOCATION, UIName = "ShareButton", UIType = "Button" });
        PublishingService.Instance.Share("", "Basket Wall", "Shoot better than me on #BasketWall. I dare you!", "https://play.google.com/store/apps/details?id=com.norsano.basket.ball.wall");
        AudioManager.instance.Play ("click");
	}

	//when clicked the insta icon
	private void OpenInsta()
	{
		float timeStart = Time.timeSinceLevelLoad;
		Application.OpenURL ("instagram://user?username=tabtale");
		if ((Time.timeSinceLevelLoad - timeStart) <= 1) {
			Application.OpenURL ("http://www.instagram.com/tabtale/");
		}
	}

	/// <summary>
	/// The location argument only fills the analytics event, so one handler can serve buttons on
	/// different screens.
	/// </summary>
	public void OpenTerms(string location)
	{
		UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = location, UIName = "TermsOfUseButton", UIType = "Button" });
        AudioManager.instance.Play ("click");
		Application.OpenURL ("https://tabtale.com/terms-of-use/");
	}
	public void OpenPrivacy(string location)
	{
		UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = location, UIName = "PrivacyPolicyButton", UIType = "Button" });
        AudioManager.instance.Play ("click");
		Application.OpenURL ("https://tabtale.com/apps-privacy-policy/");
	}
	public void OpenForgetUs()
	{
		AudioManager.instance.Play ("click");
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = "GDPRPopup", UIName = "ForgetMeButton", UIType = "Button" });
    }

	/// <summary>
	/// Closes settings first, then opens the privacy overlay 0.3 s later, so the two overlays are
	/// not opened and closed in the same frame.
	/// </summary>
	public void OpenPrivacySettings()
	{
		AudioManager.instance.Play ("click");
		settingsScript.Close ();
		Invoke ("ShowPrivacy", 0.3f);
	}
	public void ShowPrivacy()
	{
		print ("ShowPrivacy ---------- ");
		GDPROverlay_sc.Open ();
	}
	/// <summary>
	/// Mirror of OpenPrivacySettings: closes the privacy overlay, then reopens settings 0.3 s
	/// later.
	/// </summary>
	public void ClosePrivacySettings()
	{
		AudioManager.instance.Play ("click");
		UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = "GDPRPopup", UIName = "CloseButton", UIType = "Button" });
		ClosePrivacy ();
		Invoke ("OpenSettingsDel", 0.3f);
	}
	public void ClosePrivacy()
	{
		print ("Close ---------- ");
		GDPROverlay_sc.Close ();
	}
	private void OpenSettingsDel(){
		settingsScript.Open ();
	}

	/// <summary>
	/// Raised by the settings overlay when it finds no connection. currentScene is not "title" at
	/// that point, so the delayed noAdsOpen takes its settings branch and noAdsClose later returns
	/// to settings.
	/// </summary>
	private void OnSettingsNoInternet()
	{
		settingsScript.Close();
		Invoke("noAdsOpen", 0.3f);
	}
		
	//all close scripts for overlays come through here
	public void settingsClose(){
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = "SettingsPopup", UIName = "CloseButton", UIType = "Button" });
        Manager.instance.currentScene = "none";
        sceneChangerOverlay_img.CrossFadeAlpha (0f, 0.2f, false);
        AudioManager.instance.Play ("click");
        Invoke ("delActivateButtons", 0.5f); 
    }

	/// <summary>
	/// Resets the stored "ballsNotes" array to 60 zeros, clearing the shop's pending ball notes,
	/// and re-reads the star count so the label matches the stored value.
	/// </summary>
	public void shopClose(){
		int[] emptyArray = new int[60];
		PlayerPrefsX.SetIntArray ("ballsNotes", emptyArray);
		starsText.text = PlayerPrefs.GetInt ("stars").ToString ();
		AudioManager.instance.Play ("click");

		Invoke ("delActivateButtons", 0.5f); 
		if (Manager.instance.debugOn) {
			debug_text.CrossFadeAlpha (0.5f, 0.2f, true);
		}else {
		}
	}

	public void levelsClose(){
		AudioManager.instance.Play ("click");
		Invoke ("delActivateButtons", 0.5f); 
		if (Manager.instance.debugOn) {
			debug_text.CrossFadeAlpha (0.5f, 0.2f, true);
		}else {
		}
	}
	/// <summary>
	/// Back-key path for the levels overlay: it marks the scene "none" before closing, so further
	/// back presses are ignored until delActivateButtons runs.
	/// </summary>
	private void levelsCloseAndroidBack(){
		Manager.instance.currentScene = "none";
		levelsClose ();
		levelScript.Close (true);
	}

	/// <summary>
	/// Reads currentScene before overwriting it with "none" at the end, so the order matters. From
	/// the title it clears the dim and re-enables the buttons. From settings it reopens settings
	/// after 0.3 s and restores the "settings" scene after 0.5 s.
	/// </summary>
	public void noAdsClose(){
		// The native campaign canvas is optional; when no object with that name exists, the
		// campaign step is skipped.
		if (GameObject.Find("Canvas_title_Native") != null) {
			GameObject.Find ("Canvas_title_Native").GetComponent<NativeCampaignManager> ().ShowNativeCampaign ();
		}
		AudioManager.instance.Play ("click");
		NoAdsOverlay_sc.Close ();
		if (Manager.instance.currentScene == "no_internet_title") {
			sceneChangerOverlay_img.CrossFadeAlpha (0f, 0.2f, false);
			Invoke("delActivateButtons", 0.5f);
		} else {
			Invoke ("OpenSettingsDel", 0.3f);
			Invoke ("changeScene_settings", 0.5f);
		}
		Manager.instance.currentScene = "none";
	}

	/// <summary>
	/// Also branches on currentScene before setting it to "none". Only the title case dims the
	/// screen and disables buttons, because the settings case is already dimmed and blocked.
	/// </summary>
	public void noAdsOpen(){
		if (GameObject.Find ("Canvas_title_Native") != null) {
			GameObject.Find ("Canvas_title_Native").GetComponent<NativeCampaignManager> ().HideNativeCampaign ();
		}
		print ("noAdsOpen (Manager.instance.currentScene " + Manager.instance.currentScene);
		if (Manager.instance.currentScene == "title") {
			sceneChangerOverlay_img.CrossFadeAlpha (0.6f, 0.6f, false);
			deactivateTitleButtons ();
			Invoke ("changeScene_noInternet_title", 0.5f);
		}
		else {
			Invoke ("changeScene_noInternet_settings", 0.5f);
		}
		Manager.instance.currentScene = "none";

		NoAdsOverlay_sc.Open ();
	}

	/// <summary>
	/// Dims the title, blocks its buttons and opens the quit overlay; the back key can close it
	/// once "quit" is written 0.5 s later.
	/// </summary>
	public void quitOpen(){
		sceneChangerOverlay_img.CrossFadeAlpha (0.6f, 0.6f, false);
		deactivateTitleButtons ();
		Invoke ("changeScene_quit", 0.5f);
		Manager.instance.currentScene = "none";//only after timer

		quit_sc.Open ();
	}

	public void quitClose(){
		AudioManager.instance.Play ("click");
		quit_sc.Close ();
		sceneChangerOverlay_img.CrossFadeAlpha (0f, 0.2f, false);
		Invoke ("delActivateButtons", 0.5f); 
		Manager.instance.currentScene = "none";//only after timer
	}

	public void quitApplciation()
	{
		print ("quitApplciation -------- ");
		Application.Quit ();
	}

	/// <summary>
	/// Custom rate overlay, opened on Android by OnSceneTransitionHidden. It hides the native
	/// campaign while open, and rateClose shows it again.
	/// </summary>
	public void rateOpen(){
		print ("rateOpen -------  Manager.instance.currentScene " + Manager.instance.currentScene);
		if (GameObject.Find ("Canvas_title_Native") != null) {
			GameObject.Find ("Canvas_title_Native").GetComponent<NativeCampaignManager> ().HideNativeCampaign ();
		}

		sceneChangerOverlay_img.CrossFadeAlpha (0.6f, 0.6f, false);
		deactivateTitleButtons ();
		Invoke ("changeScene_rate", 0.5f);
		Manager.instance.currentScene = "none";//only after timer

		rate_sc.Open ();
	}

	public void rateClose(){
		AudioManager.instance.Play ("click");
		if (GameObject.Find ("Canvas_title_Native") != null) {
			GameObject.Find ("Canvas_title_Native").GetComponent<NativeCampaignManager> ().ShowNativeCampaign ();
		}
		rate_sc.Close ();
		sceneChangerOverlay_img.CrossFadeAlpha (0f, 0.2f, false);
		Invoke ("delActivateButtons", 0.5f); 
		Manager.instance.currentScene = "none";//only after timer
	}

	/// <summary>
	/// Both rate answers log the click and close through rateClose; only the yes answer opens the
	/// platform rating dialog.
	/// </summary>
	public void rateYes(){
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = "RatePopup", UIName = "YesButton", UIType = "Button" });
        PublishingService.Instance.ShowRateUs();
		rateClose ();
	}

	public void rateNo(){
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = "RatePopup", UIName = "NoButton", UIType = "Button" });
        rateClose ();
	}

	/// <summary>
	/// CanvasRenderer alpha is set directly, so the underlay shows or hides in the same frame, with
	/// no fade.
	/// </summary>
	public void showUnderlay(){
		underlayRenderer.SetAlpha (1f);
	}
	public void hideUnderlay(){
		underlayRenderer.SetAlpha (0f);
	}

	/// <summary>
	/// Turns off the title buttons, noAds included; activateTitleButtons turns the same set on.
	/// </summary>
	public void deactivateTitleButtons(){
		playButton.interactable = false;
		shopButton.interactable = false;
		leaderButton.interactable = false;
		shareButton.interactable = false;
		moreButton.interactable = false;
		settingsButton.interactable = false;
		noAdsButton.interactable = false;
		levelsButton.interactable = false;
	}

	public void activateTitleButtons(){
		playButton.interactable = true;
		shopButton.interactable = true;
		leaderButton.interactable = true;
		shareButton.interactable = true;
		moreButton.interactable = true;
		settingsButton.interactable = true;
		noAdsButton.interactable = true;
		levelsButton.interactable = true;
	}
		
	public void animateCanvas_playBuTap(){
			animateCanvas (false, "endless");
	}
	//bool to check if the animation should be instant or with animation
	public void animateCanvas(bool instant, string gotoMode){
		for (int i = 0; i < levelParticles.Length; i++) {//particle laser
			levelParticles [i].GetComponent<UIParticleSystem> ().Stop();
		}
		// Setting "none" and disabling the buttons stops the back key and further taps while the
		// title leaves.
		Manager.instance.currentScene = "none";
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = LOCATION, UIName = "PlayButton", UIType = "Button" });
        deactivateTitleButtons ();
		if (Manager.instance.debugOn) {
			debug_text.CrossFadeAlpha (0f, 0.2f, true);
		}else {
		}
		AudioManager.instance.PlayDelay ("click", 0.1f);
		float set = 0.2f;
		float set2 = 0.4f;
		if (instant) {
			set = 0f;
			set2 = 0f;
		}
		mainBg_img.CrossFadeAlpha (0f, 0.2f, false);
		for (int i = 0; i < sundries_img.Length; i++) {
			sundries_img [i].CrossFadeAlpha (0f, set, false);
		}
		for (int i = 0; i < sundries_text.Length; i++) {
			sundries_text [i].CrossFadeAlpha (0f, set, false);
		}
		levelsBu_under.CrossFadeAlpha (0f, 0.15f, false);
		levelsBu_top.CrossFadeAlpha (0f, 0.15f, false);
		levelsBu_text.CrossFadeAlpha (0f, 0.15f, false);
		newBest_text.CrossFadeAlpha (0f, set, false);
		// iTween animates a Vector2 from the current anchored position to 1000 units higher,
		// calling MoveLogo on this object with each step. The next line moves the bottom row 700
		// units down through MoveBottomRow in the same way.
		iTween.ValueTo (logo_rect.gameObject, iTween.Hash ("from", logo_rect.anchoredPosition, "to", new Vector2 (logo_rect.anchoredPosition.x, logo_rect.anchoredPosition.y + 1000f), "time", set2, "onupdatetarget", this.gameObject, "onupdate", "MoveLogo"));
		iTween.ValueTo (lower_rect.gameObject, iTween.Hash ("from", lower_rect.anchoredPosition, "to", new Vector2 (lower_rect.anchoredPosition.x, lower_rect.anchoredPosition.y - 700f), "time", set2, "onupdatetarget", this.gameObject, "onupdate", "MoveBottomRow"));

		Invoke ("fade_note_shop", 0f);
	
		PublishingService.Instance.SessionStartTimedOut ();
		// Gameplay loading starts while the title is still animating out; the title itself is
		// removed 0.5 s later in removeSceneDel.
		sceneManager_sc.loadGameplay (gotoMode);
		Invoke ("removeSceneDel", 0.5f); 
	}

	/// <summary>
	/// iTween update callbacks: they are called by name from animateCanvas, so their names and
	/// Vector2 parameters must stay in step with those hash entries.
	/// </summary>
	public void MoveLogo(Vector2 position){
		logo_rect.anchoredPosition = position;
	}
	public void MoveBottomRow(Vector2 position){
		lower_rect.anchoredPosition = position;
	}

	private void removeSceneDel(){
		levelsBu_under_effects.StopAnimateGlint ();
		sceneManager_sc.removeTitle ();
	}

    /// <summary>
    /// Only the no-ads product is handled; events for other items are ignored here.
    /// </summary>
    private void OnPurchaseOrRestoreSucceeded(InAppPurchasableItem item, bool restored) {
        if (item.id == "com.norsano.basket.ball.wall.noads") {
            NoAdsPurchase();
        }
    }

    private void OnPurchaseFailed(InAppPurchasableItem item) {
        if (item.id == "com.norsano.basket.ball.wall.noads") {
            NoAdsFailed();
        }
    }

    /// <summary>
    /// Hides the no-ads button once the product is bought or restored.
    /// </summary>
    public void NoAdsPurchase() {
		Debug.Log("DevLogEvetn - IAP:title:noAdsPurchased");
		noAds.SetActive (false);
	}

	public void NoAdsFailed() {
		Debug.Log("DevLogEvetn - IAP:title:noAdsFailed");
    }

	/// <summary>
	/// With a connection it starts the no-ads purchase; without one it opens the no-internet
	/// overlay, whose branch depends on the current scene.
	/// </summary>
	public void NoAdsPressed() {
        AudioManager.instance.Play("click");
        Debug.Log("DevLogEvetn - UI_Flow:title:noAds");
        UiEventDispatcher.NotifyButtonClick(new ClickInfo{ UIAction = "Click", UILocation = LOCATION, UIName = "NoAdsButton", UIType = "Button" });

		if (InternetChecker.Status()) {
            PublishingService.Instance.PurchaseItem("com.norsano.basket.ball.wall.noads");
		} else {
			noAdsOpen ();
		}
	}

	//7 taps shows the debug
	public void HiddenDebugMode(){
		print ("HiddenDebugMode");
		debugPresses = debugPresses + 1;
		if (debugPresses == 7 && !Manager.instance.debugOn) {
			print ("debugPresses debugThreshold " + debugThreshold);
			debug_text.CrossFadeAlpha (0.5f, 0.2f, true);
			Manager.instance.debugOn = true;
		}
	}

	/// <summary>
	/// Switches between the layout used while a native ad is visible and the plain layout. It moves
	/// the button row and play button to different holders and recomputes the positions from the
	/// Start baselines.
	/// </summary>
	public void UpdateView(bool nativeVisible){
		if (nativeVisible) {
			if (lastMoveWasUp == false) {
				lastMoveWasUp = true;
				lower_rect.transform.SetParent (mButtonPanelHolderNative,false);
				playBu_rect.transform.SetParent (mPlayBtnHolderNative,false);
				// In the native layout, items move up by nativeMoveY. With safeDiff 163.8, the
				// logo's y becomes its baseline - 163.8 + 90, which is baseline - 73.8.
				Vector3 resLogo = new Vector3 (logoLocal.x, logoLocal.y - safeDiff + nativeMoveY, logoLocal.z) ;
				logo_rect.localPosition = resLogo;
				// The best-score block gets 20 units more lift than the other items in the native
				// layout.
				Vector3 resBestCont = new Vector3 (bestContLocal.x, bestContLocal.y + safeDiff/2 + nativeMoveY + 20, bestContLocal.z) ;
				bestCont_rect.localPosition = resBestCont;
				newBest.transform.localPosition = new Vector3 (newBest.transform.localPosition.x, bestCont_rect.localPosition.y-80, newBest.transform.localPosition.z) ; 
				playBu_sc.PositionBuNative ();
				Vector3 resLev = new Vector3 (levelLocal.x, levelLocal.y - safeDiff + nativeMoveY, levelLocal.z);
				levelBu_rect.localPosition = resLev;
				levelBu_rect.localScale = new Vector3 (0.63f, 0.63f, 1f);
				logo_rect.localScale = new Vector3 (0.8f, 0.8f, 1f);
				// The native layout leaves a 350 canvas-unit gap below the play button instead of
				// 400, scaled by canFac. This line sets world position, so it overrides the local
				// position set just above.
				levelBu_rect.position = new Vector3 (playBu_rect.position.x, playBu_rect.position.y-350*canFac, playBu_rect.position.z) ;
				// The level particles keep their x and z but follow the levels button's new world
				// y.
				for (int i = 0; i < levelParticles.Length; i++) {//particle laser
					levelParticles [i].transform.position = new Vector3 (levelParticles [i].transform.position.x, levelBu_rect.position.y, levelParticles [i].transform.position.z);
				}
			}
		} else {
			if (lastMoveWasUp == true) {
				lastMoveWasUp = false;
				// Restores the holders and offsets that Start applied, and sets explicit scales of
				// 0.83 for the levels button and 0.95 for the logo.
				lower_rect.transform.SetParent (mButtonPanelHolderNoNative,false);
				playBu_rect.transform.SetParent (mPlayBtnHolderNoNative,false);
				Vector3 resLogo = new Vector3 (logoLocal.x, logoLocal.y - safeDiff , logoLocal.z) ;
				logo_rect.localPosition = resLogo;
				Vector3 resBestCont = new Vector3 (bestContLocal.x, bestContLocal.y + safeDiff/2, bestContLocal.z) ;
				bestCont_rect.localPosition = resBestCont;
				newBest.transform.localPosition = new Vector3 (newBest.transform.localPosition.x, bestCont_rect.localPosition.y-80, newBest.transform.localPosition.z) ; 
				playBu_sc.PositionBuNoNative ();
				Vector3 resLev = new Vector3 (levelLocal.x, levelLocal.y - safeDiff, levelLocal.z) ;
				levelBu_rect.localPosition = resLev;
				levelBu_rect.localScale = new Vector3 (0.83f, 0.83f, 1f);
				logo_rect.localScale = new Vector3 (0.95f, 0.95f, 1f);
				levelBu_rect.position = new Vector3 (playBu_rect.position.x, playBu_rect.position.y-400*canFac, playBu_rect.position.z) ;
				for (int i = 0; i < levelParticles.Length; i++) {//particle laser
					levelParticles [i].transform.position = new Vector3 (levelParticles [i].transform.position.x, levelBu_rect.position.y, levelParticles [i].transform.position.z);
				}
			}
		}
	}

	//Change behaviour
	public void ChangeHaptic(int configNum){
		print ("Change haptic configNum " + configNum);
		Manager.instance.hapticConfig = configNum;
	}
}
