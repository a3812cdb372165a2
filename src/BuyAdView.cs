/*
 * Presents the purchase dialog for removing ads. Init builds the prefab on the canvas, wires
 * Cancel and Buy, and adjusts the text layout per language. Buy asks the IAPManager on the
 * singleton to purchase the product, and the result arrives as a NoAds event. That event marks the
 * player as ad-free, hides the "Banner" ad site and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyAdView : ViewBase
{
    private GameObject m_BuyAdUI;
    private Button btn_Cancel;
    private Button btn_Buy;
    private GameObject bg;
    private Text disText;
    private Text cancleText;
    private Text buyText;

    // Start is called before the first frame update
    private void Start()
    {
    }

    public override void Init()
    {
        m_BuyAdUI = Gutil.InstanceGameObject("UI/BuyAdUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        btn_Cancel = Gutil.FindChirdInParent("btn_Cancel", m_BuyAdUI.transform).GetComponent<Button>();
        btn_Cancel.onClick.AddListener(OnClickCancel);
        btn_Buy = Gutil.FindChirdInParent("btn_buy", m_BuyAdUI.transform).GetComponent<Button>();
        btn_Buy.onClick.AddListener(OnClickBuy);
        bg = Gutil.FindChirdInParent("Bg", m_BuyAdUI.transform);
        // The description label is searched under Bg, and each button's label is its child named
        // Text.
        disText = Gutil.FindChirdInParent("lbl_Des", bg.transform).GetComponent<Text>();
        cancleText = Gutil.FindChirdInParent("Text", btn_Cancel.transform).GetComponent<Text>();
        buyText = Gutil.FindChirdInParent("Text", btn_Buy.transform).GetComponent<Text>();
        changeUI();
    }

    private void OnClickCancel()
    {
        Singleton.Instance.m_UIMgr.CloseView(ViewName.buyAd);
    }

    private void OnClickBuy()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        // The product id must match one known to IAPManager. The view stays open until the NoAds
        // event arrives.
        Singleton.Instance.GetComponent<IAPManager>().BuyProductID("mm_noads");
    }

    public override void Exit()
    {
        Object.Destroy(m_BuyAdUI);
    }

    public override void OnRegister()
    {
        Singleton.Instance.m_EventMgr.AddEvent(EventName.NoAds, NoAdsCallBack);
    }

    public override void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.NoAds, NoAdsCallBack);
    }

    private void NoAdsCallBack(int id, object param)
    {
        // id and param are ignored, so any NoAds event counts as a completed purchase.
        Singleton.Instance.m_GameDataMgr.m_IsNoAds = true;
        Singleton.Instance.m_GSdk.setAdsiteVisible("Banner", false);
        // Reuses the cancel handler to close the view, so no click sound plays here.
        OnClickCancel();
    }

    private void changeUI()
    {
        Language l = Singleton.Instance.m_GameLanguage.m_Language;

        switch (l)
        {
            case Language.Cn:
                {
                    // Chinese zeroes both button label offsets so each text fills its button, and
                    // it moves the description.
                    disText.rectTransform.anchoredPosition = new Vector2(-3.7f, 140);
                    cancleText.rectTransform.offsetMin = new Vector2(0f, 0);
                    cancleText.rectTransform.offsetMax = new Vector2(0f, 0);

                    buyText.rectTransform.offsetMin = new Vector2(0f, 0);
                    buyText.rectTransform.offsetMax = new Vector2(0f, 0);
                }
                break;
            case Language.FR:
                {
                    // FR, DE, IT and PT share a 900 by 1200 background and size 50 button labels.
                    // Only the description's height differs: 192, 223, 189 and 168.
                    bg.GetComponent<RectTransform>().sizeDelta = new Vector2 (900f,1200f);
                    disText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-3.7f, 192);
                    cancleText.fontSize = 50;
                    buyText.fontSize = 50;
                }
                break;
            case Language.DE:
                {
                    bg.GetComponent<RectTransform>().sizeDelta = new Vector2(900f, 1200f);
                    disText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-3.7f, 223);
                    cancleText.fontSize = 50;
                    buyText.fontSize = 50;
                }
                break;
            case Language.IT:
                {
                    bg.GetComponent<RectTransform>().sizeDelta = new Vector2(900f, 1200f);
                    disText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-3.7f, 189);
                    cancleText.fontSize = 50;
                    buyText.fontSize = 50;
                }
                break;
            case Language.PT:
                {
                    bg.GetComponent<RectTransform>().sizeDelta = new Vector2(900f, 1200f);
                    disText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-3.7f, 168);
                    cancleText.fontSize = 50;
                    buyText.fontSize = 50;
                }
                break;
            // TW and JP keep the prefab layout, as do languages without a case.
            case Language.TW:
                break;
            case Language.XB:
                {
                    // XB moves the description without resizing the background; ML and NL below
                    // change only the button font size.
                    disText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-3.7f, 167);
                    cancleText.fontSize = 50;
                    buyText.fontSize = 50;
                }
                break;
            case Language.ML:
                {
                    cancleText.fontSize = 50;
                    buyText.fontSize = 50;
                }
                break;
            case Language.JP:
                {

                }
                break;
            case Language.HY:
                {
                    // HY enlarges the background and moves the description but keeps the prefab
                    // font size.
                    bg.GetComponent<RectTransform>().sizeDelta = new Vector2(900f, 1200f);
                    disText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-3.7f, 155);
                }
                break;
            case Language.NL:
                {
                    cancleText.fontSize = 50;
                    buyText.fontSize = 50;
                }
                break;
            default:
                break;
        }
    }
}
