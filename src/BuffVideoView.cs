/*
 * Controls the view that offers a buff in exchange for a "Buff" rewarded ad. Init builds the UI
 * prefab on the canvas, attaches BuffVideoUI for its animation, wires the buttons and greys out
 * the watch button when no ad is ready. The reward needs two events in order: AdMoiveEnd marks the
 * ad as fully played, then AdClose calls GiveBuff. GiveBuff starts the buff on the GamePlay view
 * and closes this view only if that mark is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffVideoView : ViewBase
{
    private GameObject m_BuffVideoUI;
    private Button btn_watchVideo;
    private Button btn_close;
    private bool AdPlayOk;
    private Text Text_bufftitle;
    private Text Text_watch;
    private Image Image_watch;
    private Text Text_close;

    public override void Init()
    {
        // Reset on each Init so every opening of the view starts without a completed ad.
        AdPlayOk = false;
        m_BuffVideoUI = Gutil.InstanceGameObject("UI/BuffVideoUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);

        m_BuffVideoUI.AddComponent<BuffVideoUI>();

        btn_watchVideo = Gutil.FindChirdInParent("btn_WatchVideo", m_BuffVideoUI.transform).GetComponent<Button>();
        btn_watchVideo.onClick.AddListener(OnClickWatchVideo);
        btn_close = Gutil.FindChirdInParent("btn_VideoClose", m_BuffVideoUI.transform).GetComponent<Button>();
        btn_close.onClick.AddListener(OnClickCloseVideoView);
        Text_bufftitle = Gutil.FindChirdInParent("Text_bufftitle", m_BuffVideoUI.transform).GetComponent<Text>();
        Text_watch = Gutil.FindChirdInParent("Text_watch", m_BuffVideoUI.transform).GetComponent<Text>();
        Text_close = Gutil.FindChirdInParent("Text_close", m_BuffVideoUI.transform).GetComponent<Text>();
        Image_watch = Gutil.FindChirdInParent("Image_watch", m_BuffVideoUI.transform).GetComponent<Image>();
        if(Singleton.Instance.m_GSdk.AdAvailable("Buff", 0) == true)
        {
            btn_watchVideo.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_yellow");
        }
        else
        {
            // Without an ad, the rock animation is stopped and the rotation zeroed, since stopping
            // leaves the button at its last angle. The button is then greyed and disabled.
            btn_watchVideo.GetComponent<Animation>().Stop("aniGameUISkipRock");
            btn_watchVideo.GetComponent<RectTransform>().rotation = Quaternion.Euler(0,0,0);
            btn_watchVideo.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_grey");
            btn_watchVideo.interactable = false;
        }

        ChangeUI();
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

    private void AdMoiveEndCallBack(int id, object param)
    {
        string s = (string)param;
        AdsitData d = JsonUtility.FromJson<AdsitData>(s);
        if (d != null)
        {
            // Only the "Buff" site counts here; "Gift" ad events belong to BoxRewardUI.
            if (d.adSite == "Buff")
            {
                AdPlayOk = true;
            }
        }
    }

    public void AdCloseCallBack(int id, object param)
    {
        string s = (string)param;
        AdsitData d = JsonUtility.FromJson<AdsitData>(s);
        if (d != null)
        {
            if (d.adSite == "Buff")
            {
                // If the ad is closed before AdMoiveEnd arrives, AdPlayOk stays false and GiveBuff
                // does nothing.
                GiveBuff();
            }
        }
    }

    private void GiveBuff()
    {
        if (AdPlayOk == true)
        {
            GamePlayView v = (GamePlayView)Singleton.Instance.m_UIMgr.GetView(ViewName.GamePlay);
            v.StartBuffTime();
            Singleton.Instance.m_UIMgr.CloseView(ViewName.BuffVideo);
        }
    }

    private void OnClickWatchVideo()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        if (Singleton.Instance.m_GSdk.AdAvailable("Buff", 0) ==  true)
        {
            Singleton.Instance.m_GSdk.DisplayAd("Buff", 0);
            // Disabled once the ad starts, so a second tap can't request another ad while this one
            // plays.
            btn_watchVideo.interactable = false;
        }
    }

    private void OnClickCloseVideoView()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.BuffVideo);
    }

    public override void Exit()
    {
        // Destroys the prefab instance created in Init, and with it the attached BuffVideoUI
        // component.
        Object.Destroy(m_BuffVideoUI);
    }

    private void ChangeUI()
    {
        Language l = Singleton.Instance.m_GameLanguage.m_Language;

        switch (l)
        {
            // Only Chinese enlarges the title and moves the watch text and icon; other languages
            // keep the prefab layout.
            case Language.Cn:
                {
                    Text_bufftitle.fontSize = 80;
                    Text_watch.GetComponent<RectTransform>().anchoredPosition = new Vector2(317f, -71f);
                    Image_watch.GetComponent<RectTransform>().anchoredPosition = new Vector2(-52f, -55f);
                }
                break;

            default:
                break;
        }
    }
}
