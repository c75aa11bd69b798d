/*
 * Shows one floating message at a given spot, rising and fading out. A perfect shot adds flashing,
 * a sound and haptic feedback.
 */
using UnityEngine;
using UnityEngine.UI;


public class Encourage : MonoBehaviour
{
    Text eText;
    ColorFlashing encourageCf;
    
    void Awake()
    {
        eText = gameObject.GetComponent<Text>();
        encourageCf = gameObject.GetComponent<ColorFlashing>();
    }

    void Start ()
    {
        // Hidden at once, so nothing shows until Show fades it in.
        eText.CrossFadeAlpha(0,0, false);
    }

    void Update ()
    {

    }

    void FadeOut()
    {
        eText.CrossFadeAlpha(0f,0.3f, false);
    }
    
    void FadeCfOut()
    {
        encourageCf.stopAnimation();
    }

    public void Show(Vector3 p, string s, bool perfectShot)
    {
        eText.text = s;
        // Position is reset before the relative move below, so each Show rises from p rather than
        // from where the last one ended.
        gameObject.transform.position = p;
        
        // Perfect shots reach full alpha, fade after 0.8 s and vibrate after 0.2 s. Other shots
        // reach 70% alpha and fade after 0.6 s.
        if(perfectShot)
        {
            AudioManager.instance.PlayDelay("perfectScored",.1f);
            encourageCf.startAnimation();
            Invoke("FadeCfOut",0.8f);
            eText.CrossFadeAlpha(1,0.1f, false);
            Invoke ("FadeOut", 0.8f);
            
            Invoke("PerfectVibe",0.2f);
        }
        else
        {
            eText.CrossFadeAlpha(.7f,0.1f, false);
            Invoke ("FadeOut", .6f);
        }
        
        iTween.MoveBy(gameObject, iTween.Hash("y", 0.7f,
                                                    "time",1f, 
                                                    "easetype", iTween.EaseType.easeOutExpo));
    }

    void PerfectVibe()
    {
        // Acts only when the vibe preference is 1. hapticConfig 0, or any value outside 1 to 3,
        // gives no feedback.
        if(PlayerPrefs.GetInt("vibe") == 1)
        {
           switch (Manager.instance.hapticConfig)
            {
                case 0:
                    break;
                
                case 1:
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
                    break;
                
                case 2:
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
                    break;

                case 3:
                    iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Success);
                    break;
            }
        }
    }
}
