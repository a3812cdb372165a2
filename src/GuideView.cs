/*
 * Shows one tutorial panel from the "UI/GuideUI" prefab, chosen by the guide type passed to the
 * constructor. The constructor stores the type and, for types 2 and 4 through 8, a target object
 * and an upgrade button used to place a pointing hand. Init instantiates the prefab, hides the
 * first four panels, shifts title texts for the current language, then activates and wires the
 * panel for that type. OK buttons play a sound and close the view through the UI manager, and some
 * start the next guide through the build manager. Player slowPersent is set to 0 when the view is
 * constructed and back to 1 in Exit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideView : ViewBase
{
    GameObject m_GuideUI;
    GameObject guide1;
    Text text_Guide1;
    GameObject guide2;
    Text text_Guide2;
    GameObject guide3;
    Text text_Guide3;
    /// <summary>
    /// Selects which panel Init shows; 1 and 3 have their own panels, 2 and 4 through 8 share
    /// guide2, 9 uses guide9.
    /// </summary>
    int guideType;
    Button btn_OKGuide1;
    Button btn_OKGuide3;
    GameObject hand_Guide3;
    GameObject Image_guide3;

    GameObject guide4;
    GameObject hand_Guide4;
    Button btn_OKGuide4;
    GameObject Image_guide4;

    GameObject guide9;
    Button btn_OkGuide9;

    GameObject m_Targent = null;
    GameObject m_Btn_Upgrade = null;
    public GuideView(int guideType, GameObject targent = null, GameObject btn_Upgrade = null)
    {
        this.guideType = guideType;
        // Set to 0 as soon as the view is constructed; Exit restores it to 1.
        Singleton.Instance.m_SceneBuild.m_Player.slowPersent = 0;
        if (guideType == 2 || guideType == 4 || guideType == 5 || guideType == 6 || guideType == 7 || guideType == 8)
        {
            // Only these types point the hand at something, so other types leave both fields null.
            m_Targent = targent;
            m_Btn_Upgrade = btn_Upgrade;
        }
    }

    public override void Init()
    {
        m_GuideUI = Gutil.InstanceGameObject("UI/GuideUI", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        guide1 = Gutil.FindChirdInParent("guide1", m_GuideUI.transform);
        text_Guide1 = Gutil.FindChirdInParent("Title_Text", guide1.transform).GetComponent<Text>();

        guide2 = Gutil.FindChirdInParent("guide2", m_GuideUI.transform);
        text_Guide2 = Gutil.FindChirdInParent("Title_Text_2", m_GuideUI.transform).GetComponent<Text>();

        guide3 = Gutil.FindChirdInParent("guide3", m_GuideUI.transform);
        Image_guide3 = Gutil.FindChirdInParent("Image_guide3", m_GuideUI.transform);
        text_Guide3 = Gutil.FindChirdInParent("Title_Text_3", m_GuideUI.transform).GetComponent<Text>();

        guide4 = Gutil.FindChirdInParent("guide4", m_GuideUI.transform);
        Image_guide4 = Gutil.FindChirdInParent("Image_guide4", m_GuideUI.transform);

        guide9 = Gutil.FindChirdInParent("guide9", m_GuideUI.transform);
        // Panels start hidden so only the one chosen below is visible.
        guide1.SetActive(false);
        guide2.SetActive(false);
        guide3.SetActive(false);
        guide4.SetActive(false);

        // Language offsets are applied before any panel is shown.
        changeUI();

        if (guideType == 1)
        {
            guide1.SetActive(true);
            InitGuide1();
        }
        else if (guideType == 2 || guideType == 4 || guideType == 5 || guideType == 6 || guideType == 7 || guideType == 8)
        {
            guide2.SetActive(true);
            if (guideType == 4 || guideType == 5 || guideType == 6 || guideType == 7 || guideType == 8)
            {
                // For these types the hand sits on the upgrade button, so the guide3 image is
                // hidden.
                Image_guide3.gameObject.SetActive(false);
            }
            InitGuide2();
        }
        else if (guideType == 3)
        {
            guide3.SetActive(true);
            InitGuide3();
        }
        else if (guideType == 6)
        {
            guide4.SetActive(true);
            Image_guide4.SetActive(false);
            InitGuide4();
        }
        else if (guideType == 9)
        {
            guide9.SetActive(true);
            InitGuide9();
        }
    }

    void InitGuide1()
    {
        btn_OKGuide1 = Gutil.FindChirdInParent("btn_ok", guide1.transform).GetComponent<Button>();
        btn_OKGuide1.onClick.AddListener(OnClickOkGuide1);
    }

    void OnClickOkGuide1()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        CloseGuideView();
    }

    void InitGuide3()
    {
        btn_OKGuide3 = Gutil.FindChirdInParent("btn_ok", guide3.transform).GetComponent<Button>();
        btn_OKGuide3.onClick.AddListener(OnClickOkGuide2);
    }

    void OnClickOkGuide2()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        CloseGuideView();

        // After this panel closes, guide 8 starts on the GamePlay view's change-view button if
        // PlayerPrefs "BuildGuide3" equals 1.
        if (PlayerPrefs.GetInt("BuildGuide" + 3, 0) == 1)
        {
            GamePlayView m_GamePlayView = ((GamePlayView)Singleton.Instance.m_UIMgr.GetView(ViewName.GamePlay));
            Singleton.Instance.m_GameMgr.m_BuildMgr.InitGuide(8, null, m_GamePlayView.btn_ChangeView.gameObject);
        }
    }

    void InitGuide2()
    {
        hand_Guide3 = Gutil.FindChirdInParent("Mask_guide3", guide2.transform);
        if (guideType == 2)
        {
            // Type 2 points at a world object, so its position is converted into canvas space.
            MoveHand(m_Targent.transform.position, hand_Guide3);
        }
        else
        {
            // Other types point at a UI button, so its position is copied directly.
            hand_Guide3.transform.position = m_Btn_Upgrade.transform.position;
        }
    }

    //转换UI坐标
    public void MoveHand(Vector3 v3, GameObject obj)
    {
        // Places the object by anchored position relative to the canvas rect, using the
        // world-to-UI conversion.
        obj.GetComponent<RectTransform>().anchoredPosition = Gutil.ConvertWorldToUI(v3, Singleton.Instance.m_UIMgr.GetCanvas().GetComponent<RectTransform>());
    }

    void InitGuide4()
    {
        hand_Guide4 = Gutil.FindChirdInParent("Mask_guide4", guide4.transform);
        btn_OKGuide4 = Gutil.FindChirdInParent("btn_ok", guide4.transform).GetComponent<Button>();
        btn_OKGuide4.onClick.AddListener(OnClickOKGuide4);
    }

    void InitGuide9()
    {
        btn_OkGuide9 = Gutil.FindChirdInParent("btn_ok", guide9.transform).GetComponent<Button>();
        btn_OkGuide9.onClick.AddListener(OnClickOKGuide9);
    }

    void OnClickOKGuide4()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        CloseGuideView();
    }

    void OnClickOKGuide9()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        // This button does not close the view itself; it runs DoGuide and then starts guide 3 with
        // no target or button.
        Singleton.Instance.m_GameMgr.m_BuildMgr.DoGuide();
        Singleton.Instance.m_GameMgr.m_BuildMgr.InitGuide(3, null, null);
    }

    //关闭引导UI
    void CloseGuideView()
    {
        Singleton.Instance.m_UIMgr.CloseView(ViewName.Guide);
    }

    public override void Exit()
    {
        // Restores the value set to 0 in the constructor before the panel is destroyed.
        Singleton.Instance.m_SceneBuild.m_Player.slowPersent = 1;
        GameObject.Destroy(m_GuideUI.gameObject);
    }

    void changeUI()
    {
        // Each language sets its own vertical title offsets with x fixed at 1.525; En, HY and any
        // language not listed keep the prefab positions.
        switch (Singleton.Instance.m_GameLanguage.m_Language)
        {
            case Language.Cn:
                text_Guide1.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -170);
                text_Guide2.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -160);
                text_Guide3.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -161);
                break;

            case Language.FR:
                text_Guide2.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -100);
                text_Guide3.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -152);
                break;

            case Language.DE:
                text_Guide2.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -124);
                text_Guide3.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -112);
                break;

            case Language.IT:
                text_Guide2.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -100);
                text_Guide3.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -150);
                break;

            case Language.PT:
                text_Guide3.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -150);
                break;

            case Language.XB:
                text_Guide2.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -123);
                text_Guide3.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -118);
                break;

            case Language.TW:
                text_Guide1.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -170);
                text_Guide2.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -113);
                text_Guide3.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -106);
                break;
            case Language.JP:
                text_Guide1.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -160);
                break;

            case Language.HY:
                break;
            case Language.En:
                break;
        }
    }
}
