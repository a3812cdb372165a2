/*
 * Builds and runs the end-of-level screen: Init spawns the ResultUI prefab under the UI canvas,
 * binds its two buttons, sets the level label and reports a "WinAction" event. Init may also open
 * the rate prompt. Both button handlers play a click sound, call NextLevel, reset and rebuild the
 * scene, close this view and open the next one. They then may show a "GameEnd" ad. Exit destroys
 * the spawned prefab, so Init must run before Exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultView : ViewBase
{
    GameObject m_ResultUI;
    Text lbl_ActionLevel;

    Button btn_Next;
    Button btn_Main;

    GameObject m_SmallAdsPos;

    RawImage m_ComplateEffect;

    GameObject m_Apass;
    GameObject m_mask;
    GameObject m_Complate;

    ResultUI _ResultUI;

    public override void Init()
    {
        // Everything below is found by child name inside this instance, so the prefab must contain
        // children with these exact names.
        m_ResultUI = Gutil.InstanceGameObject("UI/ResultUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        _ResultUI = m_ResultUI.AddComponent<ResultUI>();
        // The helper component gets a back reference to this view before any lookups happen.
        _ResultUI.Init(this);

        btn_Next = Gutil.FindChirdInParent("btn_Next", m_ResultUI.transform).GetComponent<Button>();
        btn_Next.onClick.AddListener(OnClickNext);

        btn_Main = Gutil.FindChirdInParent("btn_Main", m_ResultUI.transform).GetComponent<Button>();
        btn_Main.onClick.AddListener(OnClickMain);

        lbl_ActionLevel = Gutil.FindChirdInParent("lbl_ActionLevel", m_ResultUI.transform).GetComponent<Text>();
        // The label is the localized text for id 10002, a space, then the current level number; at
        // level 12 it ends in " 12".
        lbl_ActionLevel.text = Singleton.Instance.m_GameLanguage.GetInfo(10002, lbl_ActionLevel, Language.None) + " " +
                               Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString();

        m_ComplateEffect = Gutil.FindChirdInParent("ComplateEffect", m_ResultUI.transform).GetComponent<RawImage>();
        m_SmallAdsPos = Gutil.FindChirdInParent("SmallAdsPos", m_ResultUI.transform);

        m_Apass = Gutil.FindChirdInParent("pass", m_ResultUI.transform);
        m_mask = Gutil.FindChirdInParent("Mask", m_ResultUI.transform);
        m_Complate = Gutil.FindChirdInParent("Complate", m_ResultUI.transform);

        Singleton.Instance.m_GSdk.MyEvent(Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString(), "WinAction");


        InitRateUs();

        Singleton.Instance.m_GSdk.AdAvailable("GameEnd", 0);
    }

    void InitRateUs()
    {
        // A missing "RateUs" key reads as 0, so the prompt stays eligible until something stores a
        // non-zero value.
        if (PlayerPrefs.GetInt("RateUs", 0) == 0)
        {
            // Only exact matches trigger the prompt: levels 30 and 60 show it, level 31 does not.
            if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel == 30 ||
                Singleton.Instance.m_GameDataMgr.m_CurActionLevel == 60)
            {
                Singleton.Instance.m_UIMgr.Show(ViewName.RateUs, new RateUsView());
            }
        }
    }

    void InitEffect()
    {
        GameObject effectObj = Gutil.InstanceGameObject("UI/EffectComplate", m_ResultUI.gameObject);
        EffectComplate effectComplate = effectObj.AddComponent<EffectComplate>();
        m_ComplateEffect.texture = effectComplate.GetRenderTex();
        Gutil.InstanceGameObject("Perfabs/Effects/E_UI_win", effectComplate.GetPos());
    }

    void SmallInitAds()
    {
    }


    public void OnClickNext()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        // Reset runs before the state is set to Ready and Init runs after it, so the rebuilt scene
        // starts in the Ready state.
        Singleton.Instance.m_GameMgr.NextLevel();
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Ready;
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Result);
        Singleton.Instance.m_UIMgr.Show(ViewName.GamePlay, new GamePlayView());
        // The ad check runs after NextLevel and the scene rebuild, so it reads whatever level and
        // play count those calls leave behind.
        if (!Singleton.Instance.m_GameDataMgr.m_IsNoAds)
        {
            // An ad is shown only past level 3 and when m_GameTimes is 2, 5, 8 and so on. For
            // example, 8 gives (8 - 2) % 3 == 0, while 7 gives 2.
            if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel >3 &&
                (Singleton.Instance.m_GameDataMgr.m_GameTimes - 2) % 3 == 0)
            {
                if (Singleton.Instance.m_GSdk.AdAvailable("GameEnd", 0))
                {
                    Singleton.Instance.m_GSdk.DisplayAd("GameEnd", 0);
                }
            }
        }
    }

    public void OnClickMain()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // Same sequence as OnClickNext, but it sets the Begin state and opens the main view
        // instead of the gameplay view.
        Singleton.Instance.m_GameMgr.NextLevel();
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Begin;
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Result);
        Singleton.Instance.m_UIMgr.Show(ViewName.Main, new MainView());
        if (!Singleton.Instance.m_GameDataMgr.m_IsNoAds)
        {
            // Same ad rule as OnClickNext: above level 3, and m_GameTimes minus 2 a multiple of 3.
            if (Singleton.Instance.m_GameDataMgr.m_CurActionLevel > 3 &&
                (Singleton.Instance.m_GameDataMgr.m_GameTimes - 2) % 3 == 0)
            {
                if (Singleton.Instance.m_GSdk.AdAvailable("GameEnd", 0))
                {
                    Singleton.Instance.m_GSdk.DisplayAd("GameEnd", 0);
                }
            }
        }
    }

    public override void Exit()
    {
        GameObject.Destroy(m_ResultUI.gameObject);
    }
}
