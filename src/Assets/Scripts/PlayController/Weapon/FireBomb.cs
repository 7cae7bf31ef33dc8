using UnityEngine;

/// <summary>
/// 燃烧瓶：落地后在范围内持续燃烧
/// </summary>
public class FireBomb : Grenades
{
    private float m_life;
    private float m_burnTime;
    private float m_checkTime;

    public void initFireBomb(GameObject hand, DamageInfo.DamageType dt, ItemUseData data, float life)
    {
        m_life = life;
        initGrenades(hand, dt, data);
    }

    public void ThrowFireBomb(Vector3 target)
    {
        ThrowGrenades(target);
    }

    /// <summary>
    /// Instead of one blast, landing starts a burn lasting m_life seconds.
    /// </summary>
    protected override void DoExplosion()
    {
        m_burnTime = m_life;
        m_checkTime = 0;
    }

    void FixedUpdate()
    {
        if (m_burnTime <= 0)
        {
            return;
        }
        m_burnTime -= Time.deltaTime;
        m_checkTime -= Time.deltaTime;
        if (m_checkTime <= 0)
        {
            // Ticks come every Shot_gap seconds, but never closer than 0.5 s. The first tick lands
            // on the first step after landing, because the check timer starts at 0.
            m_checkTime = Mathf.Max(m_itemData.Shot_gap, 0.5f);
            float damage = Random.Range(m_itemData.Item_damage_lower, m_itemData.Item_damage_upper);
            BattleUtil.AttackMulti(new DamageInfo(this, m_damageType, transform, damage), m_itemData.Item_range, Layers.Mask.Players);
        }
        if (m_burnTime <= 0)
        {
            OnDestroyByCustom();
        }
    }
}
