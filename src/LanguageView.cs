/*
 * Shows a language picker with twelve toggles, previews the checked language on the title and OK
 * labels, and stores it in the game-wide language setting when OK is clicked. Init must run first:
 * it instantiates the prefab under the UI canvas, looks up the children by name, wires all toggles
 * to one shared handler and preselects the toggle for the current language. OnValueChange writes
 * only the view's own m_Language, so the global setting changes only in OnClickOk or OnClickClose.
 * Both of those also replace this view with a new main view. Exit destroys the instantiated prefab
 * root.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageView : ViewBase
{
	GameObject m_LanguageUI;

	Button btn_Close;
	Button btn_Ok;
	Toggle toggle_Cn;
	Toggle toggle_En;
	Toggle toggle_NL;
	Toggle toggle_FR;
	Toggle toggle_DE;
	Toggle toggle_IT;
	Toggle toggle_ML;
	Toggle toggle_PT;
	Toggle toggle_XB;
	Toggle toggle_TW;
	Toggle toggle_JP;
	Toggle toggle_HY;
    Text lbl_Title;
    Text lbl_Ok;

    /// <summary>
    /// Language being previewed; it starts as Cn and is copied into the global setting only when
    /// the view is confirmed.
    /// </summary>
    Language m_Language=Language.Cn;

    public string GetUIPerfabPath
    {
        get { return "UI/LanguageUI"; }
    }

    public override void Init()
	{
        m_LanguageUI = Gutil.InstanceGameObject(GetUIPerfabPath, Singleton.Instance.m_UIMgr.GetCanvas().gameObject);

        // Each lookup relies on a child with this exact object name existing somewhere under the
        // instantiated prefab root.
        btn_Ok = Gutil.FindChirdInParent("btn_Ok", m_LanguageUI.transform).GetComponent<Button>();
        btn_Ok.onClick.AddListener(OnClickOk);

        toggle_Cn = Gutil.FindChirdInParent("toggle_Cn", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_En = Gutil.FindChirdInParent("toggle_En", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_NL = Gutil.FindChirdInParent("toggle_NL", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_FR = Gutil.FindChirdInParent("toggle_FR", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_DE = Gutil.FindChirdInParent("toggle_DE", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_IT = Gutil.FindChirdInParent("toggle_IT", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_ML = Gutil.FindChirdInParent("toggle_ML", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_PT = Gutil.FindChirdInParent("toggle_PT", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_XB = Gutil.FindChirdInParent("toggle_XB", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_TW = Gutil.FindChirdInParent("toggle_TW", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_JP = Gutil.FindChirdInParent("toggle_JP", m_LanguageUI.transform).GetComponent<Toggle>();
        toggle_HY = Gutil.FindChirdInParent("toggle_HY", m_LanguageUI.transform).GetComponent<Toggle>();
        // All twelve toggles share one handler that does not care which toggle fired and rescans
        // them all, so it runs both when a toggle turns on and when one turns off.
        toggle_Cn.onValueChanged.AddListener(OnValueChange);
        toggle_En.onValueChanged.AddListener(OnValueChange);
        toggle_NL.onValueChanged.AddListener(OnValueChange);
        toggle_FR.onValueChanged.AddListener(OnValueChange);
        toggle_DE.onValueChanged.AddListener(OnValueChange);
        toggle_IT.onValueChanged.AddListener(OnValueChange);
        toggle_ML.onValueChanged.AddListener(OnValueChange);
        toggle_PT.onValueChanged.AddListener(OnValueChange);
        toggle_XB.onValueChanged.AddListener(OnValueChange);
        toggle_TW.onValueChanged.AddListener(OnValueChange);
        toggle_JP.onValueChanged.AddListener(OnValueChange);
        toggle_HY.onValueChanged.AddListener(OnValueChange);
        lbl_Title = Gutil.FindChirdInParent("lbl_Title", m_LanguageUI.transform).GetComponent<Text>();
        lbl_Ok = Gutil.FindChirdInParent("lbl_Ok", m_LanguageUI.transform).GetComponent<Text>();
        // Preselects the toggle for the stored language; a language matching no case leaves the
        // toggles as the prefab set them and m_Language at Cn.
        switch (Singleton.Instance.m_GameLanguage.m_Language)
        {
            case Language.Cn:
                {
                    // Setting isOn raises onValueChanged only when the value actually changes, so
                    // the explicit call in each case refreshes the labels even if the prefab
                    // already had that toggle on.
                    toggle_Cn.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.En:
                {
                    toggle_En.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.NL:
                {
                    toggle_NL.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.FR:
                {
                    toggle_FR.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.DE:
                {
                    toggle_DE.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.IT:
                {
                    toggle_IT.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.ML:
                {
                    toggle_ML.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.PT:
                {
                    toggle_PT.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.XB:
                {
                    toggle_XB.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.TW:
                {
                    toggle_TW.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.JP:
                {
                    toggle_JP.isOn = true;
                    OnValueChange(true);
                    break;
                }
            case Language.HY:
                {
                    toggle_HY.isOn = true;
                    OnValueChange(true);
                    break;
                }
        }
    }

	public override void Exit()
	{
        // Removes the whole instantiated picker, including the toggles and the button whose
        // listeners Init added.
        Object.Destroy(m_LanguageUI);
    }

    /// <summary>
    /// The state argument is not read; the toggles are checked in a fixed order and each later
    /// match overwrites an earlier one, so if En and JP were both on, JP would win. If none is on,
    /// m_Language keeps its previous value.
    /// </summary>
    void OnValueChange(bool state)
    {
        if (toggle_Cn.isOn)
        {
            m_Language = Language.Cn;
        }
        if (toggle_En.isOn)
        {
            m_Language = Language.En;
        }
        if (toggle_NL.isOn)
        {
            m_Language = Language.NL;
        }
        if (toggle_FR.isOn)
        {
            m_Language = Language.FR;
        }
        if (toggle_DE.isOn)
        {
            m_Language = Language.DE;
        }
        if (toggle_IT.isOn)
        {
            m_Language = Language.IT;
        }
        if (toggle_ML.isOn)
        {
            m_Language = Language.ML;
        }
        if (toggle_PT.isOn)
        {
            m_Language = Language.PT;
        }
        if (toggle_XB.isOn)
        {
            m_Language = Language.XB;
        }
        if (toggle_TW.isOn)
        {
            m_Language = Language.TW;
        }
        if (toggle_JP.isOn)
        {
            m_Language = Language.JP;
        }
        if (toggle_HY.isOn)
        {
            m_Language = Language.HY;
        }
        // Text ids 10012 and 10010 are fetched in the previewed language, not the stored one, so
        // the picker shows its own labels in the language being chosen.
        lbl_Ok.text = Singleton.Instance.m_GameLanguage.GetInfo(10012, lbl_Ok,m_Language);
        lbl_Title.text = Singleton.Instance.m_GameLanguage.GetInfo(10010, lbl_Title,m_Language);
    }

    void OnClickOk()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // Only here and in OnClickClose does the previewed choice reach the shared setting; it is
        // written before the view is closed and the main view is created.
        Singleton.Instance.m_GameLanguage.m_Language = m_Language;
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Language);
        Singleton.Instance.m_UIMgr.Show(ViewName.Main, new MainView());
    }

	void OnClickClose()
	{
        // Same steps as OnClickOk, so closing also keeps the previewed language instead of
        // restoring the one the view opened with.
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_GameLanguage.m_Language = m_Language;
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Language);
        Singleton.Instance.m_UIMgr.Show(ViewName.Main, new MainView());
    }

}
