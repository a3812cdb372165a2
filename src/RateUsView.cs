/*
 * Shows a rating prompt. Tapping the mask just closes it. Tapping the star button closes it, saves
 * the RateUs key in PlayerPrefs and opens the store page. ChangeUI moves the title for Chinese
 * only.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateUsView : ViewBase
{
	Button btn_ClickStar;
	Button btn_Close;
	GameObject RateUsUI;
    Text text_Title;
     
    public RateUsView()
    {

    }
	public override void Init ()
	{
		RateUsUI = Gutil.InstanceGameObject("UI/RateUsUI",Singleton.Instance.m_UIMgr.GetCanvas().gameObject);
		// The full-screen mask serves as the close button, so a tap anywhere outside the star
		// button dismisses the prompt.
		btn_Close = Gutil.FindChirdInParent("mask", RateUsUI.transform).GetComponent<Button>();
		btn_Close.onClick.AddListener(OnClickClose);
		btn_ClickStar = Gutil.FindChirdInParent("btn_Click",RateUsUI.transform).GetComponent<Button>();
		btn_ClickStar.onClick.AddListener(OnClickStar);
        text_Title = Gutil.FindChirdInParent("lbl_Title", RateUsUI.transform).GetComponent<Text>();
        ChangeUI();
	}
     

    public override void Exit()
    {
        UnityEngine.Object.Destroy(RateUsUI);
    }
    void OnClickClose()
	{
		Singleton.Instance.m_UIMgr.CloseView(ViewName.RateUs);
	}
	void OnClickStar(){ 
        Singleton.Instance.m_UIMgr.CloseView(ViewName.RateUs);
        // The key is stored as 1 before the store page opens, so the flag is saved even if the app
        // then loses focus.
        PlayerPrefs.SetInt("RateUs", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
    }
	
	void ChangeUI(){

        switch (Singleton.Instance.m_GameLanguage.m_Language)
        {
             case Language.Cn:
                {
                    text_Title.rectTransform.anchoredPosition= new Vector2(10, 348);
                     break;
                }
        }
    }
}
