// Stand-in: the cross-promotion ad SDK (GL_WindowAD, GL_ServerCommunication, GL_DownloadLogic,
// WA_Offer, WA_CB_Offer, EPostType, SmallAdItem). Plain: it opens no connection and fetches no
// offer, so the game's SmallAdWWW requests are never sent by it.
using UnityEngine;

/// Kinds of request the SDK reports to its server.
public enum EPostType { FetchAD, Impression, Click }

/// An offer request: the app asking and its platform.
public class WA_Offer
{
    public string package_name;
    public string platform;
}

/// An offer answer from the SDK's server.
public class WA_CB_Offer
{
    public int offer_id;
    public string offer_name;
    public string click_url;
    public string creative_url;
}

/// The interstitial cross-promotion window. Fetches nothing here.
public class GL_WindowAD
{
    public void Init() { }
    public void GetFetchAd() { }
    public void CB_FetchAD(string json) { }
    public void CB_Report(string json, EPostType type) { }
}

public class GL_ServerCommunication { }

public class GL_DownloadLogic { }

/// The small ad shown on the menus. With no offer fetched it shows nothing more than its prefab.
public class SmallAdItem : MonoBehaviour
{
    public void Init() { }
}
