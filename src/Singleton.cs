/*
 * Persistent root object that owns the game's managers and drives startup and banner ads. Instance
 * is set in Awake, and each manager is created lazily by its property on first access. Most
 * components are created as children of this object, so they survive scene loads with it. Awake
 * initializes the managers in a fixed order, builds the scene, starts music, opens the main view
 * and starts ads. Banner display is attempted every 20 seconds and again when the SDK reports a
 * load matching the latest banner attempt's site and time.
 */
using UnityEngine;

public class Singleton : MonoBehaviour
{
    private static Singleton instance = null;
    /// <summary>
    /// Only Awake assigns this, so Instance is null before Awake runs. A second Singleton's Awake
    /// would overwrite it.
    /// </summary>
    public static Singleton Instance
    {
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }
    private EventMgr eventMgr;    

    /// <summary>
    /// Plain objects like this one are constructed on first read. The MonoBehaviour managers below
    /// instead get their own child GameObject.
    /// </summary>
    public EventMgr m_EventMgr
    {
        get
        {
            if (eventMgr == null)
            {
                eventMgr = new EventMgr();
            }
            return eventMgr;
        }
    }
    private InputMgr inputMgr = null;
    public InputMgr m_InputMgr
    {
        get
        {
            if (inputMgr == null)
            {
                GameObject go = new GameObject("InputMgr");
                go.transform.parent = this.transform;
                inputMgr = go.AddComponent<InputMgr>();
            }
            return inputMgr;
        }
    }
    private PlayerPrefsMgr playerPrefsMgr;
    public PlayerPrefsMgr m_PlayerPrefsMgr
    {
        get
        {
            if (playerPrefsMgr == null)
            {
                playerPrefsMgr = new PlayerPrefsMgr();
            }
            return playerPrefsMgr;
        }
    }
    private UIManager uiMgr;
    public UIManager m_UIMgr
    {
        get
        {
            if (uiMgr == null)
            {
                // UIManager.Init runs right after construction, and only on this first access.
                uiMgr = new UIManager();
                uiMgr.Init();
            }
            return uiMgr;
        }
    }

    private GameDataMgr gameDateMgr;
    public GameDataMgr m_GameDataMgr
    {
        get
        {
            if (gameDateMgr == null)
            {
                gameDateMgr = new GameDataMgr();
            }
            return gameDateMgr;
        }
    }
    MusicMgr musicMgr;
    public MusicMgr m_MusicMgr
    {
        get
        {
            if(musicMgr==null)
            {
                GameObject go = new GameObject("MusicMgr");
                go.transform.parent = this.transform;
                musicMgr = go.AddComponent<MusicMgr>();
            }
            return musicMgr;
        }
    }
    GSdk sdk;
    public GSdk m_GSdk
    {
        get 
        {
            if(sdk==null)
            {
                GameObject go = new GameObject("GSdk");
                go.transform.parent = this.transform;
                sdk = go.AddComponent<GSdk>();
            }
            return sdk;
        }
    }
    FPS fps;
    public FPS m_Fps
    {
        get
        {
            if(fps==null)
            {
                // The FPS prefab is instantiated under the UI canvas rather than this object, so
                // m_UIMgr is created first if needed.
                GameObject go = Gutil.InstanceGameObject("FPS/FPS", instance.m_UIMgr.GetCanvas().gameObject);
                fps = go.AddComponent<FPS>();
            }
            return fps;
        }
    }
    AndroidMoble androidMoble;
    public AndroidMoble m_AndroidMoble
    {
        get
        {
            if (androidMoble == null)
            {
                GameObject go = new GameObject("AndroidMoble");
                go.transform.parent = this.transform;
                androidMoble = go.AddComponent<AndroidMoble>();
            }
            return androidMoble;
        }
    }
    GameLanguage gameLanguage;
    public GameLanguage m_GameLanguage
    {
        get
        {
            if (gameLanguage == null)
            {
                gameLanguage = new GameLanguage();
            }
            return gameLanguage;
        }
    }
    TimeUtil timeUtil;
    public TimeUtil m_TimeUtil
    {
        get
        {
            if (timeUtil == null)
            {
                GameObject go = new GameObject("TimeUti");
                go.transform.parent = this.transform;
                timeUtil = go.AddComponent<TimeUtil>();
            }
            return timeUtil;
        }
    }
    GameMgr gameMgr;
    public GameMgr m_GameMgr
    {
        get
        {
            if (gameMgr == null)
            {
                GameObject go = new GameObject("GameMgr");
                go.transform.parent = this.transform;
                gameMgr = go.AddComponent<GameMgr>();
                gameMgr.Init();
            }
            return gameMgr;
        }
    }
    SceneBuild sceneBuild;
    public SceneBuild m_SceneBuild
    {
        get
        {
            if (sceneBuild == null)
            {
                // The parent is set after AddComponent, so SceneBuild's Awake runs before it sits
                // under this object.
                sceneBuild = (new GameObject("SceneBuild")).AddComponent<SceneBuild>();               
                sceneBuild.transform.parent = this.transform;
            }
            return sceneBuild;
        }
    }

    SmallAdMgr smallAdMgr;
    public SmallAdMgr m_SmallAdMgr
    {
        get
        {
            if (smallAdMgr == null)
            {
                GameObject go = new GameObject("SmallAdMgr");
                go.transform.parent = this.transform;
                smallAdMgr = go.AddComponent<SmallAdMgr>();
            }
            return smallAdMgr;
        }
    }
    WriteText writeText;
    public WriteText m_WriteText
    {
        get
        {
            if (writeText == null)
            {
                GameObject go = new GameObject("WriteText");
                go.transform.parent = this.transform;
                writeText = go.AddComponent<WriteText>();
                // The text file is read once, when the component is first created.
                writeText.ReadOutTxt();
            }
            return writeText;
        }
    }
    /// <summary>
    /// Timestamps from TimeUtil.GetNowTimeFrom1970, where -1 means not yet set. bannerTimer marks
    /// the most recent banner attempt.
    /// </summary>
    long launchTimer = -1;
    long bannerTimer = -1;

    private void Awake()
    {
        // Instance must be set first, because managers created next read Singleton.Instance in
        // their own Awake. For example, MusicMgr subscribes to the event manager there.
        Instance = this;

        DontDestroyOnLoad(this.gameObject);
        // The SDK is initialized first so that later ad and event calls have jo. TableMgr is
        // initialized before the main view's text lookups.
        m_GSdk.Init();
        m_SmallAdMgr.Init();
        TableMgr.Instance.Init();
        m_TimeUtil.Init();
        m_MusicMgr.Init();
        m_InputMgr.Init();

        // A saved level of 2000 or more triggers NextLevel before the scene is built.
        if (instance.m_GameDataMgr.m_ActionLevel >= 2000)
        {
            instance.m_GameMgr.NextLevel();
        }
        m_SceneBuild.Init();
        m_MusicMgr.PlayerBgMusic( MusicMgr.Bgm1);
        m_MusicMgr.PlayerBgMusic2(MusicMgr.Farm);
        Instance.m_UIMgr.Show(ViewName.Main, new MainView());

        InitAds();
        // These listeners are added after InitAds, whose first banner attempt runs one second
        // later. The load callback is therefore registered in time.
        instance.m_EventMgr.AddEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        instance.m_EventMgr.AddEvent(EventName.AdRequestCallBack, AdRequestCallBack);
        instance.m_GSdk.MyEvent("IntoGame", "IntoGame");
    }

    private void OnApplicationFocus(bool focus)
    {
    }

    private void OnApplicationPause(bool pause)
    {


    }

    private void OnApplicationQuit()
    {
    }    

    /// <summary>
    /// 初始化广告
    /// </summary>
    public void InitAds()
    {
        // launchTimer is set here only for ad-enabled players with m_IsGdpr true. InitLaunch sets
        // it without the GDPR check.
        if (!instance.m_GameDataMgr.m_IsNoAds&&instance.m_GameDataMgr.m_IsGdpr)
        {
            launchTimer = TimeUtil.GetNowTimeFrom1970();            
        }

        if (!m_GameDataMgr.m_IsNoAds)
        {
            // The repeating attempt starts only if ads are enabled at launch. InitBlanner rechecks
            // both flags on every tick, so turning ads off later stops displays but not the
            // repeat.
            InvokeRepeating("InitBlanner", 1, 20);
        }
    }

    

    public void InitLaunch()
    {
        if (!instance.m_GameDataMgr.m_IsNoAds)
        {
            launchTimer = TimeUtil.GetNowTimeFrom1970();
        }
    }

    void AdMoiveEndCallBack(int id, object param)
    {
    }
    /// <summary>
    /// 广告请求加载完成
    /// </summary>
    /// <param name="id"></param>
    /// <param name="param"></param>
    void AdRequestCallBack(int id, object param)
    {

        // param must be an AdsitData JSON string, since a non-string payload throws on this cast.
        string adinfo = (string)param;
        AdsitData adsitData = JsonUtility.FromJson<AdsitData>(adinfo);
        // A load counts only for the banner site with adReqTime equal to the latest bannerTimer.
        // For example, an attempt at T sets bannerTimer to T, and the next tick replaces it, so a
        // late callback carrying T is ignored.
        if (adsitData != null&&adsitData.adSite== Adsit.Banner&&adsitData.adReqTime==bannerTimer)
        {
            m_GSdk.DisplayAd(Adsit.Banner, bannerTimer);
        }         
    }

    /// <summary>
    /// 显示横幅
    /// </summary>
    void InitBlanner()
    {
        Debug.Log("InitBanner");
        if (instance.m_GameDataMgr.m_IsNoAds||!instance.m_GameDataMgr.m_IsGdpr)
        {
            return;
        }
        // Each tick takes a fresh timestamp and shows the banner at once if available. Otherwise
        // only a later AdRequestCallBack carrying this exact timestamp shows it.
        bannerTimer = TimeUtil.GetNowTimeFrom1970();
        if (m_GSdk.AdAvailable(Adsit.Banner, bannerTimer))
        {
            m_GSdk.DisplayAd(Adsit.Banner, bannerTimer);
        }
    }
}
