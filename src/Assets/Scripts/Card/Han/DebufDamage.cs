/*
 * Applies a burn that repeats one fixed damage on its own GameObject. A ZombieExplosion
 * DEBUFF_CREATE stores the item and damage. FixedUpdate then sends DAMAGE about every Shot_gap
 * until Shot_time runs out, after which the object is handed to ResoucesLoading.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebufDamage : MonoBehaviour
{
    private ItemUseData m_itemData;

    private bool m_IsBurnning;

    private float m_totaltime;

    private float m_checktime;

    private DamageInfo m_damage;

    private void Awake()
    {
        vp_TargetEvent<DamageInfo, ItemUseData>.Register(base.gameObject, EventName.DEBUFF_CREATE, CreateDebuff);
    }

    private void OnDestroy()
    {
        vp_TargetEvent<DamageInfo, ItemUseData>.Unregister(base.gameObject, EventName.DEBUFF_CREATE, CreateDebuff);
    }

    private void CreateDebuff(DamageInfo _damage, ItemUseData _item)
    {
        DamageInfo.DamageType type = _damage.Type;
        // Other damage types leave the state unchanged.
        if (type != DamageInfo.DamageType.ZombieExplosion)
        {
        }
        else
        {
            m_itemData = _item;
            // Both bounds come from the same param_3 value, so the roll below always returns it
            // and every tick repeats that damage.
            m_itemData.Item_damage_lower = boss_skill.Instance().getFloatById(m_itemData.Item_ID, "param_3");
            m_itemData.Item_damage_upper = boss_skill.Instance().getFloatById(m_itemData.Item_ID, "param_3");
            m_IsBurnning = true;
            m_totaltime = (float)m_itemData.Shot_time;
            m_checktime = 0f;
            m_damage = _damage;
            m_damage.DamageF = UnityEngine.Random.Range((float)m_itemData.Item_damage_lower, (float)m_itemData.Item_damage_upper);
        }
    }

    private void FixedUpdate()
    {
        DoContinuedHurtUpdate();
    }

    private void DoContinuedHurtUpdate()
    {
        if (m_IsBurnning)
        {
            if (m_totaltime > 0f)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step.
                m_totaltime -= Time.deltaTime;
                // m_checktime starts at 0, so the first damage goes out on the first step; the
                // sending step does not count down, so ticks come about one step later than
                // Shot_gap.
                if (m_checktime <= 0f)
                {
                    m_checktime = (float)m_itemData.Shot_gap;
                    vp_TargetEvent<DamageInfo>.Send(base.gameObject, EventName.DAMAGE, m_damage, vp_TargetEventOptions.DontRequireReceiver);
                }
                else
                {
                    m_checktime -= Time.deltaTime;
                }
            }
            else
            {
                m_totaltime = (float)m_itemData.Shot_time;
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
