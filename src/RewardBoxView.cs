/*
 * Opens the reward chest popup and handles its buttons and ad callbacks. Init spawns the
 * RewardBoxUI prefab, attaches the animating component and wires the get, close and extra-reward
 * buttons. Closing pays the base coin reward and advances the chest on the main view. Watching a
 * "Revive" ad pays a second reward and replays the opening. OnRegister and OnUnRegister add and
 * remove the two ad listeners as a pair.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RewardBoxView : ViewBase
{
    GameObject m_RewardBoxUI;

    RewardBoxUI _RewardBox;

    Button btn_Get;
    Button btn_close;
    Button btn_OneMore;
    public override void Init()
    {
        m_RewardBoxUI = Gutil.InstanceGameObject("UI/RewardBoxUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        _RewardBox = m_RewardBoxUI.AddComponent<RewardBoxUI>();

        btn_Get = Gutil.FindChirdInParent("btn_Get", m_RewardBoxUI.transform).GetComponent<Button>();
        btn_Get.onClick.AddListener(GetWard);

        btn_close = Gutil.FindChirdInParent("btn_close", m_RewardBoxUI.transform).GetComponent<Button>();
        btn_close.onClick.AddListener(OnClickClose);

        btn_OneMore = Gutil.FindChirdInParent("btn_oneMore", m_RewardBoxUI.transform).GetComponent<Button>();
        btn_OneMore.onClick.AddListener(OnClickOneMore);
        // The component's Start hides this button as well; it becomes visible only from the
        // component's Update.
        btn_OneMore.gameObject.SetActive(false);
    }

    void GetWard()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        Debug.Log("get it");
    }

    void OnClickClose()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();

        // The cast assumes the main view is registered while this popup is open.
        MainView mainView = (MainView)Singleton.Instance.m_UIMgr.GetView(ViewName.Main);
        mainView.NextRewardBox();
        mainView.setGetBtnBox(true);
        Singleton.Instance.m_UIMgr.CloseView(ViewName.RewardBox);
        // The payout uses the CoinAdd attribute read at click time, not the value the component
        // showed.
        Singleton.Instance.m_GameDataMgr.m_Coin +=
            Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.CoinAdd);

    }

    void OnClickOneMore()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        if (Singleton.Instance.m_GSdk.AdAvailable("Revive", 0))
        {
            // The button stays disabled while the ad plays; the AdClose callback for "Revive"
            // enables it again.
            btn_OneMore.interactable = false;
            Singleton.Instance.m_GSdk.DisplayAd("Revive", 0);
        }
    }

    public override void OnRegister()
    {
        // The same method references must be passed to RemoveEvent in OnUnRegister so these
        // listeners are detached.
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdClose, AdCloseCallBack);

    }
    public override void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdClose, AdCloseCallBack);

    }

    void AdMoiveEndCallBack(int id, object param)
    {
        // The event payload is expected to be a JSON string that deserializes to AdsitData; only
        // the "Revive" site is handled.
        string str = (string)param;
        Debug.Log("ad");
        AdsitData _site = JsonUtility.FromJson<AdsitData>(str);
        if (_site != null)
        {
            Debug.Log("ad ok ");

            if(_site.adSite=="Revive")
            {
                Debug.Log("end ad");
                btn_OneMore.gameObject.SetActive(false);
                // A completed "Revive" ad pays one extra CoinAdd reward, hides the button and
                // replays the chest reveal.
                Singleton.Instance.m_GameDataMgr.m_Coin +=
                    Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.CoinAdd);
                _RewardBox.setOneMoreTime();
            }

        }
    }

    public void AdCloseCallBack(int id, object param)
    {
        string str = (string)param;
        AdsitData _site = JsonUtility.FromJson<AdsitData>(str);
        if (_site != null)
        {
            if (_site.adSite == "Revive")
            {
                Debug.Log("close ad");
                // Re-enables the extra-reward button when a "Revive" ad closes, including a close
                // after the ad finished.
                btn_OneMore.interactable = true;

            }
        }

    }

    public override void Exit()
    {
        GameObject.Destroy(m_RewardBoxUI.gameObject);
    }
}
