/*
 * Builds the reward-letter popup from the "UI/RewardLetter" prefab under the UI canvas and
 * attaches a RewardLetterUI to it. It also wires a claim button to a rewarded ad at the "Letter"
 * site and a close button that dismisses the popup. Ad results come back through the event
 * manager: OnRegister subscribes to the ad-finished and ad-closed events, and each callback acts
 * only when its JSON payload names the "Letter" site. Closing the popup and finishing the ad both
 * store the current action level plus 5 under the LetterReward key. Init must run before those
 * events arrive, since the callbacks use the fields it fills, and Exit destroys the instantiated
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class RewardLetterVIew: ViewBase 
{
    private GameObject m_RewardLetter;
    /// <summary>
    /// Component added in Init. The ad-end callback tells it the ad finished, and the ad-close
    /// callback tells it to start moving.
    /// </summary>
    private RewardLetterUI _RewardLetter;
    private GameObject Img_Letter;
    private GameObject Img_Letter1;
    private GameObject letter;

    private Button btn_Claim;
    private Text text_Claim;
    private Button btn_Close;
    private Text text_Close;
    public override void Init()
    {
        m_RewardLetter = Gutil.InstanceGameObject("UI/RewardLetter", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        _RewardLetter = m_RewardLetter.AddComponent<RewardLetterUI>();

        btn_Claim = Gutil.FindChirdInParent("btn_claim", m_RewardLetter.transform).GetComponent<Button>();
        text_Claim = Gutil.FindChirdInParent("Text", btn_Claim.transform).GetComponent<Text>();
        btn_Claim.onClick.AddListener(OnClickAD);
        btn_Close = Gutil.FindChirdInParent("btn_no", m_RewardLetter.transform).GetComponent<Button>();
        text_Close = Gutil.FindChirdInParent("Text", btn_Close.transform).GetComponent<Text>();
        btn_Close.onClick.AddListener(OnClickClose);

        Img_Letter = Gutil.FindChirdInParent("Image_letter",m_RewardLetter.transform);
        Img_Letter1 = Gutil.FindChirdInParent("Image_letter1",m_RewardLetter.transform);
        letter = Gutil.FindChirdInParent("letter",m_RewardLetter.transform);
        // Both letter images and both buttons start hidden. Apart from hiding Img_Letter1 again at
        // ad end, this class never changes their active state itself.
        Img_Letter.SetActive(false);
        Img_Letter1.SetActive(false);
        btn_Close.gameObject.SetActive(false);
        btn_Claim.gameObject.SetActive(false);

        // Runs last because it adjusts the button and text references looked up just above.
        changeUI();
    }

    private void OnClickAD()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // The ad is shown only when the SDK reports one available for "Letter". Otherwise the
        // click only plays the sound. The claim button stays disabled while the ad runs and is
        // re-enabled in AdCloseCallBack.
        if(Singleton.Instance.m_GSdk.AdAvailable("Letter",0))
        {
            btn_Claim.interactable = false;
            Singleton.Instance.m_GSdk.DisplayAd("Letter",0);
        }
        
    }

    private void OnClickClose()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // The cast expects the GamePlay view to be a GamePlayView. Any other type throws
        // InvalidCastException here.
        GamePlayView _GamePlayView = (GamePlayView)Singleton.Instance.m_UIMgr.GetView(ViewName.GamePlay);
        _GamePlayView.setLetterBtn(false);
        // Stores the current action level plus 5. For example, at level 12 this writes 17. The
        // ad-end callback writes the same value.
        PlayerPrefs.SetInt(PrefsKey.LetterReward.ToString(),Singleton.Instance.m_GameDataMgr.m_CurActionLevel + 5);
        Singleton.Instance.m_UIMgr.CloseView(ViewName.RewardLetter);
    }
    public override void OnRegister()
    {
        // The same method groups are passed to RemoveEvent in OnUnRegister. Delegates built from
        // the same method on the same instance compare equal, so the removal matches.
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdMoiveEnd,AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdClose,AdCloseCallBack);
    }
    public override void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdMoiveEnd,AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdClose,AdCloseCallBack);
    }

    private void AdMoiveEndCallBack(int id, object param)
    {
        // The payload must be a string, because any other object throws InvalidCastException at
        // this cast. The null check below skips payloads that parse to nothing.
        string str = (string)param;
        Debug.Log("ad");
        AdsitData a = JsonUtility.FromJson<AdsitData>(str);
        if (a != null)
        {
            Debug.Log("ad ok ");
            // These events are shared by every ad site, so this check keeps the view from reacting
            // to other placements, such as "GoldenMode", which RewardLevelView handles.
            if (a.adSite == "Letter")
            {
                Debug.Log("end ad");
                Img_Letter1.SetActive(false);
                _RewardLetter.SetAdEnd(true);
                PlayerPrefs.SetInt(PrefsKey.LetterReward.ToString(), Singleton.Instance.m_GameDataMgr.m_CurActionLevel + 5);
            }
        }
    }
    public void AdCloseCallBack(int id, object param)
    {
        string str = (string)param;
        AdsitData a = JsonUtility.FromJson<AdsitData>(str);
        if (a != null)
        {
            if(a.adSite == "Letter"){
            Debug.Log("close ad");
            // Re-enables the claim button that OnClickAD disabled, so it can be pressed again
            // after the ad window closes.
            btn_Claim.interactable = true;
            _RewardLetter.StartMove();
            }
        }
    }
    public override void Exit()
    {
        Object.Destroy(m_RewardLetter);
    }

    /// <summary>
    /// Adjusts layout per language: Cn moves the two button labels, and the other listed languages
    /// widen the buttons' HorizontalLayoutGroup padding, always setting equal left and right
    /// values. En and any unlisted language keep the prefab layout.
    /// </summary>
    private void changeUI(){
        Language a = Singleton.Instance.m_GameLanguage.m_Language;
        switch(a){
            case Language.En:
            break;
            case Language.Cn:
                text_Claim.GetComponent<RectTransform>().anchoredPosition = new Vector2(349,-80);
                text_Close.GetComponent<RectTransform>().anchoredPosition = new Vector2(321,-65);
            break;
            case Language.FR:
                btn_Close.GetComponent<HorizontalLayoutGroup>().padding.left = 170;
                btn_Close.GetComponent<HorizontalLayoutGroup>().padding.right = 170;
            break;
            case Language.DE:
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.left = 120;
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.right = 120;
                btn_Close.GetComponent<HorizontalLayoutGroup>().padding.left = 140;
                btn_Close.GetComponent<HorizontalLayoutGroup>().padding.right = 140;
            break;
            case Language.IT:
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.left = 160;
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.right = 160;
                btn_Close.GetComponent<HorizontalLayoutGroup>().padding.left = 170;
                btn_Close.GetComponent<HorizontalLayoutGroup>().padding.right = 170;
            break;
            case Language.PT:
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.left = 150;
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.right = 150;
                btn_Close.GetComponent<HorizontalLayoutGroup>().padding.left = 120;
                btn_Close.GetComponent<HorizontalLayoutGroup>().padding.right = 120;
            break;
            case Language.XB:
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.left = 160;
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.right = 160;
                btn_Close.GetComponent<HorizontalLayoutGroup>().padding.left = 140;
                btn_Close.GetComponent<HorizontalLayoutGroup>().padding.right = 140;
            break;
            case Language.TW:
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.left = 170;
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.right = 170;
            break;
            case Language.JP:
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.left = 210;
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.right = 210;
            break;
            case Language.HY:
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.left = 180;
                btn_Claim.GetComponent<HorizontalLayoutGroup>().padding.right = 180;
            break;
        }
    }
}
