/*
 * Component on the level-complete prefab that runs a timed reveal. Start finds the child widgets,
 * writes "LEVEL n" into the pass label, then starts an Invoke chain after 0.01 s. ShowUICtr1 hides
 * the panels. After 1 s, ShowUICtr2 spawns the completion effect. After 0.25 s more, ShowUICtr3
 * calls the owning ResultView's OnClickNext and hides the pass object. Init must be given that
 * view before the third step, about 1.26 s after Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class ResultUI : MonoBehaviour
{
    Button btn_Next;
    Button btn_Main;
    GameObject m_SmallAdsPos;
    Text lbl_ActionLevel;
    RawImage m_ComplateEffect;
    GameObject m_Apass;
    GameObject m_mask;
    GameObject m_Complate;
    ResultView m_ResultView;
    Text lbl_ActionPass;

    void Start()
    {
        btn_Next = Gutil.FindChirdInParent("btn_Next", transform).GetComponent<Button>();
       
        btn_Main = Gutil.FindChirdInParent("btn_Main", transform).GetComponent<Button>();
        lbl_ActionLevel = Gutil.FindChirdInParent("lbl_ActionLevel", transform).GetComponent<Text>();
        m_ComplateEffect = Gutil.FindChirdInParent("ComplateEffect", transform).GetComponent<RawImage>();
        m_SmallAdsPos = Gutil.FindChirdInParent("SmallAdsPos", transform);
        m_Apass = Gutil.FindChirdInParent("pass", transform);
        m_mask = Gutil.FindChirdInParent("Mask", transform);
        m_Complate = Gutil.FindChirdInParent("Complate", transform);
        lbl_ActionPass = Gutil.FindChirdInParent("lbl_ActionPass", transform).GetComponent<Text>();
        lbl_ActionPass.text = "LEVEL " + Singleton.Instance.m_GameDataMgr.m_CurActionLevel;
        // Invoke looks methods up by name, so renaming any ShowUICtr method silently breaks the
        // chain at runtime.
        Invoke("ShowUICtr1", 0.01f);
    }
      
    public void Init(ResultView view)
    {
        m_ResultView = view;
    }

   

    IEnumerator ShowResultUI()
    {
        ShowUICtr1();
        yield return new WaitForSeconds(1f);
        ShowUICtr2();
        yield return new WaitForSeconds(0.25f);
        ShowUICtr3();
        yield return new WaitForSeconds(0.2f);
        ShowUICtr4();

    }

     
    public void ShowUICtr1()
    {

        m_mask.SetActive(false);
        m_Complate.SetActive(false);
        m_ComplateEffect.gameObject.SetActive(false);
        m_SmallAdsPos.SetActive(false);
        btn_Next.gameObject.SetActive(false);
        btn_Main.gameObject.SetActive(false);
        lbl_ActionLevel.gameObject.SetActive(false);
        Invoke("ShowUICtr2", 1.0f);
    }

    public void ShowUICtr2()
    {

         

        InitEffect();
        Invoke("ShowUICtr3", 0.25f);
    }

    public void ShowUICtr3()
    {
      
      
        m_ResultView.OnClickNext();
        m_Apass.SetActive(false);

        Invoke("ShowUICtr4", 0.2f);

    }

    public void ShowUICtr4()
    {
    }

    void InitEffect()
    {
        // The effect is instantiated under this object. Its render texture feeds the
        // ComplateEffect RawImage, and the win particle prefab is spawned at the effect's GetPos
        // object.
        GameObject obj = Gutil.InstanceGameObject("UI/EffectComplate", gameObject);
        EffectComplate ec = obj.AddComponent<EffectComplate>();
        m_ComplateEffect.texture = ec.GetRenderTex();
        Gutil.InstanceGameObject("Perfabs/Effects/E_UI_win", ec.GetPos());
    }

    void SmallInitAds()
    {
        Singleton.Instance.m_SmallAdMgr.CreateSmallAd(m_SmallAdsPos);
    }
}
