/*
 * Keeps the player's saved progress and settings in PlayerPrefs behind properties, plus date and
 * timer checks for daily rewards, offline rewards, reward boxes and a gold buff. Most numeric
 * getters cache the value in a field and reload from PlayerPrefs only while that field is 0, and
 * setters write through at once; most boolean flags and a few counters read PlayerPrefs on every
 * get instead. Several checks pair with a setter method: IsGetNoAdsReward with GetNoAdsReward,
 * IsLogin with SetLogin, IsShowOffline with SetOffLineCoin, IsShowBonusLevel with SetBonusLevel.
 * Reward box waits and buff durations come from table rows fetched through TableMgr.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameDataMgr
{

    private float coin = 0;
    private int heartNum = 0;
    private int highScore = 0;

    private float highDistance = 0;
    private int gameTimes = 0;
    private int actionLevel = 0;
    private int CurActionLevel = 0;

    private int bonusActionLevel = 0;

    private int showBigActionCount = 0;
    private int showBigCurActionLevel = 0;
    private int showRelaxActionCount = 0;
    private int appQuitActionTimes = 0;

    private bool isTutorail = false;
    private bool isGdpr = false;
    private bool isNoAds = false;

    private bool musicOpen = true;
    private bool soundOpen = true;
    private bool mobleOpen = true;

    /// <summary>
    /// Session-only flag, not saved to PlayerPrefs; SetOffLineCoin sets it, and IsShowOffline
    /// returns false while it stays true.
    /// </summary>
    public bool m_IsGetOffLineReward;
    private string offlineJson;

    private int loginDays;


    private int localNoticeTimes = 0;

    private bool isOpenLocalNoticeTime = false;
    private string boxTimeJson = string.Empty;
    private int boxTimes;


    private int GMBuildProduct = 0;

    private bool isGMAction = false;

    private bool Farm = false;

    /// <summary>
    /// Gold buff table rows, reloaded by CheckBuffTime on each call and scanned by GetBuffDuration.
    /// </summary>
    List<Td_GoldBuff.Param> m_ListTdCutUp = new List<Td_GoldBuff.Param>();
    /// <summary>
    /// Set to true by CheckBuffTime while a buff is running; nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool m_BuffTime = false;

    /// <summary>
    /// Setting saves the value and dispatches UpdateCoin so listeners can refresh. A cached 0
    /// counts as not yet loaded, so while the balance is 0 every get rereads PlayerPrefs.
    /// </summary>
    public float m_Coin
    {
        set
        {
            coin = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.Coin, coin);
            Singleton.Instance.m_EventMgr.DisEvent(EventName.UpdateCoin);
        }
        get
        {
            if (coin == 0)
            {
                coin = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsFloat(PrefsKey.Coin, 0);
            }
            return coin;
        }
    }

    public int m_HeartNUm
    {
        set
        {
            heartNum = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.HeartNum, heartNum);
        }
        get
        {
            if (heartNum == 0)
            {
                heartNum = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.HeartNum, 0);
            }
            return heartNum;
        }
    }


    public int m_HighScore
    {
        set
        {
            // Assigning the current value returns early with no write. Before the first get the
            // field is still 0, so assigning 0 at that point also skips the write.
            if (highScore == value)
            {
                return;
            }

            highScore = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.HighScore, highScore);
        }
        get
        {
            if (highScore == 0)
            {
                highScore = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.HighScore, 0);
            }
            return highScore;
        }
    }

    public float m_HighDistance
    {
        set
        {
            highDistance = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.HighDistance, highDistance);
        }
        get
        {
            if (highDistance == 0)
            {
                highDistance = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsFloat(PrefsKey.HighDistance, 0);
            }
            return highDistance;
        }
    }
    public int m_GameTimes
    {
        set
        {
            gameTimes = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.GameTimes, gameTimes);
        }
        get
        {
            if (gameTimes == 0)
            {
                gameTimes = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.GameTimes, 0);
            }
            return gameTimes;
        }
    }

    public int m_ActionLevel
    {
        set
        {
            actionLevel = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.ActionLevel, actionLevel);
        }
        get
        {
            if (actionLevel == 0)
            {
                // Defaults to 1 when nothing is saved, so level numbering starts at one rather
                // than zero.
                actionLevel = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.ActionLevel, 1);
            }
            return actionLevel;
        }
    }
    /// <summary>
    /// Saved under a literal key rather than a PrefsKey. Its value is also the suffix of the
    /// per-level quit-count and bonus keys below, so changing it switches which counters and flags
    /// those methods read.
    /// </summary>
    public int m_CurActionLevel
    {
        set
        {
            CurActionLevel = value;
            PlayerPrefs.SetInt("CurActionLevel", CurActionLevel);
        }
        get
        {
            if (CurActionLevel == 0)
            {
                CurActionLevel = PlayerPrefs.GetInt("CurActionLevel", 1);
            }
            return CurActionLevel;
        }
    }


    public int m_BounsActionLevel
    {
        set
        {
            bonusActionLevel = value;

            PlayerPrefs.SetInt("bonusActionLevel", bonusActionLevel);
        }
        get
        {
            if (bonusActionLevel == 0)
            {
                // Defaults to 1 when nothing is saved, like m_ActionLevel.
                bonusActionLevel = PlayerPrefs.GetInt("bonusActionLevel", 1);
            }
            return bonusActionLevel;
        }
    }

    public int m_ShowBigActionCount
    {
        set
        {
            showBigActionCount = value;

            PlayerPrefs.SetInt("showBigActionCount", showBigActionCount);
        }
        get
        {
            // The getter reads PlayerPrefs directly each time, so it returns the saved value, not
            // the field.
            return PlayerPrefs.GetInt("showBigActionCount", 0);
        }
    }

    public int m_ShowBigCurActionLevel
    {
        set
        {
            showBigCurActionLevel = value;

            PlayerPrefs.SetInt("showBigCurActionLevel", showBigCurActionLevel);
        }
        get
        {
            return PlayerPrefs.GetInt("showBigCurActionLevel", 0);
        }
    }

    public int m_ShowRelaxActionCount
    {
        set
        {
            showRelaxActionCount = value;

            // Saved under the key showRelaxAction, which differs from the property name; the
            // getter must use the same key.
            PlayerPrefs.SetInt("showRelaxAction", showRelaxActionCount);
        }
        get
        {
            return PlayerPrefs.GetInt("showRelaxAction", 0);
        }
    }

    public int GetAppQuitActionTimes()
    {
        // The key carries the current action level, so each level keeps its own count: at level 5
        // the key is AppQuitActionTimes5.
        return PlayerPrefs.GetInt("AppQuitActionTimes" + Singleton.Instance.m_GameDataMgr.m_CurActionLevel, 0);
    }

    public void SetAppQuitActionTimes()
    {
        // Read, increment, write back under the same level key: a stored 2 becomes 3. Changing
        // m_CurActionLevel between calls moves to a different counter.
        int appQuitTimes = GetAppQuitActionTimes();
        appQuitTimes++;

        PlayerPrefs.SetInt("AppQuitActionTimes" + Singleton.Instance.m_GameDataMgr.m_CurActionLevel, appQuitTimes);
    }

    public void ClearAppQuitActionTimes()
    {
        PlayerPrefs.SetInt("AppQuitActionTimes" + Singleton.Instance.m_GameDataMgr.m_CurActionLevel, 0);
    }

    public bool IsTutorail
    {
        set
        {
            isTutorail = value;

            PlayerPrefs.SetInt("IsTutorail", isTutorail ? 1 : 0);
        }
        get
        {
            // Stored as 1 or 0; any saved value other than 1 reads as false.
            isTutorail = PlayerPrefs.GetInt("IsTutorail", 0) == 1;
            return isTutorail;
        }
    }

    public bool m_MusicOpen
    {
        set
        {
            musicOpen = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.Music, musicOpen ? 1 : 0);
            Singleton.Instance.m_EventMgr.DisEvent(EventName.MusicUpdate);
        }
        get
        {
            musicOpen = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.Music, 1) == 1;
            return musicOpen;
        }
    }

    public bool m_SoundOpen
    {
        set
        {
            soundOpen = value;
            // Sound also drives music, and the m_MusicOpen setter dispatches MusicUpdate itself,
            // so one sound change dispatches MusicUpdate twice.
            m_MusicOpen = soundOpen;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.Sound, soundOpen ? 1 : 0);
            Singleton.Instance.m_EventMgr.DisEvent(EventName.MusicUpdate);
        }
        get
        {
            soundOpen = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.Sound, 1) == 1;
            return soundOpen;
        }
    }

    public bool m_MobleOpen
    {
        set
        {
            mobleOpen = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.MobelShake, mobleOpen ? 1 : 0);
        }
        get
        {
            mobleOpen = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.MobelShake, 1) == 1;
            return mobleOpen;
        }
    }

    public bool m_IsGdpr
    {
        set
        {
            isGdpr = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.IsGdpr, isGdpr ? 1 : 0);
        }
        get
        {
            isGdpr = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.IsGdpr, 0) == 1;

            return isGdpr;
        }
    }

    public bool m_IsNoAds
    {
        set
        {
            isNoAds = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.IsNoAds, isNoAds ? 1 : 0);
        }
        get
        {
            isNoAds = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.IsNoAds, 0) == 1;

            return isNoAds;
        }
    }


    public bool IsGetNoAdsReward()
    {
        // Without no-ads the method returns true at once and skips every date check.
        if (!m_IsNoAds)
        {
            return true;
        }


        DateTime now = DateTime.Now;
        // Today's date as JSON doubles as a PlayerPrefs key; GetNoAdsReward sets that key to 1, so
        // a later call on the same day returns true here.
        string json = JsonUtility.ToJson(new TimeData { Year = now.Year, Mouth = now.Month, Day = now.Day });

        if (PlayerPrefs.GetInt(json, 0) == 1)
        {
            return true;
        }

        string lastJson = PlayerPrefs.GetString(PrefsKey.NoAdsRewardData.ToString(), string.Empty);

        if (string.IsNullOrEmpty(lastJson))
        {
            return false;
        }

        TimeData lastData = JsonUtility.FromJson<TimeData>(lastJson);

        // Builds midnight of the last saved day. Now carries the time of day, so a saved date of
        // today or earlier compares earlier and returns false below; only a saved date after today
        // returns true.
        DateTime lastTime = new DateTime(lastData.Year, lastData.Mouth, lastData.Day);

        if (now.Ticks > lastTime.Ticks)
        {
            return false;
        }

        return true;
    }

    public void GetNoAdsReward()
    {
        DateTime now = DateTime.Now;
        string json = JsonUtility.ToJson(new TimeData { Year = now.Year, Mouth = now.Month, Day = now.Day });

        // Saves today both as the last reward date and as the per-day flag key that
        // IsGetNoAdsReward checks first.
        PlayerPrefs.SetString(PrefsKey.NoAdsRewardData.ToString(), json);
        PlayerPrefs.SetInt(json, 1);
    }
    public string m_OfflineJson
    {
        set
        {
            offlineJson = value;
            PlayerPrefs.SetString("OffLineJson", value);
        }
        get
        {
            if (string.IsNullOrEmpty(offlineJson))
            {
                // A missing key yields the marker "1", which IsShowOffline treats as no saved
                // timestamp.
                offlineJson = PlayerPrefs.GetString("OffLineJson", "1");
            }
            return offlineJson;
        }
    }

    public bool IsShowOffline()
    {
        if (m_IsGetOffLineReward)
        {
            return false;
        }

        // With no saved time, the current time is stored and false returned, so the first check
        // never shows an offline reward.
        if (string.IsNullOrEmpty(m_OfflineJson) || m_OfflineJson == "1")
        {
            DateTime now = DateTime.Now;
            string json = JsonUtility.ToJson(new OffLineTime { Year = now.Year, Mouth = now.Month, Day = now.Day, Hour = now.Hour, Minute = now.Minute, Second = now.Second });
            m_OfflineJson = json;

            return false;
        }

        OffLineTime lastData = JsonUtility.FromJson<OffLineTime>(m_OfflineJson);

        DateTime lastTime = new DateTime(lastData.Year, lastData.Mouth, lastData.Day, lastData.Hour, lastData.Minute, lastData.Second);

        double time = TimeUtil.ExecDateDiff(lastTime, DateTime.Now);

        // The ExecDateDiff result is divided by 60 and must exceed 1: a difference of 90 gives 1.5
        // and returns true, while 60 gives exactly 1 and returns false.
        float curMinute = (float)time / 60;

        if (curMinute > 1f)
        {
            return true;
        }

        return false;
    }

    public void SetOffLineCoin()
    {
        DateTime now = DateTime.Now;
        string json = JsonUtility.ToJson(new OffLineTime { Year = now.Year, Mouth = now.Month, Day = now.Day, Hour = now.Hour, Minute = now.Minute, Second = now.Second });
        // Restarts the offline clock from now and raises the session flag, so IsShowOffline
        // returns false while the flag stays set.
        m_OfflineJson = json;
        m_IsGetOffLineReward = true;
    }

    /// <summary>
    /// Plain auto-property; unlike the members around it, nothing is written to PlayerPrefs.
    /// </summary>
    public int PerLevelTimes { get; set; }


    public int m_LoginDays
    {
        set
        {
            loginDays = value;
            Singleton.Instance.m_PlayerPrefsMgr.SetPrefs(PrefsKey.loginDays, loginDays);
        }
        get
        {
            if (loginDays == 0)
            {
                loginDays = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsInt(PrefsKey.loginDays, 0);
            }
            return loginDays;
        }
    }

    public bool IsLogin()
    {
        DateTime now = DateTime.Now;
        string json = JsonUtility.ToJson(new TimeData { Year = now.Year, Mouth = now.Month, Day = now.Day });

        // Same per-day key scheme as IsGetNoAdsReward, with a Login- prefix so the two daily flags
        // use separate keys.
        if (PlayerPrefs.GetInt("Login-" + json, 0) == 1)
        {
            return true;
        }

        string lastJson = PlayerPrefs.GetString(PrefsKey.LoginData.ToString(), string.Empty);

        if (string.IsNullOrEmpty(lastJson))
        {
            return false;
        }

        TimeData lastData = JsonUtility.FromJson<TimeData>(lastJson);

        DateTime lastTime = new DateTime(lastData.Year, lastData.Mouth, lastData.Day);

        if (now.Ticks > lastTime.Ticks)
        {
            return false;
        }

        return true;
    }

    public void SetBonusLevel()
    {
        PlayerPrefs.SetInt("IsShowBonusLevel" + m_CurActionLevel, 1);
    }

    public bool IsShowBonusLevel()
    {
        // No default is passed, so a level never marked by SetBonusLevel reads 0 and returns
        // false.
        return PlayerPrefs.GetInt("IsShowBonusLevel" + m_CurActionLevel) == 1;
    }

    public void SetLogin()
    {
        DateTime now = DateTime.Now;
        string json = JsonUtility.ToJson(new TimeData { Year = now.Year, Mouth = now.Month, Day = now.Day });

        PlayerPrefs.SetString(PrefsKey.LoginData.ToString(), json);
        PlayerPrefs.SetInt("Login-" + json, 1);
    }

    public string m_BoxTimeJson
    {
        set
        {
            boxTimeJson = value;
            PlayerPrefs.SetString("BoxTimeJson", boxTimeJson);
        }
        get
        {
            // Always reads PlayerPrefs; on the first read with nothing saved it stamps the current
            // time and saves it, so the box wait counts from that first access.
            boxTimeJson = PlayerPrefs.GetString("BoxTimeJson", string.Empty);
            if (string.IsNullOrEmpty(boxTimeJson))
            {
                BoxTimeData data = new BoxTimeData();
                data.SetNow();
                boxTimeJson = JsonUtility.ToJson(data);
                PlayerPrefs.SetString("BoxTimeJson", boxTimeJson);
            }
            return boxTimeJson;
        }
    }


    public bool IsCanGetBoxReward(out string time)
    {
        time = "0";
        if (string.IsNullOrEmpty(m_BoxTimeJson))
        {
            return true;
        }

        BoxTimeData lastData = JsonUtility.FromJson<BoxTimeData>(m_BoxTimeJson);
        // The next box is table row m_BoxTimes + 1: with no boxes taken, row 1 sets the wait.
        Td_RewardBox.Param box = TableMgr.Instance.GetRewardBox(m_BoxTimes + 1);
        double needtimes = (float)box.NeedTime * 60;

        // Remaining wait is NeedTime times 60 minus the time since the saved stamp: NeedTime 10
        // gives 600, and 450 elapsed leaves 150, so the method returns false.
        double leftTimess = needtimes - TimeUtil.ExecDateDiff(lastData.GetDateTime(), System.DateTime.Now);

        // time is filled before the check, so a box that is due gets the formatted zero or
        // negative remainder instead of the initial "0".
        time = TimeUtil.ConvertTime((float)leftTimess);
        if (leftTimess <= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same calculation as IsCanGetBoxReward without formatting; the result goes negative once the
    /// wait has passed.
    /// </summary>
    public double GetBoxLeftTime()
    {
        if (string.IsNullOrEmpty(m_BoxTimeJson))
        {
            return 0;
        }

        BoxTimeData lastData = JsonUtility.FromJson<BoxTimeData>(m_BoxTimeJson);
        Td_RewardBox.Param box = TableMgr.Instance.GetRewardBox(m_BoxTimes + 1);
        double needtimes = (float)box.NeedTime * 60;
        double leftTimess = needtimes - TimeUtil.ExecDateDiff(lastData.GetDateTime(), System.DateTime.Now);

        return leftTimess;
    }
    public int m_LocalNoticeTimes
    {
        set
        {
            localNoticeTimes = value;

            PlayerPrefs.SetInt("localNoticeTimes", localNoticeTimes);
        }
        get
        {
            localNoticeTimes = PlayerPrefs.GetInt("localNoticeTimes", 0);
            return localNoticeTimes;
        }
    }

    public bool m_IsOpenLocalNoticeTime
    {
        set
        {
            isOpenLocalNoticeTime = value;

            PlayerPrefs.SetInt("isOpenLocalNoticeTime", isOpenLocalNoticeTime ? 1 : 0);
        }
        get
        {
            isOpenLocalNoticeTime = PlayerPrefs.GetInt("isOpenLocalNoticeTime", 0) == 1;
            return isOpenLocalNoticeTime;
        }
    }

    public int m_BoxTimes
    {
        set
        {
            boxTimes = value;
            // Wraps to 0 once the count reaches the number of box rows: with 5 rows, setting 5
            // stores 0 and the cycle restarts at row 1.
            if (boxTimes >= TableMgr.Instance.GetRewardBoxList().Count)
            {
                boxTimes = 0;
            }
            PlayerPrefs.SetInt("BoxTimes", boxTimes);
        }
        get
        {
            // A cached 0 counts as not loaded, so while the count is 0 each get rereads
            // PlayerPrefs.
            if (boxTimes == 0)
            {
                boxTimes = PlayerPrefs.GetInt("BoxTimes", 0);
            }
            return boxTimes;
        }
    }

    public int m_GMBuildProduct
    {
        set
        {
            GMBuildProduct = value;

            PlayerPrefs.SetInt("GMBuildProduct", GMBuildProduct);
        }
        get
        {
            return PlayerPrefs.GetInt("GMBuildProduct", 0);
        }
    }

    /// <summary>
    /// Held only in memory, so each new instance starts at false.
    /// </summary>
    public bool m_IsGMAction
    {
        set
        {
            isGMAction = value;
        }
        get
        {
            return isGMAction;
        }
    }


    public bool m_Farm
    {
        set
        {
            Farm = value;

            PlayerPrefs.SetInt("isFarm", Farm ? 1 : 0);
        }
        get
        {
            Farm = PlayerPrefs.GetInt("isFarm", 0) == 1;
            return Farm;
        }
    }
    public bool CheckBuffTime()
    {
        // The table is reloaded into m_ListTdCutUp first because GetBuffDuration scans that list.
        m_ListTdCutUp = TableMgr.Instance.GetGoldBuff();
        float id = 0;
        if (PlayerPrefs.HasKey(PrefsKey.CutUpVideoGetID.ToString()))
        {
            id = Singleton.Instance.m_PlayerPrefsMgr.GetPrefsFloat(PrefsKey.CutUpVideoGetID, 0);

            if (PlayerPrefs.HasKey(PrefsKey.CutUpVideoDateTime.ToString()))
            {
                DateTime dateNow = System.DateTime.Now;
                // The saved start time is a string parsed by Convert.ToDateTime using the current
                // culture; a string in another format throws FormatException.
                DateTime dateSave = Convert.ToDateTime(Singleton.Instance.m_PlayerPrefsMgr.GetPrefsString(PrefsKey.CutUpVideoDateTime, string.Empty));
                double mytime = TimeUtil.ExecDateDiff(dateSave, dateNow);
                // Duration comes from the row whose ID matches the saved one; an unknown ID gives
                // 0, so the buff never counts as running.
                if (mytime < GetBuffDuration(id))
                {
                    m_BuffTime = true;
                }
            }
        }

        // Because this method only ever sets the field to true, an earlier true is returned again
        // without a new time check.
        return m_BuffTime;
    }
    float GetBuffDuration(float id)
    {
        float time = 0;
        // Linear scan with no early exit, so if IDs repeat the last matching row wins.
        for (int index = 0; index < m_ListTdCutUp.Count; index++)
        {
            if (m_ListTdCutUp[index].ID == id)
            {
                time = m_ListTdCutUp[index].BuffDuration;
            }
        }
        // Table duration times 60: BuffDuration 5 becomes 300 for comparison with the ExecDateDiff
        // result.
        return time * 60;
    }

    private int gameHighestCoin;

    public int m_GameHighestCoin
    {
        set
        {
            gameHighestCoin = value;

            PlayerPrefs.SetInt("gameHighestCoin", gameHighestCoin);
        }
        get
        {
            if (gameHighestCoin == 0)
            {
                gameHighestCoin = PlayerPrefs.GetInt("gameHighestCoin", 0);
            }
            return gameHighestCoin;
        }
    }
}

/// <summary>
/// Timestamp split into public int fields so JsonUtility can turn it into the string stored in
/// m_BoxTimeJson.
/// </summary>
public class BoxTimeData
{
    public int Year;
    public int Mouth;
    public int Day;
    public int Hour;
    public int Minute;
    public int Second;

    public void SetNow()
    {
        DateTime now = DateTime.Now;
        this.Year = now.Year;
        this.Mouth = now.Month;
        this.Day = now.Day;
        this.Hour = now.Hour;
        this.Minute = now.Minute;
        this.Second = now.Second;
    }

    public DateTime GetDateTime()
    {
        // Rebuilds the time to whole seconds; any sub-second part at SetNow is lost.
        return new DateTime(Year, Mouth, Day, Hour, Minute, Second);
    }
}
