/*
 * Shows a guide overlay whose Ok button plays a sound, switches the game state to Gaming and
 * closes the view. MoveMask lets other code place the Mask object over the screen position of a
 * world point. changeUI shifts the title for some languages.
 */
using UnityEngine;
using UnityEngine.UI;

public class DogGuideView : ViewBase
{
    private GameObject m_GogGuideUI;
    private Button btn_ok;
    private GameObject Mask;
    private GameObject title;
    private Text text_Title;

    public override void Init()
    {
        m_GogGuideUI = Gutil.InstanceGameObject("UI/DogGuideUi", Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
        btn_ok = Gutil.FindChirdInParent("btn_ok", m_GogGuideUI.transform).GetComponent<Button>();
        btn_ok.onClick.AddListener(OnClickOK);
        Mask = Gutil.FindChirdInParent("Mask", m_GogGuideUI.transform);
        title = Gutil.FindChirdInParent("Title", m_GogGuideUI.transform);
        // Title_Text is searched under Title, so it must stay a child of that object.
        text_Title = Gutil.FindChirdInParent("Title_Text", title.transform).GetComponent<Text>();
        changeUI();
    }
    
    private void OnClickOK()
    {
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Gaming;
        Singleton.Instance.m_UIMgr.CloseView(ViewName.DogGuide);
    }

    public void MoveMask(Vector3 v3)
    {
        // Converts the world point into the canvas RectTransform's coordinates and uses them as
        // the Mask's anchored position.
        Mask.GetComponent<RectTransform>().anchoredPosition = Gutil.ConvertWorldToUI(v3, Singleton.Instance.m_UIMgr.GetCanvas().GetComponent<RectTransform>());
    }

    public override void Exit()
    {
        Object.Destroy(m_GogGuideUI);
    }

    private void changeUI()
    {
        switch (Singleton.Instance.m_GameLanguage.m_Language)
        {
            case Language.Cn:
                {
                    
                }
                break;
            case Language.FR:
                {
                    // Only FR and PT move the title down, to -121 and -111. Every other case
                    // leaves the prefab layout as it is.
                    text_Title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,-121f);
                }
                break;
            case Language.DE:
                {
                    
                }
                break;
            case Language.IT:
                {
                    
                }
                break;
            case Language.PT:
                {
                    text_Title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -111f);
                }
                break;
            case Language.XB:
                {
                  
                }
                break;
            case Language.TW:
                break;
            default:
                break;
        }
    }
}
