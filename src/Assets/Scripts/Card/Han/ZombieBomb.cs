/*
 * Places a zombie bomb where a ZOMBIEEXPLOSION_CREATE event says and triggers its explosion.
 * CreateZombieBomb moves the transform and stores the item data and damage type. DoExplosion
 * passes them on as EXPLOSION_CREATE to the same GameObject and plays one of two death sounds. It
 * hands the object to ResoucesLoading after 3.5 seconds.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ZombieBomb : MonoBehaviour
{
    private Transform m_transform;
    private ItemUseData m_itemData;
    private DamageInfo.DamageType m_damageType;
    private bool m_IsBurnning;
    private float m_totaltime;
    private float m_checktime;
    private Callback m_CallBack;
    public delegate void Callback();

    public ZombieBomb()
    {

    }

    private void Awake()
    {
        this.m_transform = base.transform;
        vp_TargetEvent<Vector3, DamageInfo.DamageType, ItemUseData>.Register(base.gameObject, EventName.ZOMBIEEXPLOSION_CREATE, new Action<Vector3, DamageInfo.DamageType, ItemUseData>(this.CreateZombieBomb));

    }

    private void OnDestroy()
    {
        // A new delegate to the same method on this instance compares equal, so this removes the
        // one registered in Awake.
        vp_TargetEvent<Vector3, DamageInfo.DamageType, ItemUseData>.Unregister(base.gameObject, EventName.ZOMBIEEXPLOSION_CREATE, new Action<Vector3, DamageInfo.DamageType, ItemUseData>(this.CreateZombieBomb));
    }

    private void Start()
    {
    }

    private void CreateZombieBomb(Vector3 _position, DamageInfo.DamageType damageType, ItemUseData data)
    {
        // Positioning comes before the explosion event, so a receiver that reads this transform
        // sees the new point.
        m_transform.position = _position;
        this.m_itemData = data;
        this.m_damageType = damageType;
        this.DoExplosion();
    }
    private void DoExplosion()
    {
        m_totaltime = m_itemData.Shot_time;
        m_IsBurnning = true;
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(m_transform.gameObject, EventName.EXPLOSION_CREATE, m_damageType, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
        // The int overload excludes the upper bound, so this picks sound 1 or 2.
        int i = UnityEngine.Random.Range(1, 3);
        AudioMusicManager.PlayEffectByID("Zombie_Bomb_Dead" + i, base.GetComponent<AudioSource>());
        // Removal comes on a fixed 3.5 s timer, independent of Shot_time.
        TimerUtil.In(3.5f, new TimerUtil.Callback(OnDestroyByCustom));
    }

    private void FixedUpdate()
    {
    }

    private void DoContinuedHurtUpdate()
    {
        if (m_IsBurnning)
        {
            if (m_totaltime > 0f)
            {
                m_totaltime -= Time.deltaTime;
                if (m_checktime <= 0f)
                {
                    m_checktime = m_itemData.Shot_gap;
                    vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(m_transform.gameObject, EventName.EXPLOSION_CREATE, m_damageType, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
                }
                else
                {
                    m_checktime -= Time.deltaTime;
                }
            }
            else
            {
                m_totaltime = m_itemData.Shot_time;
                m_IsBurnning = false;
                OnDestroyByCustom();
            }
        }
    }

    public void OnDestroyByCustom()
    {
        ResoucesLoading.Instance.Remove(base.transform);
    }
}
