/*
 * Builds the level result screen. Init instantiates the prefab, finds the coin, earnings,
 * settings, purchase and continue controls, wires their clicks, and then runs the GDPR, settings
 * icon, small ad, lottery and rate-us setup. When the game manager asks for a reward action, it
 * opens the four-slot lottery and lets the result UI show the continue button after a delay.
 * Otherwise the button shows at once. Continuing either opens the reward level or advances the
 * level and rebuilds the scene behind a pass transition. Exit also closes the lottery view.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LotteryResutlView : ViewBase
{
    public GameObject m_LotteryResultUI;

    private Button btn_Start;
    private Text text_Start;

    private Button btn_NoAds;
    private Button btn_Restore;

    private Button btn_Sound;
    private Image spr_Sound;

    private Button btn_MobleShake;
    private Image spr_MobleShake;

    private GameObject m_Setting;
    private TweenPosition setTween;
    private Button btn_Gdpr;
    private Button btn_Language;
    private Button btn_Setting;

    private Image spr_Bg;

    /// <summary>
    /// This is public because LotteryFoursView hides it when a spin starts. LotteryResultUI finds
    /// the same child separately to show it.
    /// </summary>
    public Button btn_TapToContinue;

    public Image spr_Coin;

    public GameObject m_SmallAdPos;

    private static System.Action bb;
    private Text Text_earnNum;
    private Text Text_earnning;

    public override void Init()
    {
        m_LotteryResultUI = Gutil.InstanceGameObject("UI/LotteryResultUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        m_LotteryResultUI.AddComponent<LotteryResultUI>();

        spr_Coin = Gutil.FindChirdInParent("spr_Coin", m_LotteryResultUI.transform).GetComponent<Image>();
        m_SmallAdPos = Gutil.FindChirdInParent("SmallAdPos", m_LotteryResultUI.transform);

        Text_earnNum = Gutil.FindChirdInParent("Text_earnNum", m_LotteryResultUI.transform).GetComponent<Text>();
        Text_earnNum.text = Gutil.ConvertLongNum(Singleton.Instance.m_GameMgr.m_GameCoin);

        Text_earnning = Gutil.FindChirdInParent("Text_earnning", m_LotteryResultUI.transform).GetComponent<Text>();

        btn_NoAds = Gutil.FindChirdInParent("btn_NoAds", m_LotteryResultUI.transform).GetComponent<Button>();
        btn_NoAds.onClick.AddListener(OnClickNoAds);

        btn_Restore = Gutil.FindChirdInParent("btn_Restore", m_LotteryResultUI.transform).GetComponent<Button>();
        btn_Restore.onClick.AddListener(OnClickRestore);

        btn_Sound = Gutil.FindChirdInParent("btn_Sound", m_LotteryResultUI.transform).GetComponent<Button>();
        btn_Sound.onClick.AddListener(OnClickSound);
        spr_Sound = btn_Sound.GetComponent<Image>();

        btn_MobleShake = Gutil.FindChirdInParent("btn_MobleShake", m_LotteryResultUI.transform).GetComponent<Button>();
        btn_MobleShake.onClick.AddListener(OnClickMobleShake);
        spr_MobleShake = btn_MobleShake.GetComponent<Image>();

        m_Setting = Gutil.FindChirdInParent("Setting", m_LotteryResultUI.transform);
        m_Setting.SetActive(false);
        // Slides the settings panel from x -701 to 0 in 0.4 seconds. OnClickSetting plays it
        // forward to open and reversed to close.
        setTween = m_Setting.AddComponent<TweenPosition>();

        setTween.begin = new Vector3(-701, -4, 0);
        setTween.end = new Vector3(0, -4, 0);
        setTween.costTime = 0.4f;

        btn_Gdpr = Gutil.FindChirdInParent("btn_Gdpr", m_LotteryResultUI.transform).GetComponent<Button>();
        btn_Gdpr.onClick.AddListener(OnClickGdpr);

        btn_Language = Gutil.FindChirdInParent("btn_Language", m_LotteryResultUI.transform).GetComponent<Button>();
        btn_Language.onClick.AddListener(OnClickLanguage);

        btn_Setting = Gutil.FindChirdInParent("btn_Setting", m_LotteryResultUI.transform).GetComponent<Button>();
        btn_Setting.onClick.AddListener(OnClickSetting);

        spr_Bg = Gutil.FindChirdInParent("Bg", m_LotteryResultUI.transform).GetComponent<Image>();

        btn_Restore.gameObject.SetActive(false);
        spr_Bg.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 145);

        if (Singleton.Instance.m_GameDataMgr.m_IsNoAds)
        {
            btn_NoAds.gameObject.SetActive(false);
        }

        btn_TapToContinue = Gutil.FindChirdInParent("btn_TapToContinue", m_LotteryResultUI.transform).GetComponent<Button>();
        btn_TapToContinue.onClick.AddListener(OnClickTapToContinue);

        // InitLottery calls ShowTapContinunNow, so it must run after the LotteryResultUI component
        // is added above.
        InitGdpr();
        InitSetting();
        InitSmallAd();
        InitLottery();
        InitRateUs();

        ChangeUI();
    }

    /// <summary>
    /// After this, the stored GDPR flag is true whatever its earlier value.
    /// </summary>
    private void InitGdpr()
    {
        if (!Singleton.Instance.m_GameDataMgr.m_IsGdpr)
        {
            Singleton.Instance.m_GameDataMgr.m_IsGdpr = true;
        }
    }

    /// <summary>
    /// PlayerPrefs returns 0 when "RateUs" is unset. The prompt opens only at action levels 30 and
    /// 60 while that value is 0.
    /// </summary>
    private void InitRateUs()
    {
        if (PlayerPrefs.GetInt("RateUs", 0) == 0)
        {
            if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel == 30 || Singleton.Instance.m_GameDataMgr.m_CurActionLevel == 60)
            {
                Singleton.Instance.m_UIMgr.Show(ViewName.RateUs, new RateUsView());
            }
        }
    }

    private void InitSmallAd()
    {
        Singleton.Instance.m_SmallAdMgr.CreateSmallAd(m_SmallAdPos);
    }

    /// <summary>
    /// The lottery path passes false, so the continue button waits for the delay and can be
    /// cancelled by a spin. The other path shows it immediately.
    /// </summary>
    private void InitLottery()
    {
        if (Singleton.Instance.m_GameMgr.IsShowRewardAction())
        {
            Singleton.Instance.m_UIMgr.Show(ViewName.LotteryFours, new LotteryFoursView());
            m_LotteryResultUI.GetComponent<LotteryResultUI>().ShowTapContinunNow(false);
        }
        else
        {
            m_LotteryResultUI.GetComponent<LotteryResultUI>().ShowTapContinunNow(true);

        }
    }

    /// <summary>
    /// The lottery view is closed first, so it does not outlive the result screen it sits over.
    /// </summary>
    public override void Exit()
    {
        Singleton.Instance.m_UIMgr.CloseView(ViewName.LotteryFours);

        GameObject.Destroy(m_LotteryResultUI.gameObject);
    }

    private void OnClickTapToContinue()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        Td_Default.Param d = TableMgr.Instance.GetDefault(19);

        Debug.Log("InitRewardAction -- "+(Singleton.Instance.m_GameDataMgr.m_CurActionLevel % d.intValue));
        // N is intValue of default row 19, and every N-th level goes to the reward level and
        // returns before NextLevel. With N 5, level 10 qualifies. An N of 0 makes the modulo throw
        // DivideByZeroException.
        if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel % d.intValue == 0)
        {
            if (!Singleton.Instance.m_GameDataMgr.IsShowBonusLevel() && !Singleton.Instance.m_GameDataMgr.m_IsGMAction)
            {
                Singleton.Instance.m_UIMgr.CloseView(ViewName.LotteryResult);
                Singleton.Instance.m_UIMgr.Show(ViewName.RewardLevel, new RewardLevelView());               
                return;
            }
        }

        // A GM action skips NextLevel, and the flag is then cleared so the next continue advances
        // normally.
        if (!Singleton.Instance.m_GameDataMgr.m_IsGMAction)
        {
            Singleton.Instance.m_GameMgr.NextLevel();
        }

        Singleton.Instance.m_GameDataMgr.m_IsGMAction = false;

        Singleton.Instance.m_UIMgr.CloseView(ViewName.LotteryResult);
        Singleton.Instance.m_UIMgr.Show(ViewName.GamePlay, new GamePlayView());

        // After the pass transition, the scene is reset, the state set to Ready, and the scene
        // rebuilt. A "GameEnd" ad follows only when ads are not removed, the level is above 3, the
        // ad is available, and (m_GameTimes - 2) % 3 is 0, so m_GameTimes 2, 5, 8 qualify.
        Singleton.Instance.m_GameMgr.ShowPass(PassType.Normal, delegate
        {
            Singleton.Instance.m_SceneBuild.Reset();

            Singleton.Instance.m_GameMgr.m_GameState = GameState.Ready;
            Singleton.Instance.m_SceneBuild.Init();

            if (!Singleton.Instance.m_GameDataMgr.m_IsNoAds && Singleton.Instance.m_GameDataMgr.m_CurActionLevel > 3 && (Singleton.Instance.m_GameDataMgr.m_GameTimes - 2) % 3 == 0 && Singleton.Instance.m_GSdk.AdAvailable("GameEnd"))
            {
                Singleton.Instance.m_GSdk.DisplayAd("GameEnd");
            }
        });
    }

    /// <summary>
    /// Flips the stored sound flag, reports the new state as an analytics event, and swaps the icon
    /// to match.
    /// </summary>
    private void OnClickSound()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_GameDataMgr.m_SoundOpen = !Singleton.Instance.m_GameDataMgr.m_SoundOpen;

        if (Singleton.Instance.m_GameDataMgr.m_SoundOpen)
        {
            Singleton.Instance.m_GSdk.MyEvent("SoundOn", "Setting");
        }
        else
        {
            Singleton.Instance.m_GSdk.MyEvent("SoundOff", "Setting");
        }

        spr_Sound.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_SoundOpen ? "Sprite/home_page_icon_sound_on" : "Sprite/home_page_icon_sound_off");
    }

    private void OnClickRestore()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.GetComponent<IAPManager>().RestorePurchases();
    }

    private void OnClickNoAds()
    {
        Singleton.Instance.m_UIMgr.Show(ViewName.buyAd, new BuyAdView());
    }

    /// <summary>
    /// Flips vibration the same way as sound, with its own event names and icons.
    /// </summary>
    private void OnClickMobleShake()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_GameDataMgr.m_MobleOpen = !Singleton.Instance.m_GameDataMgr.m_MobleOpen;

        if (Singleton.Instance.m_GameDataMgr.m_MobleOpen)
        {
            Singleton.Instance.m_GSdk.MyEvent("shakeOn", "Setting");
        }
        else
        {
            Singleton.Instance.m_GSdk.MyEvent("shakeOff", "Setting");
        }

        spr_MobleShake.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_MobleOpen ? "Sprite/home_page_icon_vibration_on" : "Sprite/home_page_icon_vibration_off");
    }

    /// <summary>
    /// Sets the icons from the stored flags so they match before any toggle.
    /// </summary>
    private void InitSetting()
    {
        spr_Sound.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_SoundOpen ? "Sprite/home_page_icon_sound_on" : "Sprite/home_page_icon_sound_off");
        spr_MobleShake.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_MobleOpen ? "Sprite/home_page_icon_vibration_on" : "Sprite/home_page_icon_vibration_off");
    }

    private void OnClickGdpr()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        Application.OpenURL("https://studio.example/privacy");
    }

    /// <summary>
    /// An open panel plays the tween reversed and is deactivated in the completion callback. A
    /// closed one is activated before playing so it is visible while sliding in.
    /// </summary>
    private void OnClickSetting()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        if (m_Setting.activeSelf)
        {
            setTween.Play(true, delegate
            {
                m_Setting.SetActive(false);
            });
        }
        else
        {
            m_Setting.SetActive(true);
            setTween.Play();
        }
    }

    /// <summary>
    /// Closes the Main view and opens the language picker.
    /// </summary>
    private void OnClickLanguage()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        Singleton.Instance.m_UIMgr.CloseView(ViewName.Main);
        Singleton.Instance.m_UIMgr.Show(ViewName.Language, new LanguageView());
    }

    private void ChangeUI()
    {
        Language curLanguage = Singleton.Instance.m_GameLanguage.m_Language;

        switch (curLanguage)
        {
            case Language.Cn:
                break;
        }
    }

}
