/*
 * Turns an EXPLOSION_CREATE event on its GameObject into damage: a single area hit for most types,
 * or one hit per second for ZombieExplosion.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    private DamageInfo.DamageType m_damageType;
    private ItemUseData m_itemData;
    private float m_totaltime;

    public DamageManager()
    {
    }

    private void Awake()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Register(base.gameObject, EventName.EXPLOSION_CREATE, CreateDamage);
    }

    private void OnDestroy()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Unregister(base.gameObject, EventName.EXPLOSION_CREATE, CreateDamage);
    }

    public void CreateDamage(DamageInfo.DamageType _damagetype, ItemUseData _item)
    {
        m_damageType = _damagetype;
        m_itemData = _item;
        if (_damagetype != DamageInfo.DamageType.ZombieExplosion)
        {
            //爆炸：范围伤害
            int mask = Layers.Mask.Players;
            if (_damagetype == DamageInfo.DamageType.PlayerExplosion || _damagetype == DamageInfo.DamageType.OilExplosion)
            {
                mask = Layers.Mask.PlayerBlockers;
            }
            // AddFactor scales a roll between the bounds, e.g. 1.5 times a roll of 14 gives 21.
            float damage = _item.AddFactor * Random.Range(_item.Item_damage_lower, _item.Item_damage_upper);
            BattleUtil.AttackMulti(new DamageInfo(this, _damagetype, base.transform, damage), _item.Item_range, mask);
        }
        else
        {
            // The stored fields feed PreDamage later, so another call replaces them; this path
            // ignores AddFactor.
            m_totaltime = _item.Shot_time;
            TimerUtil.InSchedule(0f, PreDamage, 1f);
        }
    }

    //僵尸爆炸：持续伤害，每秒一次
    private void PreDamage()
    {
        // Each call spends 1 from the budget, so Shot_time 5 gives hits at 0 to 4 seconds and the
        // sixth call cancels; 2.5 gives three hits.
        if (m_totaltime <= 0f)
        {
            TimerUtil.Cancel(PreDamage);
            return;
        }
        m_totaltime -= 1f;
        float damage = Random.Range(m_itemData.Item_damage_lower, m_itemData.Item_damage_upper);
        BattleUtil.AttackMulti(new DamageInfo(this, m_damageType, base.transform, damage), m_itemData.Item_range, Layers.Mask.Players, m_itemData);
    }
}
