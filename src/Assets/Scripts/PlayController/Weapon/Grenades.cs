using UnityEngine;

/// <summary>
/// 手雷：抛物线飞向目标，落地爆炸
/// </summary>
public class Grenades : MonoBehaviour
{
    protected DamageInfo.DamageType m_damageType;
    protected ItemUseData m_itemData;
    private bool m_IsFire;
    private Vector3 m_from;
    private Vector3 m_target;
    private float m_height;
    private float m_time;
    private float m_flyTime;
    private float m_speed = 15f;

    public bool initGrenades(GameObject hand, DamageInfo.DamageType dt, ItemUseData data)
    {
        if (hand == null || data == null)
        {
            return false;
        }
        m_damageType = dt;
        m_itemData = data;
        m_IsFire = false;
        gameObject.SetActive(true);
        transform.SetParent(hand.transform);
        transform.localPosition = Vector3.zero;
        return true;
    }

    public void ThrowGrenades(Vector3 target, Vector3 height = default(Vector3))
    {
        // The grenade is detached from the hand before the start position is read, so flight
        // begins at the hand's world position.
        ResoucesLoading.Instance.RestParent(transform);
        m_from = transform.position;
        m_target = target;
        // Only height.y is used. The default zero vector gives a height of 3.
        m_height = height == Vector3.zero ? 3f : height.y;
        m_time = 0;
        // Flight time = distance / 15, at least 0.1 s, e.g. 30 units take 2 s.
        m_flyTime = Mathf.Max(Vector3.Distance(m_from, target) / m_speed, 0.1f);
        m_IsFire = true;
    }

    void Update()
    {
        if (!m_IsFire)
        {
            return;
        }
        m_time += Time.deltaTime;
        float t = Mathf.Min(m_time / m_flyTime, 1f);
        Vector3 pos = Vector3.Lerp(m_from, m_target, t);
        // The arc offset 4h·t(1−t) is 0 at both ends and h at t = 0.5; with h = 3 the peak is 3
        // units above the straight line.
        pos.y += m_height * 4f * t * (1f - t);
        transform.position = pos;
        if (t >= 1f)
        {
            m_IsFire = false;
            DoExplosion();
        }
    }

    /// <summary>
    /// 爆炸：范围伤害
    /// </summary>
    protected virtual void DoExplosion()
    {
        float damage = m_itemData.AddFactor * Random.Range(m_itemData.Item_damage_lower, m_itemData.Item_damage_upper);
        // Player explosions hit the PlayerBlockers mask; every other type hits players.
        int mask = m_damageType == DamageInfo.DamageType.PlayerExplosion ? Layers.Mask.PlayerBlockers : Layers.Mask.Players;
        BattleUtil.AttackMulti(new DamageInfo(this, m_damageType, transform, damage), m_itemData.Item_range, mask);
        vp_GlobalEvent.Send(EventName.GRENADERBOOM);
        OnDestroyByCustom();
    }

    public void OnDestroyByCustom()
    {
        m_IsFire = false;
        ResoucesLoading.Instance.Remove(transform);
    }
}
