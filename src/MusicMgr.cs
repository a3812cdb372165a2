/*
 * Plays the game's audio from Resources/Music. Two looping sources on this object carry background
 * tracks, while each effect gets its own temporary GameObject. Volumes follow the music and sound
 * flags in GameDataMgr, and a MusicUpdate event reapplies both background volumes from the music
 * flag. Clip names are supplied by the constants here.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicMgr : MonoBehaviour
{
    public AudioSource m_AudioSource;
    public AudioSource m_AudioSource2;   
    public const string Bgm1 = "bgm";
    public const string Farm = "farm";    
    public const string cutting = "cutting";
    public const string Cut2 = "Cut2";
    public const string victory = "victory";
    public const string failed = "failed";
    public const string dog = "dog";
    public const string Upgrade = "upgrade";
    public const string sign = "sign";
    public const string spin = "spin";
    public const string collectCoin = "goldCollect";
    public const string ClickNormal = "click";
    public const string fruit = "fruit";
    /// <summary>
    /// With music on, the first background source plays at 0.35 and the second at 1. Clicks play at
    /// 0.6.
    /// </summary>
    float mus1Value = 0.35f;
    float mus2Value = 1;
    float clickValue = 0.6f;
    List<AudioClip> listClip = new List<AudioClip>();

    void Awake()
    {
        // Both sources exist only once Awake has run. Singleton's m_MusicMgr getter adds this
        // component, which runs Awake at that moment.
        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.loop = true;
        m_AudioSource2 = gameObject.AddComponent<AudioSource>();
        m_AudioSource2.loop = true;
        Singleton.Instance.m_EventMgr.AddEvent(EventName.MusicUpdate, MusicUpdateCallBack);
    }

    public void Init()
    {
        
    }

    private void OnDestroy()
    {
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.MusicUpdate, MusicUpdateCallBack);
    }

    private void MusicUpdateCallBack(int id, object param)
    {
        m_AudioSource.volume = Singleton.Instance.m_GameDataMgr.m_MusicOpen ? mus1Value : 0;
        m_AudioSource2.volume = Singleton.Instance.m_GameDataMgr.m_MusicOpen ? mus2Value : 0;

    }

    public void PlayerBgMusic(string sound)
    {
        // This stops a running fade started by PlayerMusicEnd. Otherwise the repeating step would
        // keep lowering the volume set below.
        CancelInvoke();
        ResourceRequest request = Resources.LoadAsync("Music/" + sound);
        AudioClip asrc = request.asset as AudioClip;

        // Volume is set even when the clip is unchanged. Calling again with the same track
        // therefore only reapplies the music flag, without restarting playback.
        if (Singleton.Instance.m_GameDataMgr.m_MusicOpen)
        {
            m_AudioSource.volume = mus1Value;
        }
        else
        {
            m_AudioSource.volume = 0;
        }
        if (m_AudioSource.clip == asrc)
        {
            return;
        }

        m_AudioSource.Stop();
        m_AudioSource.clip = asrc;
        m_AudioSource.Play();
    }

    public void PlayerBgMusic2(string sound)
    {
        CancelInvoke();
        ResourceRequest request = Resources.LoadAsync("Music/" + sound);
        AudioClip asrc = request.asset as AudioClip;
        if (Singleton.Instance.m_GameDataMgr.m_MusicOpen)
        {
            m_AudioSource2.volume = mus2Value;
        }
        else
        {
            m_AudioSource2.volume = 0;
        }
        if (m_AudioSource2.clip == asrc)
        {
            return;
        }

        m_AudioSource2.Stop();
        m_AudioSource2.clip = asrc;
        m_AudioSource2.Play();
    }

    public void PlayerMusicEnd()
    {
       // Every 0.1 s the first source drops by 0.033. From 0.35 it reaches 0 after 11 steps, about
       // 1.1 s. The repeat continues until a PlayerBgMusic call cancels it, while Unity holds the
       // volume at 0.
       InvokeRepeating("BgMusicEnd", 0.1f, 0.1f);
      
    }

    public void BgMusicEnd()
    {
        m_AudioSource.volume -= 0.033f;
    }

    public void PlayerSound(string sound, float soundValue = 1)
    {
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen)
        {
            return;
        }
        GameObject go = new GameObject("AudioSource");
        AudioSource asrc = go.AddComponent<AudioSource>();
        AudioClip clip = Resources.Load("Music/" + sound) as AudioClip;
        if (clip == null)
        {
            Debug.Log("<color=#0037FF>Clip</color>" + sound + " Not found");
            return;
        }
        asrc.volume = soundValue;
        asrc.clip = clip;
        asrc.Play();
        // The object lives one second past the clip's length. For example, a 2.5 s clip is
        // destroyed after 3.5 s.
        Destroy(go, clip.length + 1);//销毁gameobject，防止内存泄漏
    }

    /// <summary>
    /// Returns the source so the caller can stop or destroy it. It loops and has no timed Destroy,
    /// so the caller owns its lifetime. Returns null when sound is off or the clip is missing.
    /// </summary>
    public AudioSource PlaySound(string sound, bool isLoop = false, float soundValue = 1)
    {
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen)
        {
            return null;
        }
        GameObject go = new GameObject("AudioSource");
        AudioSource asrc = go.AddComponent<AudioSource>();
        AudioClip clip = Resources.Load("Music/" + sound) as AudioClip;
        if (clip == null)
        {
            Debug.Log("<color=#0037FF>Clip</color>" + sound + " Not found");
            return null;
        }
        asrc.volume = soundValue;
        asrc.clip = clip;
        asrc.loop = true;
        asrc.Play();
        return asrc;
    }

    public void PlayerSoundNormal()
    {
        PlayerSound(ClickNormal, clickValue);
    }
}
