/*
 * Runs the hoop unlock popup. UpdateSubOverlay loads it with a hoop's id and sprite, and Open
 * slides it on screen and tells the shop. BuyTap either spends stars through the shop and closes
 * the popup, or briefly flashes a "not enough" message. Open and Close move the panel relative to
 * where it is, by the same distance in opposite directions, so each Open has to be matched by one
 * Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSub_hoop : MonoBehaviour
{

    public GameObject shop_go;
    private shop shop_sc;

	public GameObject aManager;
	private AudioManager audioManager;

    public GameObject xBu;
    public GameObject header;
    private Text headerTxt;

    public GameObject notEnough;
    private Text notEnoughTxt;

    public GameObject graph;

    public GameObject bar;
    private RectTransform barRect;

    public GameObject barText;
    private Text barText_txt;

    public GameObject hoopImg;
    private Image hImg;
    private ColorFlashing hoopImg_cf;

    public GameObject desc;
    private Text descTxt;

    private Button xButton;
    public GameObject equip;

    public GameObject panel;
    public GameObject panel_under;
    public GameObject panel_lrg;
    public GameObject panel_under_lrg;

    int ballId;
    int hoopId;
    int sheetid;

    bool noEnoughBool;

    void Awake()
    {
        // The inspector fields must be assigned before Awake, because their components are read
        // here.
        shop_sc = shop_go.GetComponent<shop>();
        hImg = hoopImg.GetComponent<Image>();
        headerTxt = header.GetComponent<Text>();
        descTxt = desc.GetComponent<Text>();
        notEnoughTxt = notEnough.GetComponent<Text>();
        hoopImg_cf = hoopImg.GetComponent<ColorFlashing>();
    }

    // Use this for initialization
    void Start()
    {

        xButton = xBu.GetComponent<Button>();
        // The "not enough" text starts transparent and appears only when BuyTap fails.
        notEnoughTxt.CrossFadeAlpha(0, 0, false);

        
    }

    public void Open()
    {
        UiEventDispatcher.NotifyPopupOpen(new PopupInfo
        {
            UIAction = "Impression",
            UILocation = "UnlockHoopPopup",
            UIName = Manager.instance.HOOP_NAME[hoopId] + " UnlockHoopPopup",
            UIType = "Popup"
        });
        shop_sc.OpenSub_hoop();
        // MoveBy is relative. The 1504 offset is multiplied by the canvas scale factor so that the
        // slide covers the same share of the screen at any canvas scaling.
        iTween.MoveBy(this.gameObject, iTween.Hash("x", 1504f * GetComponentInParent<Canvas>().scaleFactor, "time", 0.30f, "easetype", iTween.EaseType.linear));
    }

    public void Close()
    {
        shop_sc.CloseSub_hoop();
        iTween.MoveBy(this.gameObject, iTween.Hash("x", -1504f * GetComponentInParent<Canvas>().scaleFactor, "time", 0.30f, "easetype", iTween.EaseType.linear));
    }

    void activateShopSubButtons()
    {
        xButton.interactable = true;

    }

    void deActivateShopSubButtons()
    {
        xButton.interactable = false;

    }

    public void xTap()
    {
        UiEventDispatcher.NotifyButtonClick(new ClickInfo
        {
            UIAction = "Click",
            UILocation = Manager.instance.HOOP_NAME[hoopId] + " UnlockHoopPopup",
            UIName = "closeButton",
            UIType = "Button"
        });
		AudioManager.instance.Play ("click");
        Close();

    }

    public void BuyTap()
    {
        // The star balance comes straight from PlayerPrefs and is compared with the price of the
        // hoop that UpdateSubOverlay last stored.
        if (PlayerPrefs.GetInt("stars") >= Manager.instance.hoopPrices[hoopId])
        {
            UiEventDispatcher.NotifyButtonClick(new ClickInfo
            {
                UIAction = "Unlock",
                UILocation = "HoopMenu",
                UIName = Manager.instance.HOOP_NAME[hoopId],
                UIType = "Button"
            });
            // Deducting the stars and recording the unlock are left to the shop, which receives
            // only the hoop id.
            shop_sc.BuyHoop(hoopId);
            Close();
            AudioManager.instance.Play("nextBall");
        }
        else
        {
            // noEnoughBool ignores repeated taps while a warning is already showing. The text
            // fades to 0.4 over 0.2 s, starts fading out at 1 s, and taps are accepted again at
            // 1.2 s, after that fade-out ends.
            if (!noEnoughBool)
            {
				AudioManager.instance.Play("locked");
                this.noEnoughBool = true;
                notEnoughTxt.CrossFadeAlpha(0.4f, 0.2f, false);
                Invoke("fadeNE", 1);
                Invoke("onComplete", 1.2f);
            }
        }


    }

    void fadeNE()
    {
        notEnoughTxt.CrossFadeAlpha(0, 0.2f, false);
    }

    void onComplete()
    {
        this.noEnoughBool = false;
    }


    public void UpdateSubOverlay(int id, Sprite hoopSprite)
    {
        hoopId = id;
        hImg.sprite = hoopSprite;


        descTxt.text = Manager.instance.hoopPrices[hoopId].ToString();




        // Stopping first keeps the flashing from a previously shown hoop from carrying over. Only
        // id 7 restarts it.
        hoopImg_cf.stopAnimation();
        if (hoopId == 7)
        {
            hoopImg_cf.startAnimation();
        }

    }




}
