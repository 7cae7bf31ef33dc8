/*
 * Loads one effect's settings from the effect config by id and makes one hidden instance of its
 * prefab. The instance can be attached to a parent and made to hide itself after a set time.
 * ShowEffect sets the wanted visibility and applies it after a delay through a timer, and plays
 * the effect's sound when it does.
 */
using UnityEngine;
public class CommomEffect
{

    public GameObject m_EffectPrefeb;
    /// <summary>
    /// Made once and reused; later CreateEffect calls keep this instance even when the id points to
    /// a different path.
    /// </summary>
    GameObject m_effect;

    bool m_IsShow;
    public EffectInfo m_effectinfo;

    Vector3 m_orgPosition;
    Transform m_transform;

 
    //创建特效
    public void CreateEffect(Transform _parent, int _id)
    {
        m_transform = _parent;
        m_effectinfo = new EffectInfo(_id);
        if (m_effect == null)
        {
            m_EffectPrefeb = Resources.Load(m_effectinfo.m_effectpath.ToString()) as GameObject;
            m_effect = GameObject.Instantiate(m_EffectPrefeb, _parent.transform.position, _parent.transform.rotation) as GameObject;
        }
        if (m_effectinfo.m_IsRelyOn)
           m_effect.transform.parent = m_transform;
        m_effect.transform.position = _parent.transform.position;
        m_effect.transform.rotation = _parent.transform.rotation;
        m_effect.SetActive(false);
        // This timer starts when the effect is created, not when it is shown; a play time of 0 or
        // less means it never hides by itself.
        if (m_effectinfo.m_playTime > 0)
            TimerUtil.In(m_effectinfo.m_playTime, HideEffect);
    }

    public void ShowEffect(bool isShow = true, float delay = 0)
    {
        // Stored in a field, so every pending delayed callback applies the most recent value.
        m_IsShow = isShow;
        if (m_effect)
        {
            TimerUtil.In(delay,ShowEffectByDelay);
        }
        else
        {
            LogSystem.Logger.LogWarning("m_effect is null");
        }
    }

    void ShowEffectByDelay()
    {
        // The sound plays on hide calls as well as show calls.
        AudioMusicManager.PlayEffectByID(m_effectinfo.m_effectVoice);//特效播放声音
        m_effect.SetActive(m_IsShow);
    }
    //播放时间到了隐藏特效
    void HideEffect()
    {
        // Hiding goes through ShowEffect, so it also waits for the timer and plays the sound.
        ShowEffect(false, 0);
    }

}


/// <summary>
/// 特效信息
/// </summary>
public class EffectInfo
{
    public int m_ID;

    public int m_effectID;

    public string m_effectpath;

    public string m_effectName;

    public float m_delayTime;

    public bool m_IsRelyOn;

    public int m_PosType;

    public Vector3 m_position;

    public int m_rotateType;

    public Vector3 m_rotation;

    public float m_playTime;

    public bool m_IsLoop;

    public string m_effectVoice;

    public EffectInfo(int _ID)
    {
        LoadEffectByID(_ID);
    }

    public bool LoadEffectByID(int _ID)
    {
        m_ID = _ID;
        m_effectID = effectConfig.Instance().getIntById(m_ID.ToString(), "ResourceID");
        m_effectpath = effectConfig.Instance().getById(m_ID.ToString(), "path");
        m_effectName = effectConfig.Instance().getById(m_ID.ToString(), "name");
        // Read through the integer getter and then stored as a float; m_playTime is read the same
        // way.
        m_delayTime = effectConfig.Instance().getIntById(m_ID.ToString(), "delay");

        int reply = effectConfig.Instance().getIntById(m_ID.ToString(), "relyon");
        // Only a value of exactly 1 counts as true, here and for loop.
        if (reply == 1)
        {
            m_IsRelyOn = true;
        }
        else
        {
            m_IsRelyOn = false;
        }

        
        m_PosType = effectConfig.Instance().getIntById(m_ID.ToString(), "positionType");
        m_position = effectConfig.Instance().GetVect3ById(m_ID.ToString(), "position");

        m_rotateType = effectConfig.Instance().getIntById(m_ID.ToString(), "directionType");
        m_rotation = effectConfig.Instance().GetVect3ById(m_ID.ToString(), "direction");

        m_playTime = effectConfig.Instance().getIntById(m_ID.ToString(), "time");
        int loop = effectConfig.Instance().getIntById(m_ID.ToString(), "loop");
        if (loop == 1)
        {
            m_IsLoop = true;
        }
        else
        {
            m_IsLoop = false;
        }

        m_effectVoice = effectConfig.Instance().getById(m_ID.ToString(), "effectVoice");


        // Returns true on every path.
        return true;
    }
}
