/*
 * Wraps a Java ad and analytics SDK for the game. Init must run first: it gets the SDK object
 * through getInstance, hands it the current Unity activity, and stores both, because every other
 * call goes through jo or jc. Ad requests, availability checks, displays, event logging and
 * purchase logging are forwarded to Java. The Java side calls back the private on... methods,
 * which log and rebroadcast each callback through the shared event manager with its string payload
 * unchanged.
 */
using UnityEngine;
using System;

public class GSdk : MonoBehaviour
{
    AndroidJavaClass jc = null;
    AndroidJavaObject jo = null;
    AndroidJavaClass unityActivity = null;
    AndroidJavaObject currentActivity = null;
    public void Init()
    {

        // Exceptions are only logged here, which can leave jo null. Only the three getters at the
        // end check jo and fall back to fixed defaults.
        try
        {
            Debug.Log("Init");
            jc = new AndroidJavaClass("com.cocoa.ad.game.GGame");
            if (jc == null)
            {

                Debug.Log("jc == null");
            }
            else
            {
                Debug.Log(jc);
            }
            jo = jc.CallStatic<AndroidJavaObject>("getInstance");
            if (jo == null)
            {

                Debug.Log("jo == null");
            }
            else
            {
                Debug.Log(jo);
            }
            unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            currentActivity = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");

            jo.Call("setContext", currentActivity);
        }
        catch (Exception e)
        {

            Debug.LogError("SdkError --" + e);
        }




    }

    public void AdRequest(string adSite, long timeCount = 0)
    {
        Debug.Log("<color=#4FF626>AdRequest</color>--" + adSite);
        jo.Call("adRequest", adSite, timeCount);
    }

    /// <summary>
    /// Returns false without asking Java when Gutil.IsInternet reports no connection. Only adSite
    /// is sent, and timeCount is ignored.
    /// </summary>
    public bool AdAvailable(string adSite, long timeCount = 0)
    {
        if (!Gutil.IsInternet())
        {
            return false;
        }
        bool result = jo.Call<bool>("adAvailable", adSite);
        Debug.Log("<color=#4FF626>AdAvailable</color>--" + adSite + result);
        return result;
    }

    /// <summary>
    /// Logs a DisplayAd event for the site before asking Java to show it. timeCount is not passed
    /// on.
    /// </summary>
    public void DisplayAd(string adSite, long timeCount = 0)
    {
        MyEvent(adSite, "DisplayAd");
        Debug.Log("<color=#4FF626>DisplayAd</color>--" + adSite);
        jo.Call("displayAd", adSite);
    }

    public void EndSplashScreen()
    {
        Debug.Log("<color=#4FF626>EndSplashScreen</color>--");
        jo.Call("endSplashScreen");
    }


    //AP回调
    void onAdAvailable(string param)
    {
        // Called back from the Java side by method name, so these names must match what the SDK
        // sends. Singleton's AdRequestCallBack parses this payload as AdsitData JSON.
        Debug.Log("onAdAvailable---" + param);
        Singleton.Instance.m_EventMgr.DisEvent(EventName.AdRequestCallBack, param);
    }
    void onAdClicked(string param)
    {
        Debug.Log("onAdClicked---" + param);
        Singleton.Instance.m_EventMgr.DisEvent(EventName.AdClick, param);
    }

    void onAdClosed(string param)
    {
        // When music is on, the background source is set straight to volume 1. When music is off,
        // its volume is left unchanged.
        if (Singleton.Instance.m_GameDataMgr.m_MusicOpen)
        {
            Singleton.Instance.m_MusicMgr.m_AudioSource.volume = 1;
        }
        MyEvent(param, "OnAdClose");
        Debug.Log("onAdClosed---" + param);
        Singleton.Instance.m_EventMgr.DisEvent(EventName.AdClose, param);
    }

    void onAdImpressed(string param)
    {
        Debug.Log("onAdImpressed---" + param);
        MyEvent(param, "onAdImpressed");
        Singleton.Instance.m_EventMgr.DisEvent(EventName.AdImpressed, param);
    }

    void onAdPlayCompleted(string param)
    {
        Debug.Log("onAdPlayCompleted---" + param);
        MyEvent(param, "onAdCompleted");
        Singleton.Instance.m_EventMgr.DisEvent(EventName.AdMoiveEnd, param);
        // All TimeUtil timers are cancelled right after the AdMoiveEnd listeners have run.
        Singleton.Instance.m_TimeUtil.CancelTimerAll();
    }

    void onExitGame()
    {
        Application.Quit();
    }

    //震动
    public void Shake(long time, int power = 1)
    {
        // Unlike the other calls, shaking goes through the static runShake on jc and passes the
        // activity explicitly. Errors are only logged.
        try
        {
            jc.CallStatic("runShake", currentActivity, time, power);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void MyEvent(string eventName, string eventType)
    {
        Debug.Log("MyEvent ==================== Type - " + eventType + " Name -- " + eventName);
        jo.Call("logEvent", eventName, eventType);
    }

    public void LogPurchase(string pid, string type, float price, string currency)

    {


        Debug.Log("Pid -- " + pid + " Type -- " + type + " Price -- " + price + " Currency -- " + currency);
        jo.Call("logPurchase", pid,type,price,currency);

    }

    public void setAdsiteVisible(string adSiteStr, bool b)
    {
        // true is sent as 0 and false as 1 to changeSiteVisibility.
        int visible = b ? 0 : 1;
        jo.Call("changeSiteVisibility", adSiteStr, visible);
    }

    public string GetSystemVersion()
    {
        // This fixed default is returned when Init left jo null. The next two getters follow the
        // same pattern.
        string ver = "android 4.3.0";
        if (jo != null)
        {
            ver = jo.Call<string>("getSystemVersion");
        }
        return ver;
    }
    public string GetAppVersion()
    {
        string ver = "1.0.0";
        if (jo != null)
        {
            ver = jo.Call<string>("appVersion");
        }
        return ver;
    }

    public string GetDeviceGAID()
    {
        string id = "deviceid0xsddfsfuwe";
        if (jo != null)
        {
            id = jo.Call<string>("getDeviceGAID");
        }
        return id;
    }


}
