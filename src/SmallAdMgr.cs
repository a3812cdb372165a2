/*
 * Hosts the small-ad feature. It creates a SmallAdWWW child on first access to run network
 * requests, and it owns the download, server and window-ad helpers. The ad flag, the window-ad
 * counter and the last fetched offer are kept in PlayerPrefs so they survive restarts. Init
 * prepares m_WindowAD and then triggers a single fetch.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SmallAdMgr : MonoBehaviour
{
    private SmallAdWWW smallAdWWW;
    public SmallAdWWW m_SmallAdWWW
    {
        get
        {
            if (smallAdWWW == null)
            {
                GameObject temp = new GameObject("SmallAdWWW");
                temp.transform.parent = transform;
                smallAdWWW = temp.AddComponent<SmallAdWWW>();
            }
            return smallAdWWW;
        }
    }
    private bool isSaveNetData;
    public bool m_IsSaveNetData
    {
        get
        {
            // The getter reads PlayerPrefs on every access and ignores the isSaveNetData field,
            // which only the setter writes.
            return PlayerPrefs.GetInt("isSaveNetData", 0) == 1;
        }
        set
        {
            isSaveNetData = value;
            PlayerPrefs.SetInt("isSaveNetData", isSaveNetData == true ? 1 : 0);
        }
    }
    public const int _maxWindowADNumber = 2;
    public int curWindowADNumber;
    private int windowsADIdentifier;
    public int _windowsADIdentifier
    {
        get
        {
            // Falls back to _maxWindowADNumber, which is 2, when the key has never been stored.
            windowsADIdentifier = PlayerPrefs.GetInt("windowsADIdentifier", _maxWindowADNumber);
            return windowsADIdentifier;
        }
        set
        {
            windowsADIdentifier = value;
            PlayerPrefs.SetInt("windowsADIdentifier", windowsADIdentifier);
        }
    }
    public GL_DownloadLogic m_DownLoadLogic = new GL_DownloadLogic();
    public GL_ServerCommunication m_ServerCommunication = new GL_ServerCommunication();
    public GL_WindowAD m_WindowAD = new GL_WindowAD();
    public string m_CurpachageName = string.Empty;

    private bool isInit;

    public void Init()
    {
        m_WindowAD.Init();
        GetFeched();
    }
    public void GetFeched()
    {
        // isInit limits the fetch to once per instance, so later GetFeched calls skip it, even
        // though Init still re-runs m_WindowAD.Init.
        if (!isInit) m_WindowAD.GetFetchAd();
        isInit = true;
    }

    public void StartCoroutine(Action<string> action)
    {
        StartCoroutine(action);
    }
    public void CreateSmallAd(GameObject parent)
    {
        GameObject prefab = Gutil.InstanceGameObject("SmallAd/SmallAd", parent);
        SmallAdItem smallAdItem = prefab.AddComponent<SmallAdItem>();
        smallAdItem.Init();
    }

    /// <summary>
    /// Stores the offer under four keys and sets the flag, so GetSaveNetData can rebuild the offer
    /// in a later session.
    /// </summary>
    public void SaveNetData(WA_CB_Offer netData)
    {
        m_IsSaveNetData = true;
        PlayerPrefs.SetInt("netOfferId", netData.offer_id);
        PlayerPrefs.SetString("netOfferName", netData.offer_name);
        PlayerPrefs.SetString("netClickUrl", netData.click_url);
        PlayerPrefs.SetString("netCreativeUrl", netData.creative_url);
    }

    public WA_CB_Offer GetSaveNetData()
    {
        // Keys that were never written come back as PlayerPrefs defaults, and m_IsSaveNetData
        // tells whether SaveNetData has run.
        return new WA_CB_Offer
        {
            offer_id = PlayerPrefs.GetInt("netOfferId"),
            offer_name = PlayerPrefs.GetString("netOfferName"),
            click_url = PlayerPrefs.GetString("netClickUrl"),
            creative_url = PlayerPrefs.GetString("netCreativeUrl"),
        };
    }
}
