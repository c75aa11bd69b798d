using UnityEngine;

public class Floor : MonoBehaviour
{
    public GameObject aManager;
    AudioManager audioManager;

    public GameObject gameLogic;
    GameLogic gLogic;

    /// <summary>
    /// Latches after the first ball contact so the bounce sound and haptic play once until Reset
    /// clears it.
    /// </summary>
    bool hasHit = false;

    private void Awake()
    {
        // Runs in Awake, so the audio manager is found before any collision can call
        // audioManager.Play.
        aManager = GameObject.Find("AudioManager");
        audioManager = aManager.GetComponent<AudioManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        gLogic = gameLogic.GetComponent<GameLogic>();

        // Half the height the screen gives up outside the safe area, in pixels.
        float difY = (Screen.height - Screen.safeArea.height)/2;
        if(Manager.instance.testSafeDiff) {
            difY = 117;
        }

        Vector3 lowerScreen = Camera.main.ScreenToWorldPoint(new Vector3(0, difY, 0));
        Vector3 upperScreen = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));

        // The world y of that safe-area offset plus the world y of the top screen edge. For
        // example, -4.5 and 5 would raise the floor by 0.5.
        float sizeAdjustment = lowerScreen.y+upperScreen.y;

        this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y+sizeAdjustment, this.gameObject.transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Ball")
        {
            // Feedback happens only on the first hit, but gLogic.Reset(false) below runs on every
            // ball contact.
            if(hasHit == false) {
                if(PlayerPrefs.GetInt("vibe") == 1) {
                    // A value of 0 gives no haptic, and 1, 2 and 3 each trigger the same light
                    // impact.
                    if(Manager.instance.hapticConfig == 0) {

                    }
                    else if(Manager.instance.hapticConfig == 1) {
                        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                    }
                    else if(Manager.instance.hapticConfig == 2) {
                        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                    }
                    else if(Manager.instance.hapticConfig == 3) {
                        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                    }
                    
                }

                hasHit = true;
                audioManager.Play("bounce");
            }

            gLogic.Reset(false);
        }
    }

    /// <summary>
    /// Re-arms the one-time bounce feedback.
    /// </summary>
    public void Reset() {
        hasHit = false;
    }
}
