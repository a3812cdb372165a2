/*
 * Plays the Animator's states from listAnimation one after another, in list order with wraparound
 * or at random when IsRandom is set, holding each for its keepTime in frames converted to seconds
 * by AnimationFps; each DoAnimation call schedules the next one with Invoke.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationTools : MonoBehaviour
{
    public List<AnimationInfo> listAnimation = new List<AnimationInfo>();
    private Animator m_Ani;
    public bool IsRandom;
    public float AnimationFps = 30;
    private int index;

    private void Awake()
    {
        m_Ani = GetComponent<Animator>();
        if (listAnimation.Count > 0 && m_Ani != null)
        {
            index = 0;
            // Entry 0 is not played here; its keepTime only sets the first delay (e.g. 60 frames
            // at 30 fps is 2 s) before DoAnimation switches to the next entry.
            Invoke("DoAnimation", listAnimation[index].keepTime / AnimationFps);
        }
    }

    private void DoAnimation()
    {
        if (IsRandom)
        {
            index = Random.Range(0, listAnimation.Count);
            if (index == listAnimation.Count)
            {
                index--;
            }
        }
        else
        {
            index++;
            if (index >= listAnimation.Count)
            {
                index = 0;
            }
        }
        m_Ani.CrossFade(listAnimation[index].aniName, 0, 0);
        Invoke("DoAnimation", listAnimation[index].keepTime / AnimationFps);
    }
}

[System.Serializable]
public class AnimationInfo
{
    public float keepTime;
    public string aniName;
}
