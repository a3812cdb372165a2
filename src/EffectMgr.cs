/*
 * Spawns particle effects by name through Gutil.InstanceGameObject, sets their colour and loop
 * flag, mutes their AudioSource when the game's sound setting is off, and removes them after the
 * longest start lifetime among their particle systems. Most variants destroy the object, while
 * ShowEffectOut and ShowEffectLocal pool a few named effects: a timer deactivates them, parks them
 * far away and queues them for the next request. m_ListEffectCatch serves both the EnemyHitEffect
 * name and the Gress crop effect, m_ListGoldGressEffectCatch the GoldGress one. Looping effects
 * from ShowEffect, ShowEffectOut and ShowEffectLocal are never removed here, so their caller owns
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectMgr
{
    private static EffectMgr instance;
    /// <summary>
    /// Created on first access and kept in the static field from then on.
    /// </summary>
    public static EffectMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EffectMgr();
            }
            return instance;
        }
    }
    /// <summary>
    /// 操控颜色
    /// </summary>
    /// <param name="color"></param>
    /// <param name="effect"></param>
    public void ChangeEffectColor(Color color, GameObject effect)
    {
        // MainModule is a struct, but its setters write through to the particle system, so
        // assigning startColor on the local copy takes effect for every system in effect and its
        // children.
        ParticleSystem[] systems = effect.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < systems.Length; i++)
        {
            ParticleSystem.MainModule system = systems[i].main;
            system.startColor = color;
        }
    }

    /// <summary>
    /// Inactive pooled objects, taken from the front and appended at the back; shared by
    /// ShowEffectOut for EnemyHitEffect and ShowEffectLocal for the Gress crop effect.
    /// </summary>
    private List<GameObject> m_ListEffectCatch = new List<GameObject>();
    /// <summary>
    /// Pool for the GoldGress crop effect in ShowEffectLocal.
    /// </summary>
    private List<GameObject> m_ListGoldGressEffectCatch = new List<GameObject>();

    /// <summary>
    /// 展示特效
    /// </summary>
    /// <param name="effectName">Resource文件夹下的路径</param>
    /// <param name="parent"></param>
    /// <param name="offset"></param>
    /// <param name="isLoop">循环播放</param>
    /// <returns></returns>
    public GameObject ShowEffect(string effectName, GameObject parent, Vector3 offset, Color color, bool isLoop = false)
    {
        // Sets the effect at offset in its own parent's local space, then colours every particle
        // system.
        GameObject effect = Gutil.InstanceGameObject(effectName, parent.gameObject);
        effect.transform.localPosition = offset;
        // Muting sets volume to 0 and is decided once at spawn time; a later change of the sound
        // setting does not reach this object.
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }
        ParticleSystem[] systems = effect.GetComponentsInChildren<ParticleSystem>();
        // time ends as the largest constant start lifetime, e.g. systems with 0.5, 1.2 and 0.8
        // give 1.2 s; with no particle systems it stays 0 and Destroy removes the object after the
        // current frame's update.
        float time = 0;
        for (int i = 0; i < systems.Length; i++)
        {
            if (systems[i].main.startLifetime.constant > time)
            {
                time = systems[i].main.startLifetime.constant;
            }
            ParticleSystem.MainModule system = systems[i].main;
            if (isLoop)
            {
                system.loop = true;
            }
            system.startColor = color;
        }
        if (!isLoop)
        {
            // Only one-shot effects are scheduled for destruction.
            Object.Destroy(effect, time);
        }
        return effect;
    }

    /// <summary>
    /// Spawns the effect as a sibling of parent (under parent's parent) at parent's local position
    /// plus offset, so it appears where parent is but does not follow it; parent must have a parent
    /// transform.
    /// </summary>
    public GameObject ShowEffectOut(string effectName, GameObject parent, Vector3 offset, Color color, bool isLoop = false)
    {
        GameObject effect = null;
        if (effectName == "EnemyHitEffect")
        {
            if (m_ListEffectCatch.Count > 0)
            {
                // A pooled object is moved to the current sibling level and reactivated, since the
                // timer callback left it inactive.
                effect = m_ListEffectCatch[0];
                m_ListEffectCatch.RemoveAt(0);
                effect.transform.SetParent(parent.transform.parent);
                effect.SetActive(true);
            }
            else
            {
                effect = Gutil.InstanceGameObject(effectName, parent.transform.parent.gameObject);
            }
        }
        else
        {
            effect = Gutil.InstanceGameObject(effectName, parent.transform.parent.gameObject);
        }
        effect.transform.localPosition = parent.transform.localPosition + offset;
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }

        ParticleSystem[] systems = effect.GetComponentsInChildren<ParticleSystem>();
        float time = 0;
        for (int i = 0; i < systems.Length; i++)
        {
            if (systems[i].main.startLifetime.constant > time)
            {
                time = systems[i].main.startLifetime.constant;
            }
            ParticleSystem.MainModule system = systems[i].main;
            if (isLoop)
            {
                system.loop = true;
            }
            system.startColor = color;
        }
        if (!isLoop)
        {
            if (effectName == "EnemyHitEffect")
            {
                // Instead of destroying, a timer of the same duration returns the object to the
                // pool: it is queued again, deactivated and moved to x = 10000 until reused.
                Singleton.Instance.m_TimeUtil.AddTimer(new TimerData(time, () =>
                {
                    m_ListEffectCatch.Add(effect);
                    effect.gameObject.SetActive(false);
                    effect.transform.localPosition = new Vector3(10000f, 0f, 0f);
                }));
            }
            else
            {
                Object.Destroy(effect, time);
            }
        }
        return effect;
    }
    /// <summary>
    /// 展示特效在局部
    /// </summary>
    /// <param name="effectName"></param>
    /// <param name="parent"></param>
    /// <param name="offset"></param>
    /// <param name="isLoop"></param>
    /// <returns></returns>
    public GameObject ShowEffect(string effectName, GameObject parent, Vector3 offset, bool isLoop = false)
    {
        // Same placement as ShowEffectOut but never pooled, and the prefab's colours are left as
        // they are.
        GameObject effect = Gutil.InstanceGameObject(effectName, parent.transform.parent.gameObject);
        effect.transform.localPosition = parent.transform.localPosition + offset;
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }
        ParticleSystem[] systems = effect.GetComponentsInChildren<ParticleSystem>();
        float time = 0;
        for (int i = 0; i < systems.Length; i++)
        {
            if (systems[i].main.startLifetime.constant > time)
            {
                time = systems[i].main.startLifetime.constant;
            }
            if (isLoop)
            {
                systems[i].loop = true;
            }
        }
        if (!isLoop)
        {
            Object.Destroy(effect, time);
        }
        return effect;
    }

    /// <summary>
    /// 特效展示在局部不填补生成的物体 ，用作动态等操作
    /// </summary>
    /// <param name="effectName"></param>
    /// <param name="parent"></param>
    /// <param name="offset"></param>
    /// <param name="isLoop"></param>
    /// <returns></returns>
    public GameObject ShowEffectLocal(string effectName, GameObject parent, Vector3 offset, bool isLoop = false)
    {
        // Places the effect at offset in parent's local space; the Gress and GoldGress crop
        // effects, found by CropsType in m_SceneBuild.dicCropsEffectPath, are pooled.
        GameObject effect = null;
        if (effectName == Singleton.Instance.m_SceneBuild.dicCropsEffectPath[CropsType.Gress])
        {
            if (m_ListEffectCatch.Count > 0)
            {
                // A reused object is not reparented: it keeps the parent it was first created
                // under, and offset applies in that parent's space.
                effect = m_ListEffectCatch[0];
                m_ListEffectCatch.RemoveAt(0);
            }
            else
            {
                effect = Gutil.InstanceGameObject(effectName, parent.gameObject);
            }
        }
        else if (effectName == Singleton.Instance.m_SceneBuild.dicCropsEffectPath[CropsType.GoldGress])
        {
            if (m_ListGoldGressEffectCatch.Count > 0)
            {
                effect = m_ListGoldGressEffectCatch[0];
                m_ListGoldGressEffectCatch.RemoveAt(0);
            }
            else
            {
                effect = Gutil.InstanceGameObject(effectName, parent.gameObject);
            }
        }
        else
        {
            effect = Gutil.InstanceGameObject(effectName, parent.gameObject);
        }
        // Needed for pooled objects, which the timer callback deactivated.
        effect.SetActive(true);
        effect.transform.localPosition = offset;
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }
        ParticleSystem[] systems = effect.GetComponentsInChildren<ParticleSystem>();
        float time = 0;
        for (int i = 0; i < systems.Length; i++)
        {
            if (systems[i].main.startLifetime.constant > time)
            {
                time = systems[i].main.startLifetime.constant;
            }
            if (isLoop)
            {
                ParticleSystem.MainModule system = systems[i].main;
                system.loop = true;
            }
        }
        if (!isLoop)
        {
            if (effectName == Singleton.Instance.m_SceneBuild.dicCropsEffectPath[CropsType.Gress])
            {
                // Each pooled name goes back to its own list when its timer fires.
                Singleton.Instance.m_TimeUtil.AddTimer(new TimerData(time, () =>
                {
                    m_ListEffectCatch.Add(effect);
                    effect.gameObject.SetActive(false);
                    effect.transform.localPosition = new Vector3(10000f, 0f, 0f);
                }));
            }
            else if (effectName == Singleton.Instance.m_SceneBuild.dicCropsEffectPath[CropsType.GoldGress])
            {
                Singleton.Instance.m_TimeUtil.AddTimer(new TimerData(time, () =>
                {
                    m_ListGoldGressEffectCatch.Add(effect);
                    effect.gameObject.SetActive(false);
                    effect.transform.localPosition = new Vector3(10000f, 0f, 0f);
                }));
            }
            else
            {
                Object.Destroy(effect, time);
            }
        }
        return effect;
    }

    /// <summary>
    /// 显示特效在某个点
    /// </summary>
    /// <param name="effectName"></param>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    /// <param name="isLoop"></param>
    public void ShowEffectAtPos(string effectName, GameObject parent, Vector3 pos, bool isLoop = false)
    {
        // Puts the effect at world position pos and destroys it after the longest start lifetime;
        // isLoop only sets the loop flag, and the Destroy call runs either way.
        GameObject effect = Gutil.InstanceGameObject(effectName, parent);
        effect.transform.position = pos;
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }
        ParticleSystem[] systems = effect.GetComponentsInChildren<ParticleSystem>();
        float time = 0;
        for (int i = 0; i < systems.Length; i++)
        {
            if (systems[i].main.startLifetime.constant > time)
            {
                time = systems[i].main.startLifetime.constant;
            }
            if (isLoop)
            {
                ParticleSystem.MainModule system = systems[i].main;
                systems[i].loop = true;
            }
        }
        Object.Destroy(effect, time);
    }
    /// <summary>
    /// Same, but pos is a local position and the lifetime is handed back through time so the caller
    /// can wait for the effect to end.
    /// </summary>
    public void ShowEffectAtPos(string effectName, GameObject parent, Vector3 pos,out float time, bool isLoop = false)
    {
        GameObject effect = Gutil.InstanceGameObject(effectName, parent);
        effect.transform.localPosition = pos;
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }
        ParticleSystem[] systems = effect.GetComponentsInChildren<ParticleSystem>();
        time = 0;
        for (int i = 0; i < systems.Length; i++)
        {
            if (systems[i].main.startLifetime.constant > time)
            {
                time = systems[i].main.startLifetime.constant;
            }
            if (isLoop)
            {
                ParticleSystem.MainModule system = systems[i].main;
                systems[i].loop = true;
            }
        }
        Object.Destroy(effect, time);
    }
}
