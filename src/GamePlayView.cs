using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game screen for the tile-matching level and the farm mode, with the fuel bar, level skip
/// ad, reward letter, mode switch and gold-doubling video button.
/// </summary>
public class GamePlayView : ViewBase
{
    private GamePlayUI m_GamePlayUI;
    private Text lbl_ActionLevel;
    private Button btn_SkipLevel;
    private Text text_SkipLevel;

    private Button btn_main;

    //进度条
    private Slider slider;
    private Td_Action.Param tdAction;
    private Image Img_Fill;
    bool sliderbool;

    private Button Btn_Letter;
    private Text lbl_Oil;

    public Button btn_ChangeView;
    private Text text_ViewName;

    private GameObject m_BuildNotice;
    private GameObject buildUp;
    private GameObject coinUp;

    private bool isShowCoinUp;
    private Button btn_VideoCut;
    public GameObject spr_Coin;
    
    private Text Text_clickearn;
    private Text Text_clickearn2;
    private Text Text_earn1;
    private Text Text_earn2;
    private Text Text_earn3;

    private Text text_videoTime;

    /// <summary>
    /// Timestamp of the pending skip-level ad request; AdRequestCallBack shows the ad only when a
    /// loaded ad carries this same request time. It stays -1 here, since OnClickSkipLevel calls
    /// DisplayAd without a time.
    /// </summary>
    private long skipLevelTimer = -1;

    private bool isPlayComplate;



    /// <summary>
    /// Builds the UI under the main canvas and caches every child by name. Each lookup assumes the
    /// prefab has that child, otherwise GetComponent fails here.
    /// </summary>
    public override void Init()
    {
        sliderbool = true;
        isShowCoinUp = false;
        m_GamePlayUI = Gutil.InstanceGameObject("UI/GamePlayUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject).AddComponent<GamePlayUI>();
        lbl_ActionLevel = Gutil.FindChirdInParent("lbl_ActionLevel", m_GamePlayUI.transform).GetComponent<Text>();
        // The label shows m_CurActionLevel, while the fuel table row is read with m_ActionLevel;
        // these are two different fields.
        lbl_ActionLevel.text = Singleton.Instance.m_GameLanguage.GetInfo(10002, lbl_ActionLevel, Language.None) + " " + Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString();

        btn_SkipLevel = Gutil.FindChirdInParent("btn_SkipLevel", m_GamePlayUI.transform).GetComponent<Button>();
        text_SkipLevel = Gutil.FindChirdInParent("Text", btn_SkipLevel.transform).GetComponent<Text>();
        btn_SkipLevel.onClick.AddListener(OnClickSkipLevel);

        btn_main = Gutil.FindChirdInParent("btn_main", m_GamePlayUI.transform).GetComponent<Button>();
        btn_main.onClick.AddListener(OnClickBackMain);

        // Asks whether a skip-level ad is ready. The result is ignored; an ad that loads later is
        // reported through AdRequestCallBack.
        Singleton.Instance.m_GSdk.AdAvailable("SkipLevel");


        //更换进度条初始化
        tdAction = TableMgr.Instance.GetAction(Singleton.Instance.m_GameDataMgr.m_ActionLevel);

        slider = Gutil.FindChirdInParent("Slider", m_GamePlayUI.transform).GetComponent<Slider>();
        Img_Fill = Gutil.FindChirdInParent("Fill", m_GamePlayUI.transform).GetComponent<Image>();
        lbl_Oil = Gutil.FindChirdInParent("lbl_Oil", m_GamePlayUI.transform).GetComponent<Text>();

        Btn_Letter = Gutil.FindChirdInParent("btn_letter", m_GamePlayUI.transform).GetComponent<Button>();
        Btn_Letter.onClick.AddListener(OnClickLetter);
        // Hidden until showLetter decides the letter may be offered.
        Btn_Letter.gameObject.SetActive(false);
        btn_ChangeView = Gutil.FindChirdInParent("btn_ChangeView", m_GamePlayUI.transform).GetComponent<Button>();
        btn_ChangeView.onClick.AddListener(OnClickChangeView);
        text_ViewName = Gutil.FindChirdInParent("Text_ViewName", m_GamePlayUI.transform).GetComponent<Text>();
        m_BuildNotice = Gutil.FindChirdInParent("BuildNotice", m_GamePlayUI.transform);
        buildUp = Gutil.FindChirdInParent("Image_BuildUp", m_GamePlayUI.transform);
        buildUp.gameObject.SetActive(false);
        coinUp = Gutil.FindChirdInParent("Image_CoinUp", m_GamePlayUI.transform);
        coinUp.gameObject.SetActive(false);
        spr_Coin = Gutil.FindChirdInParent("Img_glass", m_GamePlayUI.transform);

        btn_VideoCut = Gutil.FindChirdInParent("btn_VideoCut", m_GamePlayUI.transform).GetComponent<Button>();
        btn_VideoCut.onClick.AddListener(OnClickShowVideoView);

        Text_clickearn = Gutil.FindChirdInParent("Text_clickearn", m_GamePlayUI.transform).GetComponent<Text>();
        Text_clickearn2 = Gutil.FindChirdInParent("Text_clickearn2", m_GamePlayUI.transform).GetComponent<Text>();
        Text_earn1 = Gutil.FindChirdInParent("Text_earn1", m_GamePlayUI.transform).GetComponent<Text>();
        Text_earn2 = Gutil.FindChirdInParent("Text_earn2", m_GamePlayUI.transform).GetComponent<Text>();
        Text_earn3 = Gutil.FindChirdInParent("Text_earn3", m_GamePlayUI.transform).GetComponent<Text>();

        text_videoTime = Gutil.FindChirdInParent("text_videoTime", m_GamePlayUI.transform).GetComponent<Text>();

        showLetter();

        // The view always opens in collect mode. The UI flag and the game manager flag must agree,
        // since OnClickChangeView toggles on m_IsFarmModel.
        m_GamePlayUI.SetIsFarm(false);
        Singleton.Instance.m_GameMgr.m_IsFarmModel = false;
        Singleton.Instance.m_GameMgr.m_BuildMgr.RefreshBuildCanLevelUp();

        // Run last, because it rewrites texts and positions that the lookups above must already
        // have found.
        ChangeUI();

    }

    public override void OnRegister()
    {
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdRequestCallBack, AdRequestCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdClose, AdCloseCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.BuildUp, ShowBuildUpAni);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.CoinUp, ShowCoinUpAni);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.UpdateOil, UpdateOilCallBack);

    }

    public override void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdRequestCallBack, AdRequestCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdClose, AdCloseCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.BuildUp, ShowBuildUpAni);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.CoinUp, ShowCoinUpAni);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.UpdateOil, UpdateOilCallBack);

    }

    /// <summary>
    /// Event handler; param must be a boxed bool, or the cast throws. While the coin-up animation
    /// is showing, build-up stays hidden.
    /// </summary>
    public void ShowBuildUpAni(int id, object param)
    {
        bool show = (bool)param;
        if (isShowCoinUp || buildUp.activeInHierarchy == show)
        {
            return;
        }
        buildUp.SetActive(show);
    }
    /// <summary>
    /// Showing coin-up also hides build-up, and isShowCoinUp then blocks build-up until coin-up is
    /// turned off.
    /// </summary>
    public void ShowCoinUpAni(int id, object param)
    {
        bool show = (bool)param;
        if (coinUp.activeSelf == show)
        {
            return;
        }
        if (show)
        {
            coinUp.SetActive(true);
            buildUp.SetActive(false);
        }
        else
        {
            coinUp.SetActive(false);
        }
        isShowCoinUp = show;
    }

    /// <summary>
    /// Fill ratio is remaining fuel over capacity, e.g. oil 100 and cost 30 gives 0.7. Relax and
    /// bonus rows carry no capacity (0), so the gauge is left as it is on those levels.
    /// </summary>
    private void UpdateOilCallBack(int id, object param)
    {
        if (tdAction.oil <= 0) return;
        slider.value = ((tdAction.oil - Singleton.Instance.m_SceneBuild.m_Player.m_CostOil) / tdAction.oil);
        lbl_Oil.text = Singleton.Instance.m_SceneBuild.m_Player.m_CostOil + "/" + tdAction.oil;

        // Above 20% the fill blends from red at 0 to yellow at 1. At or below 20%, ChangeColor is
        // started only once until InitNext resets sliderbool.
        if (slider.value > 0.2)
        {
            Img_Fill.color = Color.Lerp(Gutil.StringToColor("ff1b1b"), Gutil.StringToColor("fddf4f"), slider.value);
        }
        else
        {
            if (sliderbool)
            {
                sliderbool = false;
                m_GamePlayUI.GetComponent<GamePlayUI>().ChangeColor();
            }
        }

    }
    /// <summary>
    /// param is the ad site as JSON. A finished skip-level video counts as a win and moves on to
    /// the next level.
    /// </summary>
    private void AdMoiveEndCallBack(int id, object param)
    {
        string adSite = (String)param;
        AdsitData adSite2 = JsonUtility.FromJson<AdsitData>(adSite);
        if (adSite2 != null)
        {
            if (adSite2.adSite == "SkipLevel")
            {
                btn_SkipLevel.interactable = true;
                InitNext();
            }
            else if (adSite2.adSite == "Buff")
            {
            }
        }
    }

    /// <summary>
    /// Advances the level and rebuilds the scene. The state goes to Begin before Reset/Init and to
    /// Ready after, so the scene is rebuilt outside play. The fuel row is then reloaded for the new
    /// level.
    /// </summary>
    private void InitNext()
    {

        Singleton.Instance.m_GSdk.MyEvent(Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString(), "WinAction");
        Singleton.Instance.m_GSdk.MyEvent("SkipAdComplate", "SkipAdComplate");
        Singleton.Instance.m_GameMgr.NextLevel();
        lbl_ActionLevel.text = Singleton.Instance.m_GameLanguage.GetInfo(10002, lbl_ActionLevel, Language.None) + " " +
                               Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString();
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Begin;
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Ready;
        tdAction = TableMgr.Instance.GetAction(Singleton.Instance.m_GameDataMgr.m_ActionLevel);
        m_GamePlayUI.ShowSkipInvoke();

        m_GamePlayUI.SetIsSkip(false);

        // The skip button stays hidden after a skip until the UI shows it again.
        btn_SkipLevel.gameObject.SetActive(false);

        // Re-arms the one-shot low-fuel color change for the new level.
        sliderbool = true;
        m_GamePlayUI.GetComponent<GamePlayUI>().stopChangeColor();
        lbl_ActionLevel.gameObject.SetActive(true);
        showLetter();

    }

    public void StartBuffTime()
    {
        m_GamePlayUI.GetComponent<GamePlayUI>().CutUpTime();
    }

    /// <summary>
    /// Any skip-level ad load re-enables the button and drops its grey material. The ad is
    /// displayed at once only when the load answers the stored request time.
    /// </summary>
    private void AdRequestCallBack(int id, object param)
    {
        string adSite = (String)param;
        AdsitData adSite2 = JsonUtility.FromJson<AdsitData>(adSite);
        if (adSite2 != null)
        {
            if (adSite2.adSite == "SkipLevel")
            {
                btn_SkipLevel.interactable = true;
                btn_SkipLevel.GetComponent<Image>().material = null;
            }

            if (adSite2.adSite == "SkipLevel" && adSite2.adReqTime == skipLevelTimer)
            {
                Singleton.Instance.m_GSdk.DisplayAd("SkipLevel", skipLevelTimer);
            }
        }
    }

    /// <summary>
    /// 关闭广告界面
    /// </summary>
    /// <param name="id"></param>
    /// <param name="param"></param>
    public void AdCloseCallBack(int id, object param)
    {
        string adSite = (String)param;
        AdsitData adSite2 = JsonUtility.FromJson<AdsitData>(adSite);
        if (adSite2!=null)
        {
            if (adSite2.adSite=="SkipLevel")
            {
                btn_SkipLevel.interactable = true;
                btn_SkipLevel.gameObject.SetActive(false);
            }
            else if(adSite2.adSite == "Buff")
            {
            }

            
        }

    }



    public override void Exit()
    {
        GameObject.Destroy(m_GamePlayUI.gameObject);
    }
    
    

    private void ShowCutVideoPoint()
    {
        if (Singleton.Instance.m_GSdk.AdAvailable("Buff"))
        {
            btn_VideoCut.gameObject.SetActive(true);
        }
        else
        {
            btn_VideoCut.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The letter is offered from level 20 on, when a letter ad is ready. Once LetterReward is
    /// saved, it is offered again only when the current level reaches that stored level.
    /// </summary>
    void showLetter()
    {
        if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel >=20)
        {
            if(Singleton.Instance.m_GSdk.AdAvailable("Letter"))
            {
                // Checks the literal key "LetterReward" but reads
                // PrefsKey.LetterReward.ToString(); both must name the same key.
                if(PlayerPrefs.HasKey("LetterReward"))
                {
                    int ll = PlayerPrefs.GetInt(PrefsKey.LetterReward.ToString());
                    if(Singleton.Instance.m_GameDataMgr.m_CurActionLevel >= ll)
                    {
                        Btn_Letter.gameObject.SetActive(true);
                        m_GamePlayUI.GetComponent<GamePlayUI>().MoveLetter();
                    }
                    
                }
                else
                {
                    Btn_Letter.gameObject.SetActive(true);
                    m_GamePlayUI.GetComponent<GamePlayUI>().MoveLetter();
                }
                
            }
        }
    }

    void OnClickSkipLevel()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_GSdk.MyEvent(Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString(), "SkipLevel");
        if (Singleton.Instance.m_GSdk.AdAvailable("SkipLevel"))
        {
            // Disabled until an ad callback re-enables it, which blocks repeat requests. When no
            // ad is available, the click only logs the event.
            btn_SkipLevel.interactable = false;
            Singleton.Instance.m_GSdk.DisplayAd("SkipLevel");
        }
    }
    void OnClickLetter()
    {
        setLetterBtn(false);
        Singleton.Instance.m_UIMgr.Show(ViewName.RewardLetter, new RewardLetterVIew());
    }

    public void setLetterBtn(bool _bool)
    {
        Btn_Letter.gameObject.SetActive(_bool);
    }

    /// <summary>
    /// Resets the scene before going to Main. An end-of-game ad is shown to players with ads, past
    /// level 3, when m_GameTimes is 2, 5, 8, and so on.
    /// </summary>
    void OnClickBackMain()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Begin;
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.GamePlay);
        Singleton.Instance.m_UIMgr.Show(ViewName.Main, new MainView());
        if (!Singleton.Instance.m_GameDataMgr.m_IsNoAds)
        {
            if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel > 3)
            {
                if ((Singleton.Instance.m_GameDataMgr.m_GameTimes - 2) % 3 == 0)
                {
                    if (Singleton.Instance.m_GSdk.AdAvailable("GameEnd"))
                    {
                        Singleton.Instance.m_GSdk.DisplayAd("GameEnd");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles between farm and collect mode. The button icon shows the mode that is being left:
    /// icon_farm in collect mode, icon_pasture in farm mode.
    /// </summary>
    void OnClickChangeView()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        if (Singleton.Instance.m_GameMgr.m_IsFarmModel)
        {
            btn_ChangeView.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/icon_farm");
            m_GamePlayUI.SetIsFarm(false);
            m_GamePlayUI.SetFarmAndGlass();
            Singleton.Instance.m_GameMgr.m_IsFarmModel = false;
            Singleton.Instance.m_GameMgr.m_BuildMgr.RefreshHaveBuildCanCollect();
            m_BuildNotice.SetActive(true);
            Singleton.Instance.m_GSdk.MyEvent("IntoCutModel", "IntoCutModel");
        }
        else
        {
            btn_ChangeView.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/icon_pasture");
            m_GamePlayUI.SetIsFarm(true);
            m_GamePlayUI.SetFarmAndGlass();
            m_BuildNotice.SetActive(false);
            Singleton.Instance.m_GameMgr.m_IsFarmModel = true;
            Singleton.Instance.m_GSdk.MyEvent("IntoFarmModel", "IntoFarmModel");
        }

        Singleton.Instance.m_GameMgr.m_BuildMgr.RefreshBuildCanLevelUp();
    }

    void OnClickShowVideoView()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_UIMgr.Show(ViewName.BuffVideo, new BuffVideoView());
    }

    /// <summary>
    /// Only the Chinese layout is adjusted; every other language keeps the prefab layout.
    /// </summary>
    void ChangeUI()
    {
        Language language = Singleton.Instance.m_GameLanguage.m_Language;
        switch (language)
        {
            case Language.Cn:
                text_SkipLevel.GetComponent<RectTransform>().anchoredPosition = new Vector2(206, -65);
                lbl_ActionLevel.fontSize = 80;
                Text_clickearn.text = "金币翻倍";
                Text_clickearn.font = Resources.Load("Font/Cn", typeof(Font)) as Font;
                Text_clickearn.fontSize = 65;
                Text_clickearn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-4, 1);
                Text_clickearn2.gameObject.SetActive(false);

                Text_earn1.fontSize = 55;
                Text_earn1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-36, 30.3f);

                Text_earn2.fontSize = 40;

                Text_earn3.fontSize = 60;
                Text_earn3.GetComponent<RectTransform>().anchoredPosition = new Vector2(35, 11);

                text_videoTime.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -29);

                break;
            default:
                break;
        }
    }
}
