/*
 * Runs a timed area attack for one enemy. InitSkill scales the effect by radius and sets the
 * timers, then each FixedUpdate counts both down. Because the check timer starts at 0, the first
 * hit lands on the first step and repeats once per interval, passing range and the Players mask to
 * BattleUtil.AttackMulti. When the duration runs out the object removes itself through
 * ResoucesLoading, and any later steps return early.
 */
using UnityEngine;

/// <summary>
/// 僵尸风暴技能：持续时间内每隔一段时间伤害范围内的玩家
/// </summary>
public class StormSkill : MonoBehaviour
{
    private float m_duration;
    private float m_interval;
    private float m_range;
    private float m_damage;
    private float m_checkTime;
    private EnemyModel m_enemy;

    public void InitSkill(float radius, float duration, float interval, float range, float damage, EnemyModel enemy)
    {
        transform.localScale = Vector3.one * radius;
        m_duration = duration;
        m_interval = interval;
        m_range = range;
        m_damage = damage;
        m_enemy = enemy;
        m_checkTime = 0;
    }

    void FixedUpdate()
    {
        if (m_duration <= 0)
        {
            return;
        }
        m_duration -= Time.deltaTime;
        m_checkTime -= Time.deltaTime;
        if (m_checkTime <= 0)
        {
            m_checkTime = m_interval;
            BattleUtil.AttackMulti(new DamageInfo(m_enemy, DamageInfo.DamageType.EnemyExplosion, transform, m_damage), m_range, Layers.Mask.Players);
        }
        if (m_duration <= 0)
        {
            ResoucesLoading.Instance.Remove(transform);
        }
    }
}
