/*
 * Debug overlay kept as one persistent instance across scenes. At start it writes the stored
 * rtDays values, the current time and half the height outside the safe area into Text fields. It
 * also writes Manager's level, which is refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class testing : MonoBehaviour
{

    public GameObject rtDays;
    Text rtDays_text;

	public GameObject rtDays_max;
    Text rtDays_max_text;
    public GameObject date;
    Text date_text;
    
	public GameObject safe;
    Text safe_text;

	public GameObject rewardTimeKey;
    Text rewardTimeKey_text;

	public GameObject level;
	Text level_text;


	public static testing instance = null;


		void Awake()
	{

    	// The first instance survives scene loads; any later duplicate destroys its own object.
    	if (instance == null) {
            DontDestroyOnLoad(this.gameObject);
			instance = this;
		} else if (instance != this) {
			Destroy(this.gameObject);
		}


    	rtDays_text = rtDays.GetComponent<Text>();
    	rtDays_max_text = rtDays_max.GetComponent<Text>();
    	
		date_text = date.GetComponent<Text>();
		safe_text = safe.GetComponent<Text>();
		level_text = level.GetComponent<Text>();
	}

    void Start()
    {
    	// GetInt returns 0 for a missing key, so a fresh install shows 0 for both values.
    	rtDays_text.text = PlayerPrefs.GetInt("rtDays").ToString();
    	rtDays_max_text.text = PlayerPrefs.GetInt("max_rtDays").ToString();
		date_text.text = System.DateTime.Now.ToString();


		print("Displaying safe area from testing.... ");
		// Half the vertical space outside the safe area: a screen 2436 high with a 2202 safe area
		// gives 117.
		float addBorder = (Screen.height - Screen.safeArea.height) / 2;
		safe_text.text = addBorder.ToString();
		
		// Manager.instance must already exist by Start; Update re-reads the level so later changes
		// show.
		level_text.text = Manager.instance.level.ToString();
	}

    // Update is called once per frame
    void Update()
    {
		level_text.text = Manager.instance.level.ToString();
	}
}
