/*
 * Offers a bonus "GoldenMode" level in exchange for a rewarded ad. Init instantiates
 * "UI/RewardLevelUI" and adds RewardLevelUI, which controls the buttons' visibility, while this
 * view wires their clicks and localizes the text. Watching displays the ad, and the ad-finished
 * event for "GoldenMode" runs IntoBonusAction. That plays a Reward pass transition, then closes
 * this view, shows GamePlay, rebuilds the scene and increments the bonus counter. Closing calls
 * NextLevel and returns to GamePlay through a Normal pass transition. Both paths call
 * SetBonusLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using BW.Ads;
using GameAnalyticsSDK.Setup;

public class RewardLevelView: ViewBase 
{   
    private GameObject m_RewardLevelUI;

    private Button btn_Start;
    private Button btn_Close;
    
    private Text Text_earn1;
    private Text Text_earn2;
    private Text Text_earn3;
    private Text Text_watch;

    private Image spr_Ad;

    bool isPlayComplate;
    public override void Init()
    {
        m_RewardLevelUI = Gutil.InstanceGameObject("UI/RewardLevelUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        // RewardLevelUI's Start runs later and hides these same buttons. The listeners attached
        // below stay on those Button components.
        m_RewardLevelUI.AddComponent<RewardLevelUI>();

        btn_Start = Gutil.FindChirdInParent("btn_watchVideo", m_RewardLevelUI.transform).GetComponent<Button>();
        btn_Start.onClick.AddListener(OnClickBtnWatchVideo);
        btn_Close = Gutil.FindChirdInParent("btn_close", m_RewardLevelUI.transform).GetComponent<Button>();
        btn_Close.onClick.AddListener(OnClickBtnClose);

        Text_watch = Gutil.FindChirdInParent("Text_watch",m_RewardLevelUI.transform).GetComponent<Text>();
        Text_earn3 = Gutil.FindChirdInParent("Text_earn3",m_RewardLevelUI.transform).GetComponent<Text>();
        Text_earn1 = Gutil.FindChirdInParent("Text_earn1",m_RewardLevelUI.transform).GetComponent<Text>();
        Text_earn2 = Gutil.FindChirdInParent("Text_earn2",m_RewardLevelUI.transform).GetComponent<Text>();

        spr_Ad = Gutil.FindChirdInParent("spr_Ad",m_RewardLevelUI.transform).GetComponent<Image>();
        ChangeUI();
    }

    public override void OnRegister()
    {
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
        string str = (string)param;
        AdsitData a = JsonUtility.FromJson<AdsitData>(str);
        if (a != null)
        {
            if(a.adSite == "GoldenMode"){
            IntoBonusAction();
            }
        }
    }
    public void AdCloseCallBack(int id, object param)
    {
        string str = (string)param;
        AdsitData a = JsonUtility.FromJson<AdsitData>(str);
        if (a != null)
        {
            if(a.adSite == "GoldenMode"){
            Debug.Log("close ad");
            }
        }
    }

    private void OnClickBtnWatchVideo()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        if (Singleton.Instance.m_GSdk.AdAvailable("GoldenMode", 0))
        {
            // SetBonusLevel is called as soon as the ad is requested, before the ad-finished
            // event. The claim button is then disabled, and nothing in this class re-enables it.
            Singleton.Instance.m_GSdk.DisplayAd("GoldenMode",0);
            isPlayComplate = false;
            Singleton.Instance.m_GameDataMgr.SetBonusLevel();
            btn_Start.interactable = false;
        }
    }

    private void OnClickBtnClose()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        Singleton.Instance.m_GameDataMgr.SetBonusLevel();
        Singleton.Instance.m_GameMgr.NextLevel();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.RewardLevel);
        Singleton.Instance.m_UIMgr.Show(ViewName.GamePlay, new GamePlayView());
        // The callback given to ShowPass resets the scene, sets the state to Ready and then
        // rebuilds the scene, in that order.
        Singleton.Instance.m_GameMgr.ShowPass(PassType.Normal,()=>{
            Singleton.Instance.m_SceneBuild.Reset();
            Singleton.Instance.m_GameMgr.m_GameState = GameState.Ready;
            Singleton.Instance.m_SceneBuild.Init();
        });
    }
    private void IntoBonusAction()
    {
        // All the work waits for the pass transition's callback, including closing this view.
        Singleton.Instance.m_GameMgr.ShowPass(PassType.Reward,()=>{
            
        Singleton.Instance.m_GameMgr.BonusLevel();

        Singleton.Instance.m_UIMgr.CloseView(ViewName.RewardLevel);
        Singleton.Instance.m_UIMgr.Show(ViewName.GamePlay, new GamePlayView());
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Ready;
        Singleton.Instance.m_SceneBuild.Init();
        // The bonus counter is incremented last, after the scene has been rebuilt.
        Singleton.Instance.m_GameDataMgr.m_BounsActionLevel ++;
        });
    }
    public override void Exit()
    {
        Object.Destroy(m_RewardLevelUI);
    }

    /// <summary>
    /// Only Cn changes anything. It moves the watch text and ad icon, hides the second and third
    /// earn lines, and gives the first line fixed text in the font loaded from Resources "Font/Cn".
    /// If that load fails, the "as Font" cast leaves null.
    /// </summary>
    private void ChangeUI(){
        Language a = Singleton.Instance.m_GameLanguage.m_Language;
        switch (a){
            case Language.En:
            break;
            case Language.Cn:
                Text_watch.GetComponent<RectTransform>().anchoredPosition = new Vector2(39,3);
                spr_Ad.GetComponent<RectTransform>().anchoredPosition = new Vector2(-45,-3);
                Text_earn2.gameObject.SetActive(false);
                Text_earn3.gameObject.SetActive(false);
                Text_earn1.text = "四倍金币";
                Text_earn1.font = Resources.Load("Font/Cn",typeof(Font)) as Font;
                Text_earn1.GetComponent<RectTransform>().anchoredPosition = new Vector2(16,-101);
            break;
        }
    }
}
