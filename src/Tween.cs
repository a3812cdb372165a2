using System;
using UnityEngine;

/// <summary>
/// Moves a Vector3 value of the transform from begin to end (or back when reversed) over costTime
/// seconds, then calls the onEnd given to Play. TweenPosition and TweenScale choose the value.
/// </summary>
public abstract class Tween : MonoBehaviour
{
    public Vector3 begin;
    public Vector3 end;
    public float costTime;

    private Vector3 m_From;
    private Vector3 m_To;
    private float m_Timer;
    private bool m_IsPlaying = false;
    private Action m_OnEnd;

    /// <summary>
    /// Starts from the first end at once; a new Play replaces one still running.
    /// </summary>
    public void Play(bool reverse = false, Action onEnd = null)
    {
        m_From = reverse ? end : begin;
        m_To = reverse ? begin : end;
        m_OnEnd = onEnd;
        m_Timer = 0;
        m_IsPlaying = true;
        Apply(m_From);
    }

    void Update()
    {
        if (!m_IsPlaying)
        {
            return;
        }
        m_Timer += Time.deltaTime;
        float t = costTime > 0 ? Mathf.Clamp01(m_Timer / costTime) : 1f;
        Apply(Vector3.Lerp(m_From, m_To, t));
        if (t >= 1f)
        {
            m_IsPlaying = false;
            Action onEnd = m_OnEnd;
            m_OnEnd = null;
            if (onEnd != null)
            {
                onEnd();
            }
        }
    }

    /// <summary>
    /// Sets the tweened value.
    /// </summary>
    protected abstract void Apply(Vector3 value);
}
