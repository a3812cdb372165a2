/*
 * Resolves localized strings from the language table and, when given a Text label, switches that
 * label's font to suit the language. The current language lives in a property whose setter saves
 * it to PlayerPrefs under "language" and broadcasts UpdateLanguage. LanguageText components listen
 * for that event and refresh. GetInfo uses this property whenever no explicit language is passed.
 */
using UnityEngine;

public class GameLanguage
{
    private Language language = Language.Cn;

    public Language m_Language
    {
        get
        {
            // Every read overwrites the field with En, so m_Language reports En whatever the
            // setter last stored.
            language = Language.En;
            return language;
        }
        set

        {
            // Assigning the value already held skips both the PlayerPrefs save and the broadcast.
            if (language == value) return;

            language = value;

            PlayerPrefs.SetInt("language", (int)value);
            Singleton.Instance.m_EventMgr.DisEvent(EventName.UpdateLanguage);
        }
    }

    public SystemLanguage m_SystemLanguage;
    /// <summary>
    /// 取得多语言
    /// </summary>
    /// <param name="key">表格对应的ID</param>
    /// <returns></returns>
    public string GetInfo(int key, UnityEngine.UI.Text lbl, Language lan = Language.None)
    {
        string info = string.Empty;
        // The row is looked up by key, and each of its fields holds the text for one language.
        Td_Language.Param language = TableMgr.Instance.GetLanguage(key);

        // Language.None selects the current language. Because the getter yields En, a call such as
        // GetInfo(key, lbl) reads the EN column and loads the English font.
        Language la = lan == Language.None ? m_Language : lan;
        switch (la)
        {
            case Language.En:
                info = language.EN;
           
                // lbl may be null when only the string is wanted. In that case no font is loaded.
                if (lbl != null)
                {
                    lbl.font = Resources.Load("Font/000 ObelixPro TB") as Font;
                }
                break;
            case Language.Cn:
                info = language.CN;
        
                if (lbl != null)
                {
                    lbl.font = Resources.Load("Font/Cn") as Font;
                }
                break;
            // NL and ML have no column read here, so they return string.Empty and leave the
            // label's font unchanged.
            case Language.NL:
                break;
            case Language.FR:
                info = language.FR;
               
                if (lbl != null)
                {
                    // For FR, DE, IT, PT and XB, only keys 10010 and 10012 switch to the bold
                    // font. Every other key keeps the label's current font.
                    if (key == 10010 || key == 10012)
                    {
                        lbl.font = Resources.Load("Font/Alibaba-PuHuiTi-Bold") as Font;
                    }
                }
                break;
            case Language.DE:
                info = language.DE;
                
                if (lbl != null)
                {
                    if (key == 10010 || key == 10012)
                    {
                        lbl.font = Resources.Load("Font/Alibaba-PuHuiTi-Bold") as Font;
                    }
                }
                break;
            case Language.IT:
                info = language.IT;
               
                if (lbl != null)
                {
                    if (key == 10010||key==10012)
                    {
                        lbl.font = Resources.Load("Font/Alibaba-PuHuiTi-Bold") as Font;
                    }
                }
                break;
            case Language.ML:
                break;
            case Language.PT:
                info = language.PT;
               
                if (lbl != null)
                {
                    if (key == 10010 || key == 10012)
                    {
                        lbl.font = Resources.Load("Font/Alibaba-PuHuiTi-Bold") as Font;
                    }
                }
                break;
            case Language.XB:
                info = language.XB;
              
                if (lbl != null)
                {
                    if (key == 10010 || key == 10012)
                    {
                        lbl.font = Resources.Load("Font/Alibaba-PuHuiTi-Bold") as Font;
                    }
                }
                break;
            case Language.TW:
                info = language.TW;
              
                // TW, JP and HY all load the same font, regardless of key.
                if (lbl != null)
                {
                    lbl.font = Resources.Load("Font/mover1") as Font;
                }
                break;
            case Language.JP:
                info = language.JP;
              
                if (lbl != null)
                {
                    lbl.font = Resources.Load("Font/mover1") as Font;
                }
                break;
            case Language.HY:
                info = language.HY;
               
                if (lbl != null)
                {
                    lbl.font = Resources.Load("Font/mover1") as Font;
                }
                break;
        }
        // A language that matches no case also returns string.Empty.
        return info;
    }
}
