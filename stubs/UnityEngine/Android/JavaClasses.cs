// Stand-in: the Java side of the Android device, the classes src reaches through AndroidJavaClass:
// com.unity3d.player.UnityPlayer (the activity) and com.cocoa.ad.game.GGame (the ad/analytics SDK).
using System;
using System.Collections;

namespace UnityEngine
{
    internal static class JavaClasses
    {
        internal const string UnityPlayer = "com.unity3d.player.UnityPlayer";
        internal const string GGame = "com.cocoa.ad.game.GGame";
        private static readonly AndroidJavaObject s_Activity = new UnityPlayerActivity();
        private static readonly AndroidJavaObject s_GGame = new GGameSdk();

        /// <summary>
        /// Only these two class names exist here, so AndroidJavaClass throws ClassNotFoundException
        /// for any other name, where on a device any class the app contains is found.
        /// </summary>
        internal static bool Exists(string className) => className == UnityPlayer || className == GGame;

        internal static object CallStatic(string className, string methodName, object[] args)
        {
            if (className == GGame && methodName == "getInstance") return s_GGame;
            if (className == GGame && methodName == "runShake")
            {
                Console.WriteLine("[vibrate] " + args[1]);
                return null;
            }
            throw new Exception("java.lang.NoSuchMethodError: no static method " + methodName + " in " + className);
        }

        internal static object GetStatic(string className, string fieldName)
        {
            if (className == UnityPlayer && fieldName == "currentActivity") return s_Activity;
            throw new Exception("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + className);
        }
    }

    /// The game's activity: ShareText and Shake.
    internal class UnityPlayerActivity : AndroidJavaObject
    {
        internal UnityPlayerActivity() : base("com.unity3d.player.UnityPlayerActivity") { }

        /// <summary>
        /// Both methods only write to the console here, where on a device the activity's own Java
        /// methods of these names run; any other method name throws NoSuchMethodError.
        /// </summary>
        internal override object Invoke(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "ShareText": Console.WriteLine("[share] " + args[0] + " " + args[1]); return null;
                case "Shake": Console.WriteLine("[vibrate] " + args[0]); return null;
                default: return base.Invoke(methodName, args);
            }
        }
    }

    /// The native ad and analytics SDK. Ads are available while the device is online; every ad
    /// shown is watched to its end. Answers reach the GameObject "GSdk" on later frames, as
    /// UnitySendMessage does.
    internal class GGameSdk : AndroidJavaObject
    {
        private AdMessenger m_Messenger;

        internal GGameSdk() : base(JavaClasses.GGame) { }

        internal override object Invoke(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "setContext":
                case "endSplashScreen":
                case "logPurchase":
                    return null;
                case "logEvent":
                    Console.WriteLine("[analytics] " + args[1] + " " + args[0]);
                    return null;
                case "adAvailable":
                    return Application.internetReachability != NetworkReachability.NotReachable;
                case "adRequest":
                    Send(new[] { "onAdAvailable" }, (string)args[0], Convert.ToInt64(args[1]));
                    return null;
                case "displayAd":
                    Console.WriteLine("[ad] " + args[0]);
                    if ((string)args[0] != "Banner") Send(new[] { "onAdPlayCompleted", "onAdClosed" }, (string)args[0], 0);
                    return null;
                case "changeSiteVisibility":
                    Console.WriteLine("[ad] " + (Convert.ToInt32(args[1]) == 0 ? "show " : "hide ") + args[0]);
                    return null;
                case "getSystemVersion": return "Android 10";
                case "appVersion": return "1.0.0";
                case "getDeviceGAID": return "00000000-0000-0000-0000-000000000000";
                default: return base.Invoke(methodName, args);
            }
        }

        /// Sends each message to "GSdk" on its own frame, starting with the next one.
        private void Send(string[] methods, string adSite, long adReqTime)
        {
            if (m_Messenger == null)
            {
                GameObject go = new GameObject("GGame");
                Object.DontDestroyOnLoad(go);
                m_Messenger = go.AddComponent<AdMessenger>();
            }
            string json = "{\"adSite\":" + System.Text.Json.JsonSerializer.Serialize(adSite) + ",\"adReqTime\":" + adReqTime + "}";
            m_Messenger.StartCoroutine(m_Messenger.Deliver(methods, json));
        }
    }

    /// Runs the SDK's deliveries on the engine's frames.
    internal class AdMessenger : MonoBehaviour
    {
        internal IEnumerator Deliver(string[] methods, string json)
        {
            foreach (string method in methods)
            {
                yield return null;
                GameObject sdk = GameObject.Find("GSdk");
                if (sdk != null) sdk.SendMessage(method, json);
            }
        }
    }
}
