/*
 * Sets the application's target frame rate and, about once per second, shows on a Text child how
 * many frames ran in the last period.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置帧率
/// </summary>
public class FPS : MonoBehaviour
{
    const float fpsMeasurePeriod = 1f;
    private int m_FpsAccumulator = 0;
    private float m_FpsNextPeriod = 0;
    private int m_CurrentFps;
    const string display = "{0} FPS";
    public Text m_Text;
    public int targetFramRate = 100;
    public void Init()
    {
        Application.targetFrameRate = targetFramRate;
        m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
        m_Text = Gutil.FindChirdInParent("Text", transform).GetComponent<Text>();
    }

    private void Update()
    {
        m_FpsAccumulator++;
        if (Time.realtimeSinceStartup > m_FpsNextPeriod)
        {
            m_CurrentFps = (int)(m_FpsAccumulator / fpsMeasurePeriod);
            m_FpsAccumulator = 0;
            // The deadline moves one period on from the previous deadline, not from now, so after
            // a long stall several frames in a row report until it catches up.
            m_FpsNextPeriod += 1;
            m_Text.text = string.Format(display, m_CurrentFps);
        }
    }
}
