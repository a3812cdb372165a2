/*
 * Shows the consent screen from a prefab with three pages found by name. On Page1, Play is enabled
 * only while both the privacy and data toggles are on, and the privacy button swaps to Page2 until
 * Back is pressed. On Page3 the accept button flips okBool, which drives the check images and the
 * OK button, and OK takes the same path as Play: close the view, start the game the first time,
 * then save consent.
 */
using UnityEngine;
using UnityEngine.UI;

public class GdprView : ViewBase
{
    private GameObject m_GdprUI;
    private GameObject m_Page1;
    private Toggle toggle_ProvacyPolicy;
    private Image spr_ProvacyPolicy;
    private Image spr_ProvacyPolicyBg;
    private Button btn_PrivacyPolicy;

    private Toggle toggle_Data;
    private Image spr_Data;
    private Image spr_DataBg;
    private Button btn_Play;


    private GameObject m_Page2;
    private Button btn_Back;

    private GameObject m_Page3;
    private Button select_btn;
    private Button ok_btn;
    private GameObject select;
    private GameObject unSelect;
    /// <summary>
    /// True in Init, so OK starts enabled; each accept tap flips it.
    /// </summary>
    private bool okBool;


    public override void Init()
    {
        m_GdprUI = Gutil.InstanceGameObject("UI/GdprUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        m_Page1 = Gutil.FindChirdInParent("Page1", m_GdprUI.transform);
        toggle_ProvacyPolicy = Gutil.FindChirdInParent("toggle_ProvacyPolicy", m_Page1.transform).GetComponent<Toggle>();
        toggle_ProvacyPolicy.onValueChanged.AddListener(OnProvacyPolicyChange);

        btn_PrivacyPolicy = Gutil.FindChirdInParent("btn_PrivacyPolicy", m_Page1.transform).GetComponent<Button>();
        btn_PrivacyPolicy.onClick.AddListener(OnClickPrivacyPolicy);

        toggle_Data = Gutil.FindChirdInParent("toggle_Data", m_Page1.transform).GetComponent<Toggle>();
        toggle_Data.onValueChanged.AddListener(OnDataChange);

        btn_Play = Gutil.FindChirdInParent("btn_Play", m_Page1.transform).GetComponent<Button>();
        btn_Play.onClick.AddListener(OnClickPlay);

        m_Page2 = Gutil.FindChirdInParent("Page2", m_GdprUI.transform);
        btn_Back = Gutil.FindChirdInParent("btn_Back", m_GdprUI.transform).GetComponent<Button>();
        btn_Back.onClick.AddListener(OnClickBack);

        m_Page3 = Gutil.FindChirdInParent("Page3", m_GdprUI.transform);

        okBool = true;

        select_btn = Gutil.FindChirdInParent("acceptBtn", m_GdprUI.transform).GetComponent<Button>();
        select_btn.onClick.AddListener(OnClickSelect);

        ok_btn = Gutil.FindChirdInParent("okBtn", m_GdprUI.transform).GetComponent<Button>();
        ok_btn.onClick.AddListener(OnClickOK);

        select = Gutil.FindChirdInParent("selectImage" , select_btn.gameObject.transform);
        unSelect = Gutil.FindChirdInParent("unselectImage " , select_btn.gameObject.transform);
    }

    public override void Exit()
    {
        GameObject.Destroy(m_GdprUI);
    }

    /// <summary>
    /// Ignores its argument and reads both toggles, so a change to either one sets Play from the
    /// two states together; an enabled button has its material cleared, a disabled one is greyed.
    /// </summary>
    private void OnProvacyPolicyChange(bool state)
    {
        if (toggle_ProvacyPolicy.isOn && toggle_Data.isOn)
        {
            btn_Play.interactable = true;
            btn_Play.GetComponent<Image>().material = null;
        }
        else
        {
            btn_Play.interactable = false;
            Gutil.SetColorGrey(btn_Play.GetComponent<Image>());
        }
    }
    /// <summary>
    /// Same rule as OnProvacyPolicyChange, so the order in which the toggles change makes no
    /// difference.
    /// </summary>
    private void OnDataChange(bool state)
    {

        if (toggle_ProvacyPolicy.isOn && toggle_Data.isOn)
        {
            btn_Play.interactable = true;
            btn_Play.GetComponent<Image>().material = null;
        }
        else
        {
            btn_Play.interactable = false;
            Gutil.SetColorGrey(btn_Play.GetComponent<Image>());
        }
    }
    private void OnClickBack()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        m_Page2.SetActive(false);
        m_Page1.SetActive(true);
    }
    /// <summary>
    /// The view closes first; m_IsGdpr is read before it is set, so InitLaunch runs only on the
    /// first acceptance and later calls just close the view.
    /// </summary>
    private void OnClickPlay()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Gdpr);
        if (!Singleton.Instance.m_GameDataMgr.m_IsGdpr)
        {
            Singleton.Instance.InitLaunch();
        }
        Singleton.Instance.m_GameDataMgr.m_IsGdpr = true;
    }
    private void OnClickPrivacyPolicy()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        m_Page2.SetActive(true);
        m_Page1.SetActive(false);
    }

    private void OnClickSelect()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // The select image follows okBool and the unselect image shows its opposite; OK is
        // clickable with a yellow sprite when true and blocked with a grey one when false.
        okBool = !okBool;
        select.SetActive(okBool);
        unSelect.SetActive(!okBool);
        ok_btn.interactable = okBool;
        if (okBool)
        {
            ok_btn.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_yellow");
        }
        else
        {
            ok_btn.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_grey");
        }

    }
    /// <summary>
    /// Uses the Play path so both pages share the same consent and launch steps.
    /// </summary>
    private void OnClickOK()
    {
        OnClickPlay();
    }
}
