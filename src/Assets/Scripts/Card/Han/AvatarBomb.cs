/*
 * Flies a projectile toward a target point and turns its end into an explosion event. Raising
 * CREATE_AVATARBOMB on this GameObject stores the damage data, aims the transform and sets the
 * fire flag. Update then moves the projectile until it nears the target or strays too far.
 * DoExplosion sends the stored data as EXPLOSION_CREATE to the same GameObject.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AvatarBomb : MonoBehaviour
{
    private Transform m_transform;
    private bool m_IsFire;
    private float m_speed = 20f;
    private DamageInfo.DamageType m_damageType;
    private ItemUseData m_itemData;
    private Vector3 m_target;

    private Vector3 m_pos=Vector3.zero;

    /// <summary>
    /// Range limit measured from the launch point m_pos; at 20 units per second it ends a flight
    /// after 7.5 seconds.
    /// </summary>
    private float m_CheckDistence = 150f;

    private void Awake()
    {
        m_transform = base.transform;
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData, Vector3>.Register(base.gameObject, EventName.CREATE_AVATARBOMB, CreateAvaterBomb);
    }

    private void OnDestroy()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData, Vector3>.Unregister(base.gameObject, EventName.CREATE_AVATARBOMB, CreateAvaterBomb);
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (m_IsFire)
        {
            // At 60 fps a step is about 0.33 units, inside the 1-unit arrival window; steps over 2
            // units can skip that window.
            m_transform.position += m_transform.forward * Time.deltaTime * m_speed;
            float _distance = Vector3.Distance(m_transform.position, m_pos);
            if(_distance > m_CheckDistence)
            {
                DoExplosion(m_transform.position);
                return;
            }
            if (Vector3.Distance(m_transform.position, m_target) < 1f)
            {
                DoExplosion(m_target);
            }
        }
    }

    public void CreateAvaterBomb(DamageInfo.DamageType damageType, ItemUseData data, Vector3 _target)
    {
        m_damageType = damageType;
        m_itemData = data;
        m_target = _target;
        FireBomb();
    }

    private void FireBomb()
    {
        AudioMusicManager.PlayEffectByID("fight_rocket", base.GetComponent<AudioSource>());
        m_IsFire = true;
        m_pos = m_transform.position;
        m_transform.forward = (m_target - m_transform.position).normalized;
    }

    private void DoExplosion(Vector3 v)
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(base.gameObject, EventName.EXPLOSION_CREATE, m_damageType, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
        CusDestory();
    }

    public void CusDestory()
    {
        // Clearing the flag first stops Update from moving the object if it stays alive after
        // Remove.
        m_IsFire = false;
        ResoucesLoading.Instance.Remove(base.transform);
    }
}
