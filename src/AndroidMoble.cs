/*
 * Bridges to the current Android activity. Awake caches the activity from UnityPlayer, and Share
 * and Shake forward calls to Java methods on it, so both need Awake to have run first.
 */
using UnityEngine;

public class AndroidMoble : MonoBehaviour
{
    AndroidJavaClass jc = null;
    AndroidJavaObject jo = null;
    private void Awake()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void Share(string shareInfo)
    {
        //从Java类那儿调用ShareText把参数传过去
        string title = "this is my title";
        string content = "this is my content";
        jo.Call("ShareText", new System.Object[] { title, content });
    }

    public void Shake(long time, int power = 1)
    {
        jo.Call("Shake", new System.Object[] { time, power });
    }
}
