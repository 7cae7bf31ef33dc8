using System.Collections.Generic;
using UnityEngine;

//音效管理：按ID播放、停止、暂停音效
public static class AudioMusicManager
{
    //音效、音乐开关：即玩家保存的设置(P_playerinfo)
    public static bool IsEffectClose
    {
        // These flags read and write the player's saved settings in P_playerinfo.
        get { return PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose; }
        set { PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose = value; }
    }
    public static bool IsMusicClose
    {
        get { return PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose; }
        set { PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose = value; }
    }
    public static bool isPause;
    //正在播放的音效 ID -> 声源
    private static Dictionary<string, AudioSource> m_playing = new Dictionary<string, AudioSource>();

    private static AudioSource GetDefaultSource()
    {
        GameObject mgr = GameObject.Find(FunctionSwitch.AUDIOMGR);
        if (mgr == null)
        {
            return null;
        }
        AudioSource source = mgr.GetComponent<AudioSource>();
        // Adds an AudioSource to the manager object if it has none. If the manager object is
        // missing this returns null, and callers play nothing.
        return source != null ? source : mgr.AddComponent<AudioSource>();
    }

    public static void PlayEffectByID(string id, AudioSource source = null, float delay = 0f, bool loop = false)
    {
        if (IsEffectClose || isPause || string.IsNullOrEmpty(id))
        {
            return;
        }
        if (source == null)
        {
            source = GetDefaultSource();
            if (source == null)
            {
                return;
            }
        }
        source.clip = Resources.Load<AudioClip>("Audio/" + id);
        source.loop = loop;
        // Only the latest source per ID is tracked. Playing the same ID on another source replaces
        // the entry, so StopEffectByID stops only that one.
        m_playing[id] = source;
        if (delay > 0)
        {
            // The source is checked again when the timer fires, since it may have been destroyed
            // during the delay.
            TimerUtil.In(delay, () => { if (source != null) source.Play(); });
        }
        else
        {
            source.Play();
        }
    }

    public static void Play3DEffectByID(string id, AudioSource source)
    {
        PlayEffectByID(id, source);
    }

    //播放指定次数
    public static void PlayEffectByIDSpecityTimes(AudioSource source, string id, int times, float delay)
    {
        for (int i = 0; i < times; i++)
        {
            // Play i is delayed by delay × (i + 1), e.g. 3 times at 0.5 start at 0.5, 1.0 and 1.5.
            // All plays share one source, so each start restarts it.
            PlayEffectByID(id, source, delay * (i + 1));
        }
    }

    public static void StopEffectByID(string id)
    {
        AudioSource source;
        if (m_playing.TryGetValue(id, out source))
        {
            if (source != null)
            {
                source.Stop();
            }
            m_playing.Remove(id);
        }
    }

    public static bool CheckIsPlayingEffect(string id)
    {
        AudioSource source;
        return m_playing.TryGetValue(id, out source) && source != null && source.isPlaying;
    }

    public static void PauseAllEffect()
    {
        foreach (AudioSource source in m_playing.Values)
        {
            if (source != null)
            {
                source.Pause();
            }
        }
    }

    public static void RecoverAllEffect()
    {
        // With effects switched off, paused sources stay paused.
        if (IsEffectClose)
        {
            return;
        }
        foreach (AudioSource source in m_playing.Values)
        {
            if (source != null && source.clip != null)
            {
                source.UnPause();
            }
        }
    }

    public static void ClearPool()
    {
        m_playing.Clear();
    }

    //背景音乐(菜单BG_out_music，战斗BG_in_music)：在声音管理器下的Music上循环播放，MUSICSTOP停止(true)或恢复(false)
    private static AudioSource m_music;

    public static void PlayMusicByID(string id)
    {
        if (m_music == null)
        {
            // The first call creates the Music object under the audio manager and registers
            // MUSICSTOP once. The manager object must exist.
            m_music = new GameObject("Music").AddComponent<AudioSource>();
            m_music.transform.parent = GameObject.Find(FunctionSwitch.AUDIOMGR).transform;
            vp_GlobalEvent<bool>.Register(EventName.MUSICSTOP, StopMusic);
        }
        m_music.clip = Resources.Load<AudioClip>("Audio/" + id);
        m_music.loop = true;
        // Applies the saved switch: music plays only when it is not closed.
        StopMusic(IsMusicClose);
    }

    private static void StopMusic(bool stop)
    {
        if (stop)
        {
            m_music.Stop();
        }
        else
        {
            m_music.Play();
        }
    }
}
