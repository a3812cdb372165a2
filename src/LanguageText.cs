using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a UI Text showing the table string for key. Awake fills it once and subscribes to
/// UpdateLanguage, whose callback repeats the lookup and font change. OnDestroy removes that same
/// handler.
/// </summary>
public class LanguageText : MonoBehaviour
{
    /// <summary>
    /// 表格里的ID
    /// </summary>
    public int key;

    /// <summary>
    /// 文字
    /// </summary>
    private Text text;

    private void Awake()
    {
        text = GetComponent<Text>();
        // Without a Text component nothing is subscribed, and the key's string is never shown.
        if (text != null)
        {            
            text.text = Singleton.Instance.m_GameLanguage.GetInfo(key, text);

            //注册更新显示语言
            Singleton.Instance.m_EventMgr.AddEvent(EventName.UpdateLanguage, UpdateLanguageCallBack);
        }
        else
        {            
            Debug.LogWarning("Language Warning Text is Null");
        }
    }

    private void OnDestroy()
    {
        //卸载
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.UpdateLanguage, UpdateLanguageCallBack);
    }

    //更新语言
    private void UpdateLanguageCallBack(int id, object param)
    {
        text.text = Singleton.Instance.m_GameLanguage.GetInfo(key, text);
    }
}
