/*
 * Drives the bonus-level offer popup's own visuals. On Start it hides both buttons, then re-shows
 * the watch-video button styled by whether a "GoldenMode" ad is available. The close button
 * appears either at once or after a delay taken from default table entry 20. A 20-frame preview
 * animation loops alongside. The button click handlers are attached by RewardLevelView.
 */
using UnityEngine;
using BW.Ads;
using UnityEngine.UI;
using DG.Tweening;
using GameAnalyticsSDK.Setup;

public class RewardLevelUI : MonoBehaviour
{
    private Button btn_WatchVieo;
    private Button btn_Close;

    private Td_Default.Param tdDefault;
    private Image spr_Preview;
    /// <summary>
    /// Preview frame rate. Because fps is a float, 1/fps is float division, so 16 gives 0.0625 s
    /// per frame.
    /// </summary>
    public float fps = 16f;
    private int picIndex = 1;
    private void Start() {

        btn_WatchVieo = Gutil.FindChirdInParent("btn_watchVideo", transform).GetComponent<Button>();
        btn_Close = Gutil.FindChirdInParent("btn_close", transform).GetComponent<Button>();
        btn_WatchVieo.gameObject.SetActive(false);
        btn_Close.gameObject.SetActive(false);
        tdDefault = TableMgr.Instance.GetDefault(20);
        StartShowBtn();
        spr_Preview = Gutil.FindChirdInParent("spr_Preview",transform).GetComponent<Image>();
        Invoke("PreViewAni",1/fps);
    }

    private void StartShowBtn()
    {
        if (Singleton.Instance.m_GSdk.AdAvailable("GoldenMode", 0)){
            btn_WatchVieo.gameObject.SetActive(true);
            btn_WatchVieo.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_yellow");
            // With an ad available, the close button appears after intValue seconds. For example,
            // a value of 3 reveals it 3 s later.
            Invoke("ShowCloseBtn", (float)tdDefault.intValue);
            }
            else{
                btn_WatchVieo.gameObject.SetActive(true);
                // With no ad, the rocking animation stops, rotation resets, the sprite turns grey
                // and the button is disabled, while close shows immediately.
                btn_WatchVieo.GetComponent<Animation>().Stop("aniGameUISkipRock");
                btn_WatchVieo.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
                btn_WatchVieo.GetComponent<Image>().sprite = Gutil.GetUISpriteByPath("Sprite/btn_bg_grey");
                btn_WatchVieo.interactable = false;
                ShowCloseBtn();
            }
    }

    private void PreViewAni()
    {
        spr_Preview.sprite = Gutil.GetUISpriteByPath("Sprite/RewardLevelPic/reward_gif_" + picIndex);
        picIndex++;
        // Frames cycle from 1 to 20: after frame 20 the index becomes 21 and wraps back to 1.
        if(picIndex>20){
            picIndex = 1;
        }
        // Each call reschedules itself, so the loop continues until the component is destroyed.
        Invoke("PreViewAni",1/fps);
    }

    private void ShowCloseBtn(){
        btn_Close.gameObject.SetActive(true);
    }
}
