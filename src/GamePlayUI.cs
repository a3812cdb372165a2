/*
 * Drives the gameplay HUD: a coin total that counts toward its new value, a level label or
 * skip-level button, and a timed gold-buff button tied to rewarded video ads. Awake and Start find
 * child widgets by name and read game state. Update then polls whether the buff button should be
 * offered, while the CountDown coroutine ticks down an active buff. Buff state lives in
 * PlayerPrefs as the chosen buff ID and the time the buff began, and real elapsed time, measured
 * against the table's duration and cooldown, decides whether a buff resumes, waits out its
 * cooldown or is offered again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class GamePlayUI : MonoBehaviour
{
    private Button btn_SkipLevel;//跳關按鈕
    private Image Img_Fill;
    private Slider slider;//前端寶箱血條
    private CanvasGroup cg;
    public Text text_Glass;//Glass數值
    /// <summary>
    /// Set by UpdateCoinCallBack and cleared in Update once coinTimer reaches 1.
    /// </summary>
    private bool m_IsCoinAni;//金額改變動畫
    /// <summary>
    /// Lerp fraction for the coin count, from 0 up to at least 1.
    /// </summary>
    private float coinTimer;//金額改變timer
    /// <summary>
    /// Start value of the coin lerp; it only catches up to the live total when an animation
    /// finishes.
    /// </summary>
    private float m_CurCoin;//最新金額
    private Text lbl_ActionLevel;//動作關卡
    private Text text_RewardLevel;//動作關卡LV2
    private GameObject Btn_Letter;//開啟BookAni
    private Text text_VideoPoint;//videoTime剩餘時間
    private Text text_earn1;//我賺了
    private Text text_clickearn;//可看影片獲得
    /// <summary>
    /// Seconds left on the active buff, decremented once per second by CountDown.
    /// </summary>
    private float timeNum;//金球buff時間(秒)
    /// <summary>
    /// Buff ID kept as a float and matched against table IDs with ==.
    /// </summary>
    private float GetID;//影片切換
    /// <summary>
    /// Buff table rows; lookups below scan this list by ID.
    /// </summary>
    private List<Td_GoldBuff.Param> m_ListTdCutUp = new List<Td_GoldBuff.Param>();
    private Button btn_VideoCut;//可看影片獲得切金幣
    private bool IsRewatdLevel;//是否為獎勵關
    private float hour;
    private float minute;
    private float second;
    /// <summary>
    /// Starts at 1 so the first Update already passes the 0.05 s check.
    /// </summary>
    private float checkShowVideoBtn = 1f;
    private Button btn_ChangeView;
    private GameObject skip_light;//跳關亮光特效
    /// <summary>
    /// Sampled once in Start; while false, ShowVideoCutBtn never offers the buff.
    /// </summary>
    private bool buffAdOK;
    private bool Move1;
    private float Move_a1 = 1f;
    private bool isSkip;
    private bool isFarm;
    private bool isCd;
    /// <summary>
    /// True while CountDown runs; Update stops polling ShowVideoCutBtn during that time.
    /// </summary>
    private bool isBuffTime;
    private float lightMoveTime;

    private void Awake()
    {
        // These lookups run in Awake, so the buff button and labels are found and hidden before
        // any Start touches them.
        Btn_Letter = Gutil.FindChirdInParent("btn_letter", gameObject.transform);
        btn_VideoCut = Gutil.FindChirdInParent("btn_VideoCut", gameObject.transform).GetComponent<Button>();
        btn_VideoCut.gameObject.SetActive(false);
        lbl_ActionLevel = Gutil.FindChirdInParent("lbl_ActionLevel", gameObject.transform).GetComponent<Text>();
        text_RewardLevel = Gutil.FindChirdInParent("Text_RewardLevel", gameObject.transform).GetComponent<Text>();
        text_RewardLevel.gameObject.SetActive(false);
    }
    private void Start()
    {
        text_Glass = Gutil.FindChirdInParent("Text_glass", gameObject.transform).GetComponent<Text>();
        text_Glass.text = Gutil.ConvertLongNum(Singleton.Instance.m_GameDataMgr.m_Coin);
        // Seeds the lerp start, so the first coin animation counts from the displayed total.
        m_CurCoin = Singleton.Instance.m_GameDataMgr.m_Coin;
        Img_Fill = Gutil.FindChirdInParent("Fill", gameObject.transform).GetComponent<Image>();
        Img_Fill.color = Gutil.StringToColor("fddf4f");
        slider = Gutil.FindChirdInParent("Slider", gameObject.transform).GetComponent<Slider>();
        cg = Img_Fill.GetComponent<CanvasGroup>();
        cg.alpha = 1;
        btn_SkipLevel = Gutil.FindChirdInParent("btn_SkipLevel", gameObject.transform).GetComponent<Button>();
        text_clickearn = Gutil.FindChirdInParent("Text_clickearn", gameObject.transform).GetComponent<Text>();
        text_clickearn.gameObject.SetActive(false);
        text_earn1 = Gutil.FindChirdInParent("Text_earn1", gameObject.transform).GetComponent<Text>();
        text_earn1.gameObject.SetActive(false);
        text_VideoPoint = Gutil.FindChirdInParent("text_videoTime", gameObject.transform).GetComponent<Text>();
        text_VideoPoint.gameObject.SetActive(false);
        skip_light = Gutil.FindChirdInParent("skip_light", gameObject.transform);
        btn_ChangeView = Gutil.FindChirdInParent("btn_ChangeView", gameObject.transform).GetComponent<Button>();

        // Paired with RemoveEvent in OnDestroy so a destroyed HUD is not called back.
        Singleton.Instance.m_EventMgr.AddEvent(EventName.UpdateCoin, UpdateCoinCallBack);
        IsRewatdLevel = Singleton.Instance.m_GameMgr.m_IsBonusAction;
        // On bonus levels the label text changes and the skip and change-view buttons are hidden;
        // ShowSkip also returns early for these levels.
        if (IsRewatdLevel)
        {
            if (Singleton.Instance.m_GameLanguage.m_Language == Language.Cn)
            {
                lbl_ActionLevel.text = "黄金关卡";
                lbl_ActionLevel.font = Resources.Load("Font/Cn", typeof(Font)) as Font;
                lbl_ActionLevel.fontSize = 80;
            }
            else
            {
                lbl_ActionLevel.text = "bonus";
                text_RewardLevel.text = "stage";
                text_RewardLevel.gameObject.SetActive(true);
            }
            btn_SkipLevel.gameObject.SetActive(false);
            btn_ChangeView.gameObject.SetActive(false);
        }
        
        m_ListTdCutUp = TableMgr.Instance.GetGoldBuff();
        if (Singleton.Instance.m_GSdk.AdAvailable("Buff", 0))
        {
            buffAdOK = true;
        }
        else
        {
            buffAdOK = false;
        }

        // Resumes an unexpired buff before Update's first poll can replace the button state.
        CheckShowVideoBuffBtn();

        // ShowSkip fires 20 seconds from now unless StopSkipInvoke cancels it first.
        ShowSkipInvoke();
    }
    //切金幣時間
    public void CutUpTime()
    {
         // Called once the buff is granted: converts the current ID's duration to seconds, stores
         // the start time and starts the countdown.
         Debug.Log("id= " + GetID);
        timeNum = GetBuffDuration(GetID);
        

        // Both branches store the start time; only the very first buff also records
        // FirstGoldBuffDateTime.
        if (PlayerPrefs.HasKey(PrefsKey.FirstGoldBuffDateTime.ToString()))
        {
            SaveCutUpVideoDateTime();
        }
        else
        {
            SaveCutUpVideoDateTime();
            SaveGoldBuffFirstDateTime();
        }

        StartCoroutine("CountDown");
    }

    IEnumerator CountDown()
    {
        // Shows the buff button greyed out with the remaining time and marks the shared buff flag.
        isBuffTime = true;
        //影片切換按鈕顯示
        btn_VideoCut.gameObject.SetActive(true);
        text_VideoPoint.gameObject.SetActive(true);
        text_earn1.gameObject.SetActive(true);
        text_clickearn.gameObject.SetActive(false);
        btn_VideoCut.interactable = false;
        Singleton.Instance.m_GameDataMgr.m_BuffTime = true;
        // Runs while timeNum >= 0, so a timeNum of 5 displays 5, 4, 3, 2, 1, 0 over about six
        // seconds.
        while (timeNum >= 0)
        {
            text_VideoPoint.text = TimeUtil.ConvertTime(timeNum);
            yield return new WaitForSeconds(1);
            timeNum--;
        }

        // Clearing isBuffTime lets Update resume polling ShowVideoCutBtn.
        btn_VideoCut.gameObject.SetActive(false);
        isBuffTime = false;
        Singleton.Instance.m_GameDataMgr.m_BuffTime = false;
    }

    //進來GamePlay時，先檢查tiemr
    private void CheckShowVideoBuffBtn()
    {
        // A buff resumes only if both the ID and its start time are stored.
        if (PlayerPrefs.HasKey(PrefsKey.CutUpVideoGetID.ToString()))
        {
            GetID = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsFloat(PrefsKey.CutUpVideoGetID, 0);

            if (PlayerPrefs.HasKey(PrefsKey.CutUpVideoDateTime.ToString()))
            {
                DateTime currentTime = System.DateTime.Now;
                DateTime lastTime = Convert.ToDateTime(Singleton.Instance.m_PlayerPrefsMgr.GetPrefsString(PrefsKey.CutUpVideoDateTime, string.Empty));

                double totalmSecond = TimeUtil.ExecDateDiff(lastTime, currentTime);

                // Example: a 10-minute buff is 600 s; with 450 s elapsed, timeNum becomes 150 and
                // the countdown continues.
                if (totalmSecond < GetBuffDuration(GetID))
                {
                    timeNum = GetBuffDuration(GetID) - (float)totalmSecond;
                    StartCoroutine("CountDown");
                }
            }
        }
    }

    //影片切換按鈕顯示
    private void ShowVideoCutBtn()
    {
        // Polled from Update every 0.05 s while no buff runs and the player is off the farm.
        Singleton.Instance.m_GameDataMgr.m_BuffTime = false;

        if (!buffAdOK) { return; }

        if (PlayerPrefs.HasKey(PrefsKey.FirstGoldBuffDateTime.ToString()))
        {
            DateTime currentTime = System.DateTime.Now;
            DateTime lastTime = Convert.ToDateTime(Singleton.Instance.m_PlayerPrefsMgr.GetPrefsString(PrefsKey.FirstGoldBuffDateTime, string.Empty));
            double totalmSecond = TimeUtil.ExecDateDiff(lastTime, currentTime);
        }

        // Three cases: a stored ID with a start time, a stored ID without one, or no stored ID at
        // all.
        if (PlayerPrefs.HasKey(PrefsKey.CutUpVideoGetID.ToString()))
        {
            GetID = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsFloat(PrefsKey.CutUpVideoGetID, 0);
            if (PlayerPrefs.HasKey(PrefsKey.CutUpVideoDateTime.ToString()))
            {
                DateTime currentTime = System.DateTime.Now;
                DateTime lastTime = Convert.ToDateTime(Singleton.Instance.m_PlayerPrefsMgr.GetPrefsString(PrefsKey.CutUpVideoDateTime, string.Empty));

                double totalmSecond = TimeUtil.ExecDateDiff(lastTime, currentTime);

                // The button is offered again only after duration plus cooldown. Example: 10 and
                // 30 minutes give 2400 s.
                if (totalmSecond > GetCountDownTime(GetID) + GetBuffDuration(GetID))
                {
                    GetID = 10001;
                    Debug.Log("addid="+ GetID);
                    SaveCutUpVideoGetNum();
                    btn_VideoCut.gameObject.SetActive(true);
                    text_earn1.gameObject.SetActive(false);
                    text_clickearn.gameObject.SetActive(true);
                    btn_VideoCut.interactable = true;
                    // Deleting the start time sends later polls into the no-start-time branch,
                    // which keeps offering the button.
                    PlayerPrefs.DeleteKey(PrefsKey.CutUpVideoDateTime.ToString());
                }
                else
                {
                    // Still within duration plus cooldown, so the button stays hidden.
                    btn_VideoCut.gameObject.SetActive(false);
                    isCd = true;
                }
            }
            else
            {
                btn_VideoCut.gameObject.SetActive(true);
                text_earn1.gameObject.SetActive(false);
                text_clickearn.gameObject.SetActive(true);
                btn_VideoCut.interactable = true;
            }

        }
        else
        {
            Debug.Log("first");
            // The first buff ever takes the first table row's ID, so the table needs at least one
            // row here.
            GetID = m_ListTdCutUp[0].ID;
            SaveCutUpVideoGetNum();
            btn_VideoCut.gameObject.SetActive(true);
            text_earn1.gameObject.SetActive(false);
            text_clickearn.gameObject.SetActive(true);
            btn_VideoCut.interactable = true;
        }
    }

    //取得buff時間
    private float GetBuffDuration(float id)
    {
        // Scans every row, so with duplicate IDs the last match wins and an unknown ID yields 0.
        float g = 0;
        for (int i = 0; i < m_ListTdCutUp.Count; i++)
        {
            if (m_ListTdCutUp[i].ID == id)
            {
                g = m_ListTdCutUp[i].BuffDuration;
            }
        }
        // Table values are minutes; the result is seconds, e.g. 10 becomes 600.
        return g * 60;
    }

    //取得冷卻時間
    private float GetCountDownTime(float id)
    {
        // Same scan as GetBuffDuration, reading the cooldown column instead.
        float g = 0;
        for (int i = 0; i < m_ListTdCutUp.Count; i++)
        {
            if (m_ListTdCutUp[i].ID == id)
            {
                g = m_ListTdCutUp[i].CountDown;
            }
        }
        return g * 60;
    }

    //儲存第一次GoldBuff時間
    private void SaveGoldBuffFirstDateTime()
    {
        // Written with DateTime.ToString and read back with Convert.ToDateTime, both using the
        // current culture.
        Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.FirstGoldBuffDateTime, System.DateTime.Now.ToString());
    }

    //儲存切影片用GoldBuff時間
    private void SaveCutUpVideoDateTime()
    {
        Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.CutUpVideoDateTime, System.DateTime.Now.ToString());
    }

    //儲存Buff類型
    private void SaveCutUpVideoGetNum()
    {
        Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.CutUpVideoGetID, GetID);
    }

    public void MoveLetter()
    {
        StartCoroutine(LetterAni());
    }

    IEnumerator LetterAni()
    {
        // Slides the letter left 20 px per 0.02 s step, slowing by 0.6 px each step down to a
        // floor of 2 px, until x falls below 270. It then moves right in 10 px steps until x
        // passes 286 and plays the named animation.
        RectTransform letterRec = Btn_Letter.GetComponent<RectTransform>();
        float speed1 = 20;

        while (Btn_Letter.GetComponent<RectTransform>().anchoredPosition.x >= 270)
        {
            Btn_Letter.GetComponent<RectTransform>().anchoredPosition += new Vector2(-speed1, 0);
            yield return new WaitForSeconds(0.02f);
            if (speed1 >= 2f)
            {
                speed1 = speed1 - 0.6f;
            }
            else
            {
                speed1 = 2;
            }
        }

        while (Btn_Letter.GetComponent<RectTransform>().anchoredPosition.x <= 286)
        {
            Btn_Letter.GetComponent<RectTransform>().anchoredPosition += new Vector2(10, 0);
            yield return new WaitForSeconds(0.02f);
        }
        Btn_Letter.GetComponent<Animation>().Play("aniGameUISkipRock");
    }

    private void OnDestroy()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.UpdateCoin, UpdateCoinCallBack);
    }

    private void UpdateCoinCallBack(int id, object param)
    {
        // Starts the count animation. Once coins reach the next building upgrade cost, it triggers
        // guide step 6 pointing at the change-view button.
        m_IsCoinAni = true;
        if (Singleton.Instance.m_GameDataMgr.m_Coin >= Singleton.Instance.m_GameMgr.m_BuildMgr.NextCanLevelUpBuildCoin())
        {
            Singleton.Instance.m_GameMgr.m_BuildMgr.InitGuide(6, null, btn_ChangeView.gameObject);
        }
    }

    //進到畫面
    private void ShowSkip()
    {
        // Runs 20 seconds after Start through ShowSkipInvoke and marks skip mode before refreshing
        // the buttons.
        if (IsRewatdLevel)
        {
            return;
        }

        isSkip = true;
        SetFarmAndGlass();
    }

    //檢查是否為農場的判斷bool
    public void SetIsFarm(bool _bool)
    {
        isFarm = _bool;
    }
    public void SetIsSkip(bool _bool)
    {
        isSkip = _bool;
    }

    public void SetFarmAndGlass()
    {
        // On the farm the buff button is hidden; elsewhere it is shown again only while a buff is
        // counting down.
        if (isFarm == true)
        {
            btn_VideoCut.gameObject.SetActive(false);
        }
        else if(isBuffTime)
        {
            btn_VideoCut.gameObject.SetActive(true);
        }

        // In skip mode off the farm, the skip button takes the label's position and replaces it,
        // but only when a skip ad is available; otherwise nothing changes.
        if (isSkip)
        {
            if (isFarm)
            {
                btn_SkipLevel.gameObject.SetActive(false);
                lbl_ActionLevel.gameObject.SetActive(false);
            }
            else if (Singleton.Instance.m_GSdk.AdAvailable("SkipLevel", 0))
            {
                RectTransform temp1 = btn_SkipLevel.GetComponent<RectTransform>();
                RectTransform temp2 = lbl_ActionLevel.GetComponent<RectTransform>();
                temp1.anchoredPosition = temp2.anchoredPosition;
                btn_SkipLevel.gameObject.SetActive(true);
                lbl_ActionLevel.gameObject.SetActive(false);
            }
        }
        else
        {
            // Outside skip mode, the label is visible everywhere except the farm.
            if (isFarm)
            {
                lbl_ActionLevel.gameObject.SetActive(false);
            }
            else
            {
                lbl_ActionLevel.gameObject.SetActive(true);
            }
        }
    }

    public void StopSkipInvoke()
    {
        // CancelInvoke cancels every pending Invoke on this component, including a scheduled
        // ShowSkip.
        CancelInvoke();
    }
    public void ShowSkipInvoke()
    {
        Invoke("ShowSkip", 20);
    }


    //bg 閃紅光
    public void ChangeColor()
    {
        StartCoroutine("ChangeColor2");
    }
    public void stopChangeColor()
    {
        StopCoroutine("ChangeColor2");
    }
    IEnumerator ChangeColor2()
    {
        // Alternates the fill colour between two colours, stepping the lerp fraction by 0.1 every
        // 0.01 s until the exact end colour is reached. It runs until stopChangeColor stops it by
        // name.
        bool _bool1 = true;
        bool _bool2 = false;
        float time = 0;
        while (true)
        {
            if (slider.value <= 0 || slider.value > 0.2f)
            {
                StopCoroutine("ChangeColor2");
            }
            while (_bool1 == true)
            {
                Img_Fill.color = Color.Lerp(Gutil.StringToColor("ff1b1b"), Gutil.StringToColor("ffffff"), time);
                if (Img_Fill.color == Gutil.StringToColor("ffffff"))
                {
                    Debug.Log("1");
                    _bool1 = false;
                    _bool2 = true;
                }
                yield return new WaitForSeconds(0.01f);
                time = time + 0.1f;
            }
            time = 0;

            while (_bool2 == true)
            {
                Img_Fill.color = Color.Lerp(Gutil.StringToColor("ffffff"), Gutil.StringToColor("ff1b1b"), time);
                if (Img_Fill.color == Gutil.StringToColor("ff1b1b"))
                {
                    Debug.Log("2");
                    _bool1 = true;
                    _bool2 = false;
                }
                yield return new WaitForSeconds(0.01f);
                time = time + 0.1f;
            }
        }
    }

    private void Update()
    {
        //檢查是否顯示影片切換按鈕       
        checkShowVideoBtn += Time.deltaTime;
        // Neither an active buff nor the farm polls the buff button; the accumulator keeps growing
        // meanwhile.
        if (!isBuffTime)
        {
            if (checkShowVideoBtn >= 0.05f && !isFarm)
            {
                ShowVideoCutBtn();
                checkShowVideoBtn = 0;
            }
        }

        //金額動畫
        if (m_IsCoinAni)
        {
            // coinTimer grows by five times the game manager's m_delatTimer each frame; Mathf.Lerp
            // clamps any overshoot past 1.
            if (coinTimer < 1f)
            {
                coinTimer += Singleton.Instance.m_GameMgr.m_delatTimer * 5;
                text_Glass.text = Gutil.ConvertLongNum(Mathf.Lerp(m_CurCoin, Singleton.Instance.m_GameDataMgr.m_Coin, coinTimer));
            }
            else
            {
                // Resetting here makes the next coin change animate from the new total.
                coinTimer = 0;
                m_CurCoin = Singleton.Instance.m_GameDataMgr.m_Coin;
                m_IsCoinAni = false;
            }
        }
    }

}
