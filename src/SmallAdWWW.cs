/*
 * Sends the ad fetch as a GET and impression or click reports as POSTs, each through a
 * coroutine-driven WWW request. Successful response text is handed to the window-ad handler on the
 * shared singleton. Errors are only logged, so the callbacks never run for a failed request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class SmallAdWWW : MonoBehaviour {
    /// <summary>
    /// Root that GetURL appends each endpoint path to.
    /// </summary>
    private string _baseURL = "https://sdk-a.appcoachs.com/v1";

    //GET
    public void SendGet(WA_Offer offer) {
        this.StartCoroutine(Get(offer));
    }
    public IEnumerator Get(WA_Offer offer) {
        string url = GetURL(EPostType.FetchAD) + "?package_name=" + offer.package_name + "&platform=" + offer.platform;
        WWW www = new WWW(url);
        yield return www;
        if(www.error != null) {
            Debug.LogError("SmallAd Error - " + www.error);
        }
        else
        {
            Debug.Log(www.text);
            ParseCallBack(www.text, EPostType.FetchAD);
        }
        Debug.Log(url);
    }
    //POST
    public void SendPost(EPostType type, string postDataJson)
    {
        this.StartCoroutine(Post(type, postDataJson));
    }
    public IEnumerator Post(EPostType type, string postDataJson) {
        if (type == EPostType.FetchAD) yield break;//不会提交
        string url = GetURL(type);
        // The JSON body is encoded as ASCII bytes, and giving WWW a byte array makes the request a
        // POST.
        byte[] postBytes = Encoding.ASCII.GetBytes(postDataJson);
        WWW www = new WWW(url, postBytes);
        yield return www;
        if (www.error != null) {
            Debug.LogError("SmallAd Error - " + www.error);
        } else {
            Debug.Log(www.text);
            ParseCallBack(www.text, type);
        }
    }

    //通过枚举类型得到URL
    private string GetURL(EPostType type)
    {
        if (type == EPostType.FetchAD) return _baseURL + "/offer";
        if (type == EPostType.Impression) return _baseURL + "/impression";
        if (type == EPostType.Click) return _baseURL + "/click";
        return string.Empty;
    }

    //解析Json数据
    private void ParseCallBack(string str, EPostType type)
    {
        // Both branches pass the raw response text, but only the report branch also passes type,
        // so CB_Report can tell impressions from clicks.
        if(type == EPostType.FetchAD)
        {
            //根据json解析类得到SmallAdMgr类中对应的数据，请求广告部分
            Singleton.Instance.m_SmallAdMgr.m_WindowAD.CB_FetchAD(str);
            
        }
        else
        {
            //展示和点击返回部分
            Singleton.Instance.m_SmallAdMgr.m_WindowAD.CB_Report(str, type);
        }
    }
}
