using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 时间工具: frame timers (AddTimer) and static clock and date helpers.
/// </summary>
public class TimeUtil : MonoBehaviour
{
    private List<TimerData> m_ListTimer = new List<TimerData>();

    public void Init()
    {
        m_ListTimer.Clear();
    }

    public void AddTimer(TimerData timerData)
    {
        m_ListTimer.Add(timerData);
    }

    /// <summary>
    /// Drops every pending timer without running it.
    /// </summary>
    public void CancelTimerAll()
    {
        m_ListTimer.Clear();
    }

    /// <summary>
    /// Ticks a copy of the list, so an action may add timers or cancel all of them.
    /// </summary>
    void Update()
    {
        List<TimerData> timers = new List<TimerData>(m_ListTimer);
        for (int i = 0; i < timers.Count; i++)
        {
            if (m_ListTimer.Contains(timers[i]) && timers[i].Tick(Time.deltaTime))
            {
                m_ListTimer.Remove(timers[i]);
            }
        }
    }

    /// <summary>
    /// Milliseconds since 1970-01-01 UTC.
    /// </summary>
    public static long GetNowTimeFrom1970()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC.
    /// </summary>
    public static long GetNowTimeSecontFrom1970()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Seconds from dateBegin to dateEnd, negative when dateEnd is earlier.
    /// </summary>
    public static double ExecDateDiff(DateTime dateBegin, DateTime dateEnd)
    {
        return (dateEnd - dateBegin).TotalSeconds;
    }

    /// <summary>
    /// Countdown text: "hh:mm:ss" from one hour up, else "mm:ss"; below zero shows "00:00".
    /// </summary>
    public static string ConvertTime(float seconds)
    {
        int total = Mathf.Max(0, (int)seconds);
        int hour = total / 3600;
        int minute = total % 3600 / 60;
        int second = total % 60;
        if (hour > 0)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        }
        return string.Format("{0:D2}:{1:D2}", minute, second);
    }

    /// <summary>
    /// Calendar days from dateBegin to dateEnd: 1 for yesterday 23:59 to today 00:01.
    /// </summary>
    public static int Days(DateTime dateBegin, DateTime dateEnd)
    {
        return (dateEnd.Date - dateBegin.Date).Days;
    }
}
