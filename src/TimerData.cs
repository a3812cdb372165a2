using System;

/// <summary>
/// One delayed call for TimeUtil: m_Action runs once, m_Time seconds after the timer was added.
/// </summary>
public class TimerData
{
    public float m_Time;
    public Action m_Action;
    private float m_PassTime = 0;

    public TimerData(float time, Action action)
    {
        m_Time = time;
        m_Action = action;
    }

    /// <summary>
    /// Adds deltaTime; once the delay has passed, runs the action and returns true (done).
    /// </summary>
    public bool Tick(float deltaTime)
    {
        m_PassTime += deltaTime;
        if (m_PassTime < m_Time)
        {
            return false;
        }
        if (m_Action != null)
        {
            m_Action();
        }
        return true;
    }
}
