/*
 * Shows the level-failed screen with three exits. Main resets the scene and shows the main view.
 * Retry may first show an interstitial, then resets the scene and shows gameplay. Revive plays a
 * rewarded ad; when an ad-end event for "Revive" arrives, the view closes itself, shows gameplay,
 * sets the Relife state and calls SceneBuild.Relife. An ad-close event for "Revive" re-enables the
 * revive button. Init also places a small ad, applies language layout, styles the revive button by
 * ad availability and plays the failure sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResultFailView : ViewBase
{
    GameObject m_ResultFailUI;
    Text lbl_ActionLevel;
    Button btn_Main;
    Button btn_Revive;
    Button btn_Retry;
    Image spr_ReviveAd;
    Text lbl_ReviveAd;

    GameObject m_SmallAdsPos;

    Text titleText;
    Text reviveText;
    Text retryText;

    public ResultFailView()
    {

    }

    public override void Init()
    {
        m_ResultFailUI = Gutil.InstanceGameObject("UI/ResultFailUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        btn_Main = Gutil.FindChirdInParent("btn_Main", m_ResultFailUI.transform).GetComponent<Button>();
        btn_Main.onClick.AddListener(OnClickMain);

        btn_Revive = Gutil.FindChirdInParent("btn_Revive", m_ResultFailUI.transform).GetComponent<Button>();
        btn_Revive.onClick.AddListener(OnClickRevive);
        btn_Retry = Gutil.FindChirdInParent("Retry_btn", m_ResultFailUI.transform).GetComponent<Button>();
        btn_Retry.onClick.AddListener(OnClickRetry);
        spr_ReviveAd = Gutil.FindChirdInParent("Image", btn_Revive.transform).GetComponent<Image>();
        // Same lookup as reviveText below. Both fields name the "Text" child of the revive button.
        lbl_ReviveAd = Gutil.FindChirdInParent("Text", btn_Revive.transform).GetComponent<Text>();
        lbl_ActionLevel = Gutil.FindChirdInParent("lbl_ActionLevel", m_ResultFailUI.transform).GetComponent<Text>();
        // Localized prefix, a space, then the current action level number, for example prefix + "
        // 7".
        lbl_ActionLevel.text = Singleton.Instance.m_GameLanguage.GetInfo(10002, lbl_ActionLevel, Language.None) + " " + Singleton.Instance.m_GameDataMgr.m_CurActionLevel;
        m_SmallAdsPos = Gutil.FindChirdInParent("SmallAdsPos", m_ResultFailUI.transform);

        titleText = Gutil.FindChirdInParent("lbl_Complate", m_ResultFailUI.transform).GetComponent<Text>();
        reviveText = Gutil.FindChirdInParent("Text", btn_Revive.transform).GetComponent<Text>();

        retryText= Gutil.FindChirdInParent("Text", btn_Retry.transform).GetComponent<Text>();

        changeSmallAd();
        SmallInitAds();
        changeUI();
        // When a Revive ad is ready, any material on the button and the icon is cleared and the
        // label gets the green hex colour. Otherwise both images are greyed, the label is darkened
        // and the button is disabled.
        if (Singleton.Instance.m_GSdk.AdAvailable("Revive",0))
        {
            btn_Revive.interactable = (true);
            btn_Revive.GetComponent<Image>().material = (null);
            spr_ReviveAd.material = (null);
            lbl_ReviveAd.color = Gutil.StringToColor("3F600A");
        }
        else
        {
            btn_Revive.interactable = (false); 
            Gutil.SetColorGrey(btn_Revive.GetComponent<Image>());
            Gutil.SetColorGrey(spr_ReviveAd);
            lbl_ReviveAd.color = Gutil.StringToColor("393939");
        }

        Singleton.Instance.m_MusicMgr.PlayerSound("failed",1);
        
    }

    void changeSmallAd()
    { 
    }

    void SmallInitAds()
    {
        Singleton.Instance.m_SmallAdMgr.CreateSmallAd(m_SmallAdsPos);
    }

    void OnClickRetry()
    {
        // The interstitial needs four conditions: no-ads is off, the level is above 3,
        // (m_GameTimes - 2) % 3 == 0 and a "GameEnd" ad is ready. m_GameTimes of 2, 5 or 8 gives 0
        // and passes. A value of 3 gives 1, and 0 gives -2, so both fail.
        if (!Singleton.Instance.m_GameDataMgr.m_IsNoAds && Singleton.Instance.m_GameDataMgr.m_CurActionLevel > 3 && ((Singleton.Instance.m_GameDataMgr.m_GameTimes - 2) % 3 == 0) && Singleton.Instance.m_GSdk.AdAvailable("GameEnd",0))
        {
            Singleton.Instance.m_GSdk.DisplayAd("GameEnd",0);
        }
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // The state is set to Ready, then Reset and Init rebuild the scene. Only after that does
        // this view close and the gameplay view open.
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Ready;
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.ResultFail);
        Singleton.Instance.m_UIMgr.Show(ViewName.GamePlay, new GamePlayView());

    }

    void OnClickRevive()
    {
        Debug.Log("revive");
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        if (Singleton.Instance.m_GSdk.AdAvailable("Revive", 0))
        {
            // Disabled while the ad plays so it cannot be started twice. AdCloseCallBack turns it
            // back on.
            btn_Revive.interactable = (false);
            Singleton.Instance.m_GSdk.DisplayAd("Revive", 0);
        }

    }

    void OnClickMain()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // Same rebuild as retry, but the state is Begin and the main view opens.
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Begin;
        Singleton.Instance.m_SceneBuild.Reset();
        Singleton.Instance.m_SceneBuild.Init();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.ResultFail);
        Singleton.Instance.m_UIMgr.Show(ViewName.Main, new MainView());

    }
     
    void AdMoiveEndCallBack(int id, object param)
    {
        string strParam = (string)param;
        Debug.Log("ad");
        AdsitData data = JsonUtility.FromJson<AdsitData>(strParam);
        if (data != null)
        {
            Debug.Log("ad ok ");
            // Only Revive rewards count. The view swaps to gameplay first, then the Relife state
            // is set before SceneBuild.Relife runs.
            if (data.adSite == "Revive")
            {
                Debug.Log("end ad");
                Singleton.Instance.m_GSdk.MyEvent("ReviveAdComplate", "ReviveAdComplate");
                Singleton.Instance.m_UIMgr.CloseView(ViewName.ResultFail);
                Singleton.Instance.m_UIMgr.Show(ViewName.GamePlay, new GamePlayView());
                Singleton.Instance.m_GameMgr.m_GameState = GameState.Relife;
                Singleton.Instance.m_SceneBuild.Relife();
            }
        }
    }

    public void AdCloseCallBack(int id, object param)
    {
        string strParam = (string)param;
        AdsitData data = JsonUtility.FromJson<AdsitData>(strParam);
        if (data != null)
        {
            // Re-enables revive when a Revive ad closes.
            if (data.adSite == "Revive")
            {
                Debug.Log("close ad");
                btn_Revive.interactable = (true); 
            }
        }
    }

    public override void OnRegister()
    {
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdClose, AdCloseCallBack);
    }


    public override void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdClose, AdCloseCallBack);
    }

    public override void Exit()
    {
        UnityEngine.Object.Destroy(m_ResultFailUI);
    }

    /// <summary>
    /// The revive button is widened per language: 600 for Cn, TW, JP and HY, 780 for FR, 800 for IT
    /// and 900 for DE. DE also sets the title and revive label font sizes to 60 and the retry label
    /// to 70.
    /// </summary>
    void changeUI()
    {

        switch (Singleton.Instance.m_GameLanguage.m_Language)
        {
            case Language.Cn:
                {
                    btn_Revive.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 250);
                    titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-12, 82);
                    break;
                }
            case Language.FR:
                {
                   
                    btn_Revive.GetComponent<RectTransform>().sizeDelta = new Vector2(780, 250);
                    titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 82);
                    break;
                }
            case Language.DE:
                {
                    titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-12, 82);

                    titleText.fontSize = 60;

                    btn_Revive.GetComponent<RectTransform>().sizeDelta = new Vector2(900, 250);
                    reviveText.fontSize = 60;
                    retryText.fontSize = 70;
                    break;
                }
            case Language.IT:
                {
                    titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-12, 82);

                    btn_Revive.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 250);
                    break;
                }
            case Language.PT:
                {

                    titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-16, 82);

                    break;
                }
            case Language.XB:
                {
                    titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-12, 82);

                    break;
                }
            case Language.TW:
                {
                    btn_Revive.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 250);
                    titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-16, 82);

                    break;
                }
            case Language.JP:
                {
                    btn_Revive.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 250);
                    titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-16, 82);

                    break;
                }
            case Language.HY:
                {
                    btn_Revive.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 250);
                    titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-16, 82);

                    break;
                }
            case Language.En:
                {
                    titleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 82);
                    break;
                }
        }
    }
    }
