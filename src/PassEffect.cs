/*
 * A level-pass effect that can show the current level number, then runs an optional callback and
 * destroys itself 1.25 s after Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PassEffect : MonoBehaviour
{
    //翻新动效
    private Text lbl_Level;
    private Action m_CallBack;
    void Start()
    {
        Invoke("PassEnd", 1.25f);
    }

    /// <summary>
    /// The callback is read only when PassEnd fires, so Init has to be called before that 1.25 s
    /// timer expires. Label shows "LEVEL n", or the Chinese prefix with the Cn font; any other pass
    /// type leaves the label untouched.
    /// </summary>
    public void Init(PassType passType, Action callBack = null)
    {
        m_CallBack = callBack;

        switch (passType)
        {

            case PassType.Label:
                lbl_Level = Gutil.FindChirdInParent("lbl_Level", transform).GetComponent<Text>();
                if (Singleton.Instance.m_GameLanguage.m_Language == Language.Cn)
                {
                    lbl_Level.text = "关卡 " + Singleton.Instance.m_GameDataMgr.m_CurActionLevel;
                    lbl_Level.font = (Font)Resources.Load("Font/Cn", typeof(Font)) as Font; ;
                }
                else
                {
                    lbl_Level.text = "LEVEL " + Singleton.Instance.m_GameDataMgr.m_CurActionLevel;
                }
                break;
            default:
                break;
        }
    }

    private void PassEnd()
    {
        // The callback is optional, and the object is destroyed either way.
        if (m_CallBack != null)
        {
            m_CallBack.Invoke();
        }
        Destroy(gameObject);

    }
}
