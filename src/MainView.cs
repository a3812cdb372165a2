/*
 * Builds and runs the home view. Init instantiates the MainUI prefab under the UI canvas, attaches
 * a MainUI component and finds its buttons by name, wiring each one to a click handler. It then
 * applies language, consent, setting icons, the reward box and the small ad. The settings toggles
 * flip flags on the game data manager, report an analytics event and swap icons. Claiming the
 * reward box opens RewardBoxView and hides the box, while NextRewardBox hands the next countdown
 * back to MainUI. OnRegister and OnUnRegister pair the coin-update subscription, and Exit saves
 * the box position before destroying the MainUI object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainView : ViewBase
{
    /// <summary>
    /// Component added in Init; its transform is the root for every child lookup here, and Exit
    /// destroys its GameObject.
    /// </summary>
    private MainUI m_MainUI;

    private Button btn_Start;
    private Text text_Start;

    private Button btn_NoAds;
    private Button btn_Restore;

    private Button btn_Sound;
    private Image spr_Sound;

    private Button btn_MobleShake;
    private Image spr_MobleShake;
    private GameObject m_Setting;
    /// <summary>
    /// Slides the settings panel from x -701 to 0 in 0.4 s.
    /// </summary>
    private TweenPosition setTween;

    private Button btn_Gdpr;
    private Button btn_Language;
    private Button btn_Setting;
    private Image spr_Bg;
    private Image title;

    private Image img_Time;
    private Text text_Time;
    private Button btn_GetBox;
    private Text lbl_Coin;


    //Ad
    private GameObject m_SmallAdPos;
    public override void Init()
    {
        // The prefab is instantiated under the UI canvas and gets a fresh MainUI component; the
        // lookups below all search inside it.
        m_MainUI = Gutil.InstanceGameObject("UI/MainUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject).AddComponent<MainUI>();
        btn_Start = Gutil.FindChirdInParent("btn_Start", m_MainUI.transform).GetComponent<Button>();
        text_Start = Gutil.FindChirdInParent("Text", btn_Start.transform).GetComponent<Text>();
        btn_Start.onClick.AddListener(OnClickStart);

        title = Gutil.FindChirdInParent("Title", m_MainUI.transform).GetComponent<Image>();

        btn_NoAds = Gutil.FindChirdInParent("btn_NoAds", m_MainUI.transform).GetComponent<Button>();
        btn_NoAds.onClick.AddListener(OnClickNoAds);

        btn_Restore = Gutil.FindChirdInParent("btn_Restore", m_MainUI.transform).GetComponent<Button>();
        btn_Restore.onClick.AddListener(OnClickRestore);

        btn_Sound = Gutil.FindChirdInParent("btn_Sound", m_MainUI.transform).GetComponent<Button>();
        btn_Sound.onClick.AddListener(OnClickSound);
        spr_Sound = btn_Sound.GetComponent<Image>();

        btn_MobleShake = Gutil.FindChirdInParent("btn_MobleShake", m_MainUI.transform).GetComponent<Button>();
        btn_MobleShake.onClick.AddListener(OnClickMobleShake);
        spr_MobleShake = btn_MobleShake.GetComponent<Image>();
        lbl_Coin = Gutil.FindChirdInParent("lbl_Coin", m_MainUI.transform).GetComponent<Text>();
        // The coin label is set here once; later changes arrive through UpdateCoinCallBack.
        lbl_Coin.text = Gutil.ConvertLongNum(Singleton.Instance.m_GameDataMgr.m_Coin);

        //离线奖励
        img_Time = Gutil.FindChirdInParent("btn_get", m_MainUI.transform).GetComponent<Image>();
        text_Time = Gutil.FindChirdInParent("Text_time", m_MainUI.transform).GetComponent<Text>();
        btn_GetBox = Gutil.FindChirdInParent("Image_get", m_MainUI.transform).GetComponent<Button>();
        btn_GetBox.onClick.AddListener(OnClickGetReward);

        m_Setting = Gutil.FindChirdInParent("Setting", m_MainUI.transform);
        // The settings panel starts hidden; OnClickSetting shows and hides it.
        m_Setting.SetActive(false);
        setTween = m_Setting.AddComponent<TweenPosition>();
        setTween.begin = new Vector3(-701, -4, 0);
        setTween.end = new Vector3(0, -4, 0);
        setTween.costTime = 0.4f;

        btn_Gdpr = Gutil.FindChirdInParent("btn_Gdpr", m_MainUI.transform).GetComponent<Button>();
        btn_Gdpr.onClick.AddListener(OnClickGdpr);

        btn_Language = Gutil.FindChirdInParent("btn_Language", m_MainUI.transform).GetComponent<Button>();
        btn_Language.onClick.AddListener(OnClickLanguage);

        btn_Setting = Gutil.FindChirdInParent("btn_Setting", m_MainUI.transform).GetComponent<Button>();
        btn_Setting.onClick.AddListener(OnClickSetting);

        m_SmallAdPos = Gutil.FindChirdInParent("SmallAdPos", m_MainUI.transform);

        spr_Bg = Gutil.FindChirdInParent("Bg", m_MainUI.transform).GetComponent<Image>();

        //预先将购买状态关闭
        if (Singleton.Instance.m_GameDataMgr.m_IsNoAds)
        {
            this.btn_NoAds.gameObject.SetActive(false);
        }

        // ChangeUI needs title and text_Start, InitSetting needs both icon images, and
        // InitRewardBox needs m_MainUI. All of these are found above, so these calls must stay
        // after the lookups.
        ChangeUI();
        InitGdpr();
        InitSetting();
        InitRewardBox();
        InitSmallAd();

        //屏蔽恢复内购按钮
        this.btn_Restore.gameObject.SetActive(false);

        this.spr_Bg.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 145);
    }

    private void InitGdpr()
    {
        // Only sets the consent flag to true; nothing is shown to the player.
        if (!Singleton.Instance.m_GameDataMgr.m_IsGdpr)
        {
            Singleton.Instance.m_GameDataMgr.m_IsGdpr = true;
        }
    }

    private void InitSmallAd()
    {
        // The small ad is created at m_SmallAdPos only once the current level is 10 or higher.
        if(Singleton.Instance.m_GameDataMgr.m_CurActionLevel >= 10)
            Singleton.Instance.m_SmallAdMgr.CreateSmallAd(m_SmallAdPos);
    }
    public override void OnRegister()
    {

        // This must stay paired with the removal of the same handler in OnUnRegister, or the
        // callback keeps firing after the view closes.
        Singleton.Instance.m_EventMgr.AddEvent(EventName.UpdateCoin, UpdateCoinCallBack);
    }

    public override void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.UpdateCoin, UpdateCoinCallBack);
    }

    /// <summary>
    /// Ignores id and param and re-reads the whole coin total, formatted through ConvertLongNum.
    /// </summary>
    private void UpdateCoinCallBack(int id, object param)
    {
        this.lbl_Coin.text = Gutil.ConvertLongNum(Singleton.Instance.m_GameDataMgr.m_Coin);
    }
    public override void Exit()
    {
        Debug.Log("exit11");
        // Saves the current box position before destroying the object, so the next GetBoxTime
        // resumes from it.
        this.m_MainUI.gameObject.GetComponent<MainUI>().SaveBoxTime();

        GameObject.Destroy(m_MainUI.gameObject);
    }

    private void InitRewardBox()
    {
        // Invoked, not called: MainUI finds its children in Start, which runs before the invoke.
        m_MainUI.Invoke("GetBoxTime", 0f);
    }

    /// <summary>
    /// Opens the reward box view and hides the claim button and its base image. They stay hidden
    /// until setGetBtnBox(true) is called.
    /// </summary>
    private void OnClickGetReward()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_UIMgr.Show(ViewName.RewardBox, new RewardBoxView());
        setGetBtnBox(false);
        Debug.Log("get it");
    }
    public void setGetBtnBox(bool _bool)
    {
        btn_GetBox.gameObject.SetActive(_bool);
        img_Time.gameObject.SetActive(_bool);
    }

    /// <summary>
    /// Advances MainUI to the next box, saves the position and a new start time, and starts that
    /// box's countdown.
    /// </summary>
    public void NextRewardBox()
    {
        this.m_MainUI.gameObject.GetComponent<MainUI>().NextCountDown();
    }

    private void OnClickStart()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        // This view is closed before gameplay is shown, and only then is the state set to Ready.
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Main);
        Singleton.Instance.m_UIMgr.Show(ViewName.GamePlay, new GamePlayView());

        Singleton.Instance.m_GameMgr.m_GameState = GameState.Ready;
    }

    private void OnClickSound()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // The stored flag is flipped first, so the event and icon below reflect the new state.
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
        // IAPManager is looked up on the same GameObject as the Singleton instance.
        Singleton.Instance.GetComponent<IAPManager>().RestorePurchases();
    }

    private void OnClickNoAds()
    {
        Singleton.Instance.m_UIMgr.Show(ViewName.buyAd, new BuyAdView());
    }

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
        spr_MobleShake.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_MobleOpen ? "Sprite/home_page_icon_vibration_on": "Sprite/home_page_icon_vibration_off");
    }

    private void InitSetting()
    {
        // Both icons are set from the stored flags at startup, so they match before any click.
        this.spr_Sound.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_SoundOpen ? "Sprite/home_page_icon_sound_on" : "Sprite/home_page_icon_sound_off");
        this.spr_MobleShake.sprite = Gutil.GetUISpriteByPath(Singleton.Instance.m_GameDataMgr.m_MobleOpen ? "Sprite/home_page_icon_vibration_on" : "Sprite/home_page_icon_vibration_off");
    }

    private void OnClickGdpr()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // Opens the external privacy page in the system browser.
        Application.OpenURL("https://games.example/privacy");
    }

    private void OnClickSetting()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // Closing plays the tween with true and passes a callback that deactivates the panel.
        // Opening activates the panel first, so the tween runs on a visible object.
        if (m_Setting.activeSelf)
        {
            setTween.Play(true, () =>
            {
                m_Setting.SetActive(false);
            });
        }
        else
        {
            m_Setting.SetActive(true);
            setTween.Play(false, null);
        }
    }

    private void OnClickLanguage()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Main);
        Singleton.Instance.m_UIMgr.Show(ViewName.Language, new LanguageView());
    }

    private void ChangeUI()
    {
        // Only Cn changes anything: it swaps in the Chinese title sprite and raises the start
        // label's bottom offset to 10. Every other language keeps the prefab layout.
        switch (Singleton.Instance.m_GameLanguage.m_Language)
        {
            case Language.Cn:
                title.sprite = Gutil.GetUISpriteByPath("Sprite/home_titile_c");
                text_Start.rectTransform.offsetMin = new Vector2(0, 10);
                text_Start.rectTransform.offsetMax = new Vector2(0, 0);
                break;
        }
    }
}
