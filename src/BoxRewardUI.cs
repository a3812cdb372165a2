/*
 * Drives a timed reward box. Each frame it asks the game data manager whether the box can be
 * claimed, and it switches between a rocking "Free" box and a countdown. Clicking the box hides
 * it, fades in a dark mask and hands control to a BoxRewardMoveAni instance, which gets this
 * component in Init. OpenEnd then shows the Ok button, and a one-more button backed by a "Gift"
 * rewarded ad when one is ready, and stores the open time. Ad results arrive as JSON strings
 * through event manager callbacks registered in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxRewardUI : MonoBehaviour
{
    private Button btn_Box;
    /// <summary>
    /// Caps the extra opens the one-more button may grant per box click. OpenEnd compares it with
    /// openTimes, so with 1 the button can appear only while openTimes is 0.
    /// </summary>
    private int maxOpenTimes = 1;
    private int[] noticeId = new[] { 80004, 80005, 80006, 80007 };

    private string m_LeftTime = string.Empty;
    private GameObject m_Time;
    private GameObject m_Free;
    private Image spr_Box;
    private Text lbl_BoxTime;
    private Button btn_Ok;
    private Text text_OK;
    private Button btn_OneMore;
    private Text text_OneMore;
    private Image image_OneMore;
    private Image m_Mask;
    /// <summary>
    /// Fade progress of the mask from 0 to 1, advanced only while isOpen is true.
    /// </summary>
    private float timer;
    private bool isOpen;
    /// <summary>
    /// Extra opens used since the last box click: OnClickBox resets it to 0 and OnClickOneMore
    /// raises it.
    /// </summary>
    private int openTimes;
    private GameObject MoveAni;
    /// <summary>
    /// Created on demand in OnClickBox and destroyed in OnClickOk, so one instance lives per box
    /// opening.
    /// </summary>
    private BoxRewardMoveAni boxRewardMoveAni;

    // Start is called before the first frame update
    private void Start()
    {
        // Every widget is found by child name, so renaming an object in the prefab breaks these
        // lookups.
        btn_Box = Gutil.FindChirdInParent("btn_Box", transform).GetComponent<Button>();
        btn_Box.onClick.AddListener(OnClickBox);

        btn_Ok = Gutil.FindChirdInParent("btn_Ok", transform).GetComponent<Button>();
        btn_Ok.onClick.AddListener(OnClickOk);
        text_OK = Gutil.FindChirdInParent("Text", btn_Ok.transform).GetComponent<Text>();

        btn_OneMore = Gutil.FindChirdInParent("btn_OneMore", transform).GetComponent<Button>();
        btn_OneMore.onClick.AddListener(OnClickOneMore);
        text_OneMore = Gutil.FindChirdInParent("Text", btn_OneMore.transform).GetComponent<Text>();
        image_OneMore = Gutil.FindChirdInParent("Image", btn_OneMore.transform).GetComponent<Image>();

        MoveAni = Gutil.FindChirdInParent("MoveAni", transform);
        m_Mask = Gutil.FindChirdInParent("Mask", transform).GetComponent<Image>();
        m_Free = Gutil.FindChirdInParent("Free", transform);
        m_Time = Gutil.FindChirdInParent("Time", transform);
        spr_Box = Gutil.FindChirdInParent("spr_Box", transform).GetComponent<Image>();
        lbl_BoxTime = Gutil.FindChirdInParent("lbl_BoxTime", transform).GetComponent<Text>();
        // ChangeUI needs text_OK, text_OneMore and image_OneMore, so it must run after the lookups
        // above.
        ChangeUI();
        OnRegister();
        Singleton.Instance.m_GSdk.AdAvailable("Gift", 0);
    }

    private void OnDestroy()
    {
        OnUnRegister();
    }

    public void OnRegister()
    {
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdRequestCallBack, AdRequestCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.AdClose, AdCloseCallBack);
    }

    public void OnUnRegister()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdRequestCallBack, AdRequestCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdMoiveEnd, AdMoiveEndCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.AdClose, AdCloseCallBack);
    }

    private void AdMoiveEndCallBack(int id, object param)
    {
        // The payload must be a string, or this cast throws. Only the "Gift" site is acted on, so
        // "Buff" ad events handled by BuffVideoView are ignored here.
        string s = (string)param;
        AdsitData d = JsonUtility.FromJson<AdsitData>(s);
        if (d != null)
        {
            if (d.adSite == "Gift")
            {
                // Asks the move animation instance created in OnClickBox to open the box again.
                boxRewardMoveAni.OpenBox();
            }
        }
    }

    private void AdRequestCallBack(int id, object param)
    {
        string s = (string)param;
        AdsitData d = JsonUtility.FromJson<AdsitData>(s);
        if (d != null)
        {
            if (d.adSite == "Gift")
            {
            }
        }
    }

    public void AdCloseCallBack(int id, object param)
    {
        string s = (string)param;
        AdsitData d = JsonUtility.FromJson<AdsitData>(s);
        if (d != null)
        {
            if (d.adSite == "Gift")
            {
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Polled every frame. IsCanGetBoxReward fills m_LeftTime with the countdown text shown
        // while the box is locked.
        if (Singleton.Instance.m_GameDataMgr.IsCanGetBoxReward(out m_LeftTime) == true)
        {
            btn_Box.interactable = true;
            m_Free.SetActive(true);
            m_Time.SetActive(false);
            lbl_BoxTime.text = "Free";
            spr_Box.GetComponent<Animation>().Play("aniBoxRock");
        }
        else
        {
            btn_Box.interactable = false;
            m_Free.SetActive(false);
            m_Time.SetActive(true);
            lbl_BoxTime.text = m_LeftTime;
            spr_Box.GetComponent<Animation>().Stop();
            // Stopping the rock animation leaves the sprite at its last angle, so the rotation is
            // reset to keep the locked box upright.
            spr_Box.transform.localEulerAngles = Vector3.zero;
        }

        if (isOpen == true)
        {
            if (timer < 1.0f)
            {
                // Dividing by 5 makes the fade take about five seconds. After 2.5 s the timer is
                // 0.5 and the mask alpha 0.35, reaching 0.7 at timer 1.
                timer += Time.deltaTime / 5.0f;
                m_Mask.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.7f), timer);
            }
            else
            {
                // Once the mask is fully dark the fade stops, and the timer resets so the next
                // opening starts from 0.
                isOpen = false;
                timer = 0;
            }
        }
    }

    private void OnClickBox()
    {
        btn_Box.interactable = false;
        // Hides the box and its label while the opening plays; OnClickOk shows them again.
        spr_Box.gameObject.SetActive(false);
        m_Mask.gameObject.SetActive(true);
        lbl_BoxTime.gameObject.SetActive(false);
        openTimes = 0;
        m_Mask.color = new Color(0, 0, 0, 0);
        isOpen = true;
        timer = 0;
        // Unity reports a destroyed object as null, so after OnClickOk destroys the previous
        // instance a new one is built from UI/BoxMoveAni at the button's position.
        if (boxRewardMoveAni == null)
        {
            GameObject boxObj = Gutil.InstanceGameObject("UI/BoxMoveAni", MoveAni);
            boxObj.transform.position = btn_Box.transform.position;
            boxObj.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
            boxRewardMoveAni = boxObj.AddComponent<BoxRewardMoveAni>();
        }
        // Init runs on every click, whether the instance is new or reused.
        boxRewardMoveAni.Init(gameObject, this);
    }

    public void OpenEnd()
    {
        gameObject.GetComponent<Animation>().Play("aniBoxBtn");
        btn_Ok.gameObject.SetActive(true);
        // The one-more button needs a ready "Gift" ad and openTimes below maxOpenTimes. Once
        // openTimes reaches 1, the check 1 < 1 fails and the button stays hidden.
        if (Singleton.Instance.m_GSdk.AdAvailable("Gift", 0) == true && openTimes < maxOpenTimes)
        {
            btn_OneMore.gameObject.SetActive(true);
        }
        // Saves the opening time as JSON on the game data manager.
        BoxTimeData d = new BoxTimeData();
        d.SetNow();
        Singleton.Instance.m_GameDataMgr.m_BoxTimeJson = JsonUtility.ToJson(d);
    }

    public void OpenBox()
    {
    }

    private void OnClickOk()
    {
        m_Mask.gameObject.SetActive(false);
        btn_Ok.gameObject.SetActive(false);
        btn_OneMore.gameObject.SetActive(false);
        Destroy(boxRewardMoveAni.gameObject);
        // Counts a completed box claim on the game data manager before the box reappears.
        Singleton.Instance.m_GameDataMgr.m_BoxTimes++;
        spr_Box.gameObject.SetActive(true);
        lbl_BoxTime.gameObject.SetActive(true);
    }

    private void OnClickOneMore()
    {
        btn_Ok.gameObject.SetActive(false);
        btn_OneMore.gameObject.SetActive(false);

        // Counted before the ad check, so the limit in OpenEnd applies even when no ad is
        // displayed.
        openTimes++;
        if (Singleton.Instance.m_GSdk.AdAvailable("Gift", 0) == true && Gutil.IsInternet())
        {
            Singleton.Instance.m_GSdk.DisplayAd("Gift", 0);
        }
    }

    private void ChangeUI()
    {
        Language l = Singleton.Instance.m_GameLanguage.m_Language;

        switch (l)
        {
            // Only Chinese gets its own layout: the Ok text fills its button, the one-more text
            // and icon move apart and both labels use size 80. Other languages keep the prefab
            // layout.
            case Language.Cn:
                {
                    text_OK.rectTransform.offsetMin = new Vector2(0, 0);
                    text_OK.rectTransform.offsetMax = new Vector2(0, 0);

                    text_OneMore.rectTransform.anchoredPosition = new Vector2(56.778f, 0);
                    image_OneMore.rectTransform.anchoredPosition = new Vector2(-57f, 0);

                    text_OK.fontSize = 80;
                    text_OneMore.fontSize = 80;
                }
                break;

            default:
                break;
        }
    }
}
