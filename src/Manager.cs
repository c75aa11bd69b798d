using UnityEngine;

/// <summary>
/// Persistent game state shared by every scene: the current round, the shop tables and the
/// player's choices, restored from PlayerPrefs at launch.
/// </summary>
public class Manager : MonoBehaviour {
	public static Manager instance = null;

	// round
	public bool hasShot;
	public bool newBestTriggered;
	public int level;
	public int score;
	public int lastScore;
	public int currentSide;
	public bool onFire;
	public int ballNum;
	public int playMode;
	public string missionType = "endless";
	public int seqLevel;
	public int seqLevelCurrentSheet;

	// app
	public string currentScene = "none";
	public RuntimePlatform backPlatform = RuntimePlatform.Android;
	public bool testSafeDiff;
	public int hapticConfig;
	public bool debugOn;
	public bool isAppPaused;
	public int gamesCountTotal;
	public int gamesInSession;
	public bool rateShown;

	// equipped
	public int currentBalls;
	public int currentSheet;
	public int currentHoop;

	public string[] BALL_NAME = new string[] {
		"Classic", "Retro", "Street", "Gold",
		"Soccer", "Striker", "Keeper", "Derby",
		"Donut", "Sprinkles", "Glazed", "Choco",
		"Eight", "Cue", "Stripe",
		"Monster", "Cyclops", "Fang"
	};

	// The sheet each ball is drawn from, in the order Ball and shop load the sheets.
	public int[] ballSheets = new int[] { 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 4, 4, 4 };

	// Sprite numbers within the ball's sheet: 0 is the ball itself, 1 to 8 its fire sequence.
	public int[,] ballSets = new int[,] {
		{ 0, 1, 2, 3, 4, 5, 6, 7, 8 },
		{ 1, 2, 3, 4, 5, 6, 7, 8, 0 },
		{ 2, 3, 4, 5, 6, 7, 8, 0, 1 },
		{ 3, 4, 5, 6, 7, 8, 0, 1, 2 },
		{ 0, 1, 2, 3, 4, 5, 6, 7, 8 },
		{ 1, 2, 3, 4, 5, 6, 7, 8, 0 },
		{ 2, 3, 4, 5, 6, 7, 8, 0, 1 },
		{ 3, 4, 5, 6, 7, 8, 0, 1, 2 },
		{ 0, 1, 2, 3, 4, 5, 6, 7, 8 },
		{ 1, 2, 3, 4, 5, 6, 7, 8, 0 },
		{ 2, 3, 4, 5, 6, 7, 8, 0, 1 },
		{ 3, 4, 5, 6, 7, 8, 0, 1, 2 },
		{ 0, 1, 2, 3, 4, 5, 6, 7, 8 },
		{ 1, 2, 3, 4, 5, 6, 7, 8, 0 },
		{ 2, 3, 4, 5, 6, 7, 8, 0, 1 },
		{ 0, 1, 2, 3, 4, 5, 6, 7, 8 },
		{ 1, 2, 3, 4, 5, 6, 7, 8, 0 },
		{ 2, 3, 4, 5, 6, 7, 8, 0, 1 }
	};

	// The best score that unlocks each ball.
	public int[] ballTargets = new int[] { 0, 5, 10, 15, 20, 25, 30, 35, 40, 50, 60, 70, 80, 90, 100, 120, 140, 160 };
	public string[] achStrings;
	public string[] achStrings_debug;

	public string[] HOOP_NAME = new string[] { "Classic", "Street", "Wood", "Neon", "Chrome", "Gold", "Diamond", "Rainbow" };
	public int[] hoopPrices = new int[] { 0, 20, 40, 60, 80, 100, 150, 200 };

	void Awake () {
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
		else if (instance != this) {
			Destroy(gameObject);
		}

		achStrings = new string[BALL_NAME.Length];
		achStrings_debug = new string[BALL_NAME.Length];
		for (int i = 0; i < BALL_NAME.Length; i++) {
			achStrings [i] = "REACH A BEST SCORE OF " + ballTargets [i];
			achStrings_debug [i] = achStrings [i] + " (ball " + i + ", sheet " + ballSheets [i] + ")";
		}

		// First run: everything the scripts read before anything writes it.
		if (!PlayerPrefs.HasKey ("sfx")) {
			PlayerPrefs.SetInt ("sfx", 1);
		}
		if (!PlayerPrefs.HasKey ("vibe")) {
			PlayerPrefs.SetInt ("vibe", 1);
		}
		if (!PlayerPrefs.HasKey ("ballsUnlocked")) {
			bool[] balls = new bool[BALL_NAME.Length];
			balls [0] = true;
			PlayerPrefsX.SetBoolArray ("ballsUnlocked", balls);
		}
		if (!PlayerPrefs.HasKey ("hoopsUnlocked")) {
			bool[] hoops = new bool[HOOP_NAME.Length];
			hoops [0] = true;
			PlayerPrefsX.SetBoolArray ("hoopsUnlocked", hoops);
		}
		if (!PlayerPrefs.HasKey ("furthestBall")) {
			PlayerPrefsX.SetIntArray ("furthestBall", new int[BALL_NAME.Length]);
		}
		if (!PlayerPrefs.HasKey ("ballsNotes")) {
			PlayerPrefsX.SetIntArray ("ballsNotes", new int[BALL_NAME.Length]);
		}

		currentBalls = PlayerPrefs.GetInt ("currentBalls");
		currentSheet = PlayerPrefs.GetInt ("currentSheet");
		currentHoop = PlayerPrefs.GetInt ("currentHoop");
		gamesCountTotal = PlayerPrefs.GetInt ("gamesCountTotal");
	}

	void OnApplicationPause(bool pauseStatus) {
		isAppPaused = pauseStatus;
	}

	/// <summary>
	/// How many balls are flagged new in "ballsNotes".
	/// </summary>
	public int GetNotes_shop() {
		int[] notes = PlayerPrefsX.GetIntArray ("ballsNotes");
		int count = 0;
		for (int i = 0; i < notes.Length; i++) {
			if (notes [i] == 1) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// { progress, target } of a ball's unlock: the best score, capped at the target.
	/// </summary>
	public int[] GetShopInts(int id) {
		int target = ballTargets [id];
		return new int[] { Mathf.Min (PlayerPrefs.GetInt ("bestScore"), target), target };
	}

	public float GetShopPecent(int id) {
		int[] ints = GetShopInts (id);
		if (ints [1] == 0) {
			return 1f;
		}
		return (float)ints [0] / ints [1];
	}
}
