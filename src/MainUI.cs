/*
 * Runs the home screen's looping light sweep and its timed reward box. GetBoxTime picks the
 * current box position and wait from the reward table and saved prefs. ShowRewardBox turns the
 * saved start time into either a ready box or the remaining countdown. The CountDown coroutine
 * ticks an HH:MM:SS label each second until it enables the claim button, and NextCountDown moves
 * on to the next box after a claim. BoxTimes, timeCount and timeNum carry state between these
 * calls, alongside the saved box position and start timestamp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainUI : MonoBehaviour
{
    private GameObject mask_Light;
    /// <summary>
    /// Sweep progress from 0 to 1; it is reset to 0 after each pass.
    /// </summary>
    private float lightMoveTime = 0;
    private GameObject right;
    private Image img_Time;
    private Button btn_GetBox;
    private Text text_Time;
    /// <summary>
    /// Seconds left in the running countdown, lowered by one on each coroutine tick.
    /// </summary>
    private float timeNum;// 秒
    /// <summary>
    /// Wait for the current box, copied from its table row's NeedTime.
    /// </summary>
    private float timeCount = 0f;
    private float conins = 0;
    /// <summary>
    /// One-based position of the current box in the reward table: box n reads row n-1.
    /// </summary>
    private int BoxTimes;

    private float hour;
    private float minute;
    private float second;
    /// <summary>
    /// Pause left before the next sweep starts; the sweep only moves while this is 0 or below.
    /// </summary>
    private float moveCd =0f;

    private List<Td_RewardBox.Param> m_ListTdReward = new List<Td_RewardBox.Param>();

    // Start is called before the first frame update
    void Start()
    {
        // Start fills the UI references that GetBoxTime, ShowRewardBox and setRewardBoxBtn use, so
        // it must run before any of them.
        mask_Light = Gutil.FindChirdInParent("light_start", transform);
        img_Time = Gutil.FindChirdInParent("btn_get", transform).GetComponent<Image>();
        text_Time = Gutil.FindChirdInParent("Text_time", transform).GetComponent<Text>();
        right = Gutil.FindChirdInParent("Right",transform);
        btn_GetBox = Gutil.FindChirdInParent("Image_get", transform).GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        if(moveCd <= 0)
        {
            if (lightMoveTime <= 1f)
            {
                // t grows by 2.4 per second, so a pass from x -383 to 399 takes about 0.42 s,
                // followed by a 2 s pause. Vector2.Lerp clamps t, so the frame that pushes it past
                // 1 still lands at 399.
                lightMoveTime += Time.deltaTime* 2.4f;
                mask_Light.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(new Vector2(-383, 0), new Vector2(399, 0), lightMoveTime);
            }
            else
            {
                lightMoveTime = 0;
                moveCd = 2f;
            }
        }
        else
        {
            moveCd -= Time.deltaTime;
        }
    }
    public void GetBoxTime()
    {
        m_ListTdReward = TableMgr.Instance.GetRewardBoxList();
        for (int i = 0; i < m_ListTdReward.Count; i++)
        {
            Debug.Log("rewardlevel=" + m_ListTdReward[i].Times);
            Debug.Log("rewardtime=" + m_ListTdReward[i].NeedTime);
        }
        if (PlayerPrefs.HasKey(PrefsKey.OffLineBoxDateTime.ToString()))
        {
            DateTime nowTime = System.DateTime.Now;
            DateTime lastTime = Convert.ToDateTime(Singleton.Instance.m_PlayerPrefsMgr.GetPrefsString(PrefsKey.OffLineBoxDateTime, string.Empty));//离线记录的前一次时间
            int days = TimeUtil.Days(lastTime, nowTime);

            Debug.Log("days=" + days);
            // A positive day count since the saved start time restarts at the first box and
            // deletes both saved keys. ShowRewardBox then finds no timestamp and starts a fresh,
            // full countdown.
            if (days > 0)
            {
                Debug.Log("1");
                BoxTimes = m_ListTdReward[0].Times;
                timeCount = m_ListTdReward[0].NeedTime;
                Singleton.Instance.m_PlayerPrefsMgr.DeletePrefs(PrefsKey.GetBoxTimes);
                Singleton.Instance.m_PlayerPrefsMgr.DeletePrefs(PrefsKey.OffLineBoxDateTime);
            }
            else
            {
                Debug.Log("2");
                // Otherwise the saved box and its wait are resumed. The saved start time is kept,
                // so ShowRewardBox subtracts the time already passed.
                BoxTimes = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.GetBoxTimes,0);
                timeCount = m_ListTdReward[BoxTimes - 1].NeedTime;
            }
        }
        else
        {
            Debug.Log("3");
            // No saved start time yet, so play begins at the first table row.
            BoxTimes = m_ListTdReward[0].Times;
            timeCount = m_ListTdReward[0].NeedTime;
        }

        Debug.Log("boxtime" + BoxTimes);
        Debug.Log("timecount" + timeCount);
        ShowRewardBox();

    }

    public void ShowRewardBox()
    {
         // The box panel stays hidden unless the CoinAdd building attribute is above zero.
         right.SetActive(false);
         conins = Singleton.Instance.m_GameMgr.m_BuildMgr.GetBuildAttribute(BuildAttributeType.CoinAdd);
        Debug.Log("conins=" + conins);
        if (conins > 0)
        {
            right.SetActive(true);
            
            if (PlayerPrefs.HasKey(PrefsKey.OffLineBoxDateTime.ToString()))
            {
                 float time = timeCount;
                DateTime nowTime = System.DateTime.Now;
                DateTime lastTime = Convert.ToDateTime(Singleton.Instance.m_PlayerPrefsMgr.GetPrefsString(PrefsKey.OffLineBoxDateTime, string.Empty));
                double differMsec = TimeUtil.ExecDateDiff(lastTime, nowTime);
                // Example: a wait of 300 with 120 elapsed starts a countdown of 180. The int cast
                // drops any fraction.
                if (differMsec >= time)
                {
                    text_Time.text = "FREE";
                    setRewardBoxBtn(true);
                }
                else
                {
                    StartCountDown((int)(time - differMsec));
                }
            }
            else
            {
                // Saves the position and the current time as the new start, so a later launch can
                // resume from them.
                SaveBoxTime();
                SaveDataTime();
                StartCountDown(timeCount);
            }
        }
    }

    public void StartCountDown(float seconds)
    {
        setRewardBoxBtn(false);
        timeNum = seconds;
        StartCoroutine("CountDown");
    }

    public void NextCountDown()
    {
        setRewardBoxBtn(false);
        // After box 5 the cycle wraps to the first row. Otherwise BoxTimes 2 becomes 3 and reads
        // row 2.
        if (BoxTimes >= 5)
        {
            BoxTimes = m_ListTdReward[0].Times;
            timeCount = m_ListTdReward[0].NeedTime;
        }
        else
        {
            BoxTimes = BoxTimes + 1;
            timeCount = m_ListTdReward[BoxTimes - 1].NeedTime;
        }

        // Saves the new position and restarts the timestamp at the claim, so the next wait counts
        // from now.
        SaveBoxTime();

        SaveDataTime();
        timeNum = timeCount;
        StartCoroutine("CountDown");
    }

    IEnumerator CountDown()
    {

        // Example: timeNum 3725 gives 01:02:05. The loop includes 0, so 00:00:00 shows for one
        // second before FREE.
        while (timeNum >= 0)
        {
            hour = Mathf.Floor(timeNum / 3600);
            //分 = 总时长/3600得到的小时数得到的余数/60
            minute = Mathf.Floor((timeNum - (hour * 3600)) / 60);
            //秒 = 总时长 - 3600 * 小时数 - 60 * 分钟数
            second = Mathf.Floor(timeNum - (hour * 3600) - (minute * 60));
            text_Time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)hour, (int)minute, (int)second);
            yield return new WaitForSeconds(1f);
            timeNum--;

        }
        text_Time.text = "FREE";
        setRewardBoxBtn(true);
    }




    public void SaveDataTime()
    {
        // The time is stored as DateTime.ToString text, which GetBoxTime and ShowRewardBox read
        // back with Convert.ToDateTime.
        Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.OffLineBoxDateTime, DateTime.Now.ToString());
    }

    public void SaveBoxTime()
    {
        Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.GetBoxTimes, BoxTimes);

    }


    /// <summary>
    /// true plays the rocking animation, makes the button clickable and shows the free base sprite.
    /// false stops the animation, disables the button and shows the unavailable sprite.
    /// </summary>
    public void setRewardBoxBtn(bool _bool)
    {
        if (_bool)
        {
            btn_GetBox.gameObject.GetComponent<Animation>().Play("aniGameUISkipRock");
        }
        else
        {
            btn_GetBox.gameObject.GetComponent<Animation>().Stop("aniGameUISkipRock");
        }
        btn_GetBox.interactable = _bool;

        img_Time.sprite = _bool ? Gutil.GetUISpriteByPath("Sprite/home_img_box_base_free"): Gutil.GetUISpriteByPath("Sprite/home_img_box_base_unavailable");
    }
}
