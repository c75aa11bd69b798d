/*
 * Drives one hoop cell in the shop grid: it shows the hoop sprite, a highlight behind the equipped
 * hoop, a star price on locked hoops and an optional flashing "new" label, and it forwards taps to
 * the shop. The shop calls Setup once to fill the cell, and Setup leaves it hidden and inactive.
 * Show and Hide then fade the cell in and out. Hide deactivates the object after a delay, and Show
 * cancels that delay. Unlock state is read from the stored "hoopsUnlocked" bool array, indexed by
 * the hoop id that Setup stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopHoop : MonoBehaviour {

    public Color bgColor;
    public Color bgColor_sel;

    private int hoopId;
    private GameObject shop_go;
    private shop shop_sc;

    private GameObject shopSub_go;
    private shopSub shopSub_sc;
    private GameObject hoopBu;
    private Button hoopBgBu;
    private Image hoopBgBu_img;
 
    private Image hoopImg;
    private ColorFlashing hoopImg_cf;
    private Button hoopImgBu;

    private Text starsIcon;
    private Text starsText;

    private GameObject newText_go;
    private Text newText;
    private ColorFlashing newText_cf;
	private bool hasNewText;

    /// <summary>
    /// The overlays are found by object name, so objects named "ShopOverlay" and "ShopSubOverlay"
    /// must be active in the scene when the cell wakes. The child indexes assume a fixed layout: 0
    /// is the background button, 1 the star icon, 2 the price text, 3 the hoop image and 4 the
    /// "new" label.
    /// </summary>
    void Awake()
    {
       
        // Setup references:
        shop_go = GameObject.Find("ShopOverlay");
        shop_sc = shop_go.GetComponent<shop>();

        shopSub_go = GameObject.Find("ShopSubOverlay");
        shopSub_sc = shopSub_go.GetComponent<shopSub>();

        hoopBu = gameObject.transform.GetChild(0).gameObject;
        hoopBgBu = hoopBu.GetComponent<Button>();
        hoopBgBu_img = hoopBu.GetComponent<Image>();

        hoopImg = gameObject.transform.GetChild(3).gameObject.GetComponent<Image>();
        hoopImgBu = gameObject.transform.GetChild(3).gameObject.GetComponent<Button>();

        starsText = gameObject.transform.GetChild(2).gameObject.GetComponent<Text>();
        starsIcon = gameObject.transform.GetChild(1).gameObject.GetComponent<Text>();

        newText_go = gameObject.transform.GetChild(4).gameObject;
        newText = newText_go.GetComponent<Text>();
        newText_cf = newText.GetComponent<ColorFlashing>();
        hoopImg_cf = hoopImg.GetComponent<ColorFlashing>();
    }

    // Use this for initialization
    void Start()
    {
        hoopBgBu.onClick.AddListener(hoopTap); 
        create();
    }

    void create()
    {
       
    }

    public void hoopTap()
    {
		// hoopId must already have been set by Setup and must be inside the stored array. Both
		// branches pass the same data to the shop; only an unlocked hoop also lights its own
		// background.
		if(!PlayerPrefsX.GetBoolArray("hoopsUnlocked")[hoopId]){
			AudioManager.instance.Play ("locked");
			shop_sc.hoopTap (PlayerPrefsX.GetBoolArray ("hoopsUnlocked") [hoopId], hoopId, hoopImg.sprite);
		}
		else{
            AudioManager.instance.Play ("click");
			shop_sc.hoopTap (PlayerPrefsX.GetBoolArray ("hoopsUnlocked") [hoopId], hoopId, hoopImg.sprite);
			highlight ();
		}
        
    }

    public void BuyHoop()
    {
        // A zero duration applies the alpha at once, so the bought hoop is lit and its price
        // vanishes in the same frame.
        highlight();
        starsText.CrossFadeAlpha(0,0,false);
        starsIcon.CrossFadeAlpha(0, 0, false);
        
    }

    public void unhighlight()
    {
        // CrossFadeAlpha changes the canvas renderer's alpha and leaves the Image colour as it is.
        hoopBgBu_img.CrossFadeAlpha(0, 0, false);
    }

    public void highlight()
    {
        hoopBgBu_img.CrossFadeAlpha(1, 0, false);
    }

    public void activateButtons()
    {
        // Turning off both the raycast target and interactable stops taps reaching this button.
        hoopBgBu_img.raycastTarget = true;
        hoopBgBu.interactable = true;
    }

    public void deActivateButtons()
    {
        hoopBgBu_img.raycastTarget = false;
        hoopBgBu.interactable = false;
        
    }

    public void kill()
    {
       
        this.gameObject.SetActive(false);
    }

    public void unkill()
    {
        this.gameObject.SetActive(true);
    }

	public void Setup(int id, bool unlocked, Sprite hoopSp, bool isNew)
    {
       

        hoopId = id;
        // Only id 7 starts the flashing animation on the hoop image.
        if (id == 7) {
            hoopImg_cf.startAnimation();
        }
        // The cell is first reset to a blank baseline, and only the state that applies is then
        // faded back in.
        deActivateButtons();
        hoopBgBu_img.CrossFadeAlpha (0, 0, false);
        starsText.CrossFadeAlpha(0, 0, false);
        starsIcon.CrossFadeAlpha(0, 0, false);

        if (isNew)
        {
			hasNewText = true;
            newText_go.SetActive(true);
            newText.CrossFadeAlpha(1, 0, false);
            newText_cf.startAnimation();
        }

        starsText.text = Manager.instance.hoopPrices[hoopId].ToString();
        // The equipped hoop shows only the highlight. Any other locked hoop shows its price, and
        // an unlocked one that is not equipped shows neither.
        if (Manager.instance.currentHoop == hoopId)
        {
            hoopBgBu_img.CrossFadeAlpha(1, 0, false);
        }
        else
        {
            if (!unlocked)
            {
                starsText.CrossFadeAlpha(1, 0, false);
                starsIcon.CrossFadeAlpha(1, 0, false);
            }
        }

        hoopImg.sprite = hoopSp;
        // Setup ends hidden and inactive; Show is what reveals the cell and cancels the pending
        // kill from Hide(0).
        Hide(0);
        kill();
    }

    public void Hide(float fadeTime)
    {
        hoopBgBu_img.CrossFadeAlpha(0, fadeTime, false);
        hoopImg.CrossFadeAlpha(0, fadeTime, false);
        starsText.CrossFadeAlpha(0, fadeTime, false);
        starsIcon.CrossFadeAlpha(0, fadeTime, false);
		if(hasNewText){
			newText.CrossFadeAlpha(0, fadeTime, false);
		}
			
        // With fadeTime 0.3 the object deactivates after 0.5 s, so the fade can finish before the
        // object is switched off.
        Invoke("kill", fadeTime +0.2f);

    }

    public void Show(float fadeTime)
    {
        // Without this cancel, a Hide still in progress would deactivate the cell right after it
        // is shown.
        CancelInvoke("kill");
        unkill();
        // Each element is snapped to zero first, so the fade always starts from transparent,
        // whatever the previous alpha was.
        hoopBgBu_img.CrossFadeAlpha(0, 0, false);
        hoopImg.CrossFadeAlpha(0, 0, false);
        starsText.CrossFadeAlpha(0, 0, false);
        starsIcon.CrossFadeAlpha(0, 0, false);
		if(hasNewText){
			newText.CrossFadeAlpha(0, 0, false);
		}
        

        hoopImg.CrossFadeAlpha(1, fadeTime, false);
		if(hasNewText){
			newText.CrossFadeAlpha(1, fadeTime, false);
		}
        
        if(Manager.instance.currentHoop == hoopId)
        {
            hoopBgBu_img.CrossFadeAlpha(1, fadeTime, false);
        }
        
        // The lock state is read again from the stored prefs instead of Setup's argument, so a
        // purchase made after Setup hides the price.
        if (!PlayerPrefsX.GetBoolArray("hoopsUnlocked")[hoopId])
        {
            starsText.CrossFadeAlpha(1, fadeTime, false);
            starsIcon.CrossFadeAlpha(1, fadeTime, false);
        }

    }

}
