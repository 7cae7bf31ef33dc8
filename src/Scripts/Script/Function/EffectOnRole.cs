/*
 * Shows and hides one effect on the role in response to the ROLEEFFECT and ROLEEFFECTCLOSE events.
 * Each handler acts only when the event's type matches m_curEffctType. Start creates the effect
 * hidden under this object. An E_BulletLine effect sits one unit forward, and a TimerUtil schedule
 * toggles it through AlphUpdate until the close event cancels it.
 */
using UnityEngine;
/// <summary>
/// Function : 装备特效
/// </summary>
public class EffectOnRole : MonoBehaviour
{

    public GameObject m_EffectPrefeb;
    public GameDefine.E_EffectType m_curEffctType;

    Vector3 m_orgPosition;
    GameObject m_effect;

    void Awake()
    {
        // Registered here and removed in OnDestroy with the same delegates.
        vp_GlobalEvent<GameDefine.E_EffectType>.Register(EventName.ROLEEFFECT, EventResurgence);
        vp_GlobalEvent<GameDefine.E_EffectType>.Register(EventName.ROLEEFFECTCLOSE, EventEffectClose);

    }

    void Start()
    {
        PlayerData curData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        m_effect = GameObject.Instantiate(m_EffectPrefeb, curData.transform.position, transform.rotation) as GameObject;
        m_effect.SetActive(false);
        m_effect.transform.parent = transform;
        switch (m_curEffctType)
        {
            case GameDefine.E_EffectType.E_BulletLine:
                // Kept so each ROLEEFFECT event can put the bullet line back at one unit in front.
                m_orgPosition = new Vector3(0, 0, 1);
                m_effect.transform.localPosition = m_orgPosition;

                break;
        }

    }

    void OnDestroy()
    {
        vp_GlobalEvent<GameDefine.E_EffectType>.Unregister(EventName.ROLEEFFECT, EventResurgence);
        vp_GlobalEvent<GameDefine.E_EffectType>.Unregister(EventName.ROLEEFFECTCLOSE, EventEffectClose);

    }

    void EventResurgence(GameDefine.E_EffectType _value)
    {
        if (m_curEffctType == _value)
        {

            m_effect.SetActive(true);
        }
        if (m_curEffctType == _value)
        switch (_value)
        {
            case GameDefine.E_EffectType.E_BulletLine:
                m_effect.transform.localPosition = m_orgPosition;
                // Toggling starts from the shown state set just above.
                TimerUtil.InSchedule(0, AlphUpdate, 0.0001f);
                break;
        }
    }

    void EventEffectClose(GameDefine.E_EffectType _value)
    {
        if (m_curEffctType == _value)
        {
            m_effect.SetActive(false);
        }
        if (m_curEffctType == _value)
        switch (_value)
        {
            case GameDefine.E_EffectType.E_BulletLine:
                m_effect.SetActive(false);
                // The cancel goes by the name "AlphUpdate", matching the method scheduled in
                // EventResurgence, and leaves the effect hidden.
                TimerUtil.CancelAll("AlphUpdate");
                break;
        }
    }

    void AlphUpdate()
    {
        // Each call inverts the active state, so successive calls alternate between shown and
        // hidden.
        m_effect.SetActive(!m_effect.activeSelf);
    }
}
