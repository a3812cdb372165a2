/*
 * Shows a guide popup from a prefab on the UI canvas. Pressing OK sets the game state back to
 * Gaming and closes the view. MoveMask places the Mask element over a world position by converting
 * that position into coordinates relative to the canvas. changeUI adjusts the title block per
 * language.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RabGuideView : ViewBase
{
    GameObject m_RabGuideUI;
    Button btn_ok;
    GameObject Mask;
    GameObject title;
    Text text_Title;
      public RabGuideView()
    {

    }
    public override void Init()
    {
        m_RabGuideUI = Gutil.InstanceGameObject("UI/RabGuideUi", Singleton.Instance.m_UIMgr.GetCanvas().gameObject );
        btn_ok = Gutil.FindChirdInParent("btn_ok", m_RabGuideUI.transform).GetComponent<Button>();
        btn_ok.onClick.AddListener( OnClickOK );
        Mask = Gutil.FindChirdInParent("Mask", m_RabGuideUI.transform);
        title = Gutil.FindChirdInParent("Title", m_RabGuideUI.transform);
        // Title_Text is searched under the Title object, not under the popup root.
        text_Title= Gutil.FindChirdInParent("Title_Text", title.transform).GetComponent<Text>();
        changeUI();
    }

     
    void OnClickOK()
    {
        // The state is set to Gaming before the view closes.
        Singleton.Instance.m_GameMgr.m_GameState = GameState.Gaming;
        Singleton.Instance.m_MusicMgr.PlayerSoundNormal();
        Singleton.Instance.m_UIMgr.CloseView(ViewName.RabbitGuide); 
    }


    /// <summary>
    /// Takes a world-space point, converts it relative to the canvas RectTransform and assigns the
    /// result as the mask's anchoredPosition.
    /// </summary>
    public void MoveMask(Vector3 v3)
    {
        Mask.GetComponent<RectTransform>().anchoredPosition = Gutil.ConvertWorldToUI(v3, Singleton.Instance.m_UIMgr.GetCanvas().GetComponent<RectTransform>());
    }

    public override void Exit()
    {
        UnityEngine.Object.Destroy(m_RabGuideUI);
    }
    /// <summary>
    /// FR, IT and XB resize and move the whole title block and shift its text. Cn and TW only shift
    /// the text. DE, PT, JP, HY and En keep the prefab layout, as does any language with no case.
    /// </summary>
    void changeUI()
    {

        switch (Singleton.Instance.m_GameLanguage.m_Language)
        {
            case Language.Cn:
                {
                    text_Title.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f,-166);
                    break;
                }
            case Language.FR:
                {
                    title.GetComponent<RectTransform>().sizeDelta = new Vector2(688.0f, 500.0f);
                    title.GetComponent<RectTransform>().anchoredPosition = new Vector2(-206, -288);
                    text_Title.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -95);
                    break;
                }
            case Language.DE:
                {
                    break;
                }
            case Language.IT:
                {
                    text_Title.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -66);
                    title.GetComponent<RectTransform>().sizeDelta = new Vector2(688.0f, 550f);
                    title.GetComponent<RectTransform>().anchoredPosition = new Vector2(-206, -288);
                    break;
                }
            case Language.PT:
                {

                    break;
                }
            case Language.XB:
                {
                    text_Title.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -96f);
                    title.GetComponent<RectTransform>().sizeDelta = new Vector2(688.0f, 500.0f);
                    title.GetComponent<RectTransform>().anchoredPosition = new Vector2(-206, -296);
                    break;
                }
            case Language.TW:
                {
                    text_Title.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.525f, -166);
                    break;
                }
            case Language.JP:
                {
                    break;
                }
            case Language.HY:
                {
                    break;
                }
            case Language.En:
                {
                    break;
                }
        }
    }
}
