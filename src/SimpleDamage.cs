/*
 * Gives a scene prop health from its item data, takes damage from DAMAGE events aimed at its
 * object, and at zero health hides its renderers and collider; crates also raise an explosion
 * event. The object stays active, so the NEWLEVEL handler restores health, renderers and collider.
 */
using LogSystem;
using System;
using UnityEngine;

public class SimpleDamage : MonoBehaviour
{
    private ItemUseData m_itemData;
    public string m_itemId;
    /// <summary>
    /// ʺͷѪmeshrender
    /// </summary>
    public Renderer[] m_renders;
    
    private void Awake()
    {
        // Renderers are gathered once here, so children added later are neither hidden nor
        // restored.
        m_renders = this.transform.GetComponentsInChildren<Renderer>();

        vp_GlobalEvent.Register(EventName.NEWLEVEL, ResetBlidage);
        vp_TargetEvent<DamageInfo>.Register(this.gameObject, EventName.DAMAGE, Damage);
        m_itemData = new ItemUseData();
        // m_itemId must be set before Awake; Item_HP replaces the default of 10 below.
        m_itemData.LoadDataById(m_itemId);
        m_MaxHealth = m_itemData.Item_HP;
        m_CurrentHealth =m_MaxHealth;
        ColliderCache.Instance.Add(this.gameObject, this.gameObject);
    }
    float m_MaxHealth = 10;
    float m_CurrentHealth = 10;

    /// <summary>
    /// ùػϡ
    /// </summary>
    private void ResetBlidage()
    {
        m_CurrentHealth = m_MaxHealth;
        for (int j = 0; j < m_renders.Length; j++)
        {
            m_renders[j].enabled = true;
        }
        this.gameObject.GetComponent<Collider>().enabled = true;
        this.gameObject.SetActive(true);
       
    }
    /// <param name="damage">˺</param>
    public virtual void Damage(DamageInfo damage)
    {
        // Damage typed OilExplosion, the type Die sends, is ignored.
        if (damage.Type == DamageInfo.DamageType.OilExplosion)
        {
            return;
        }

        if (m_CurrentHealth <= 0)
        {
            return;
        }

        BattleUtil.AttackStu mAttackStu = new BattleUtil.AttackStu();
        GetDamage(damage, mAttackStu);

        if (damage.DamageF > 0)
        {
            // Health is clamped at zero, which the repeat guard above and isDie both test.
            m_CurrentHealth = Mathf.Max(m_CurrentHealth - damage.DamageF, 0);
        }
        if (m_CurrentHealth <= 0)
        {
            Die(1);
        }
    }
    public bool isDie()
    {
        return m_CurrentHealth <= 0;
    }

    /// <summary>
    /// 󹥻˺
    /// </summary>
    /// <param name="damage"></param>
    private void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {
        float nA = 0;
        BattleUtil.Instance.GetAttackStu(damage, attackStu);
        // Attack minus nA (0) is floored at 1, multiplied by weight and crit, then Random.Range(0,
        // 5) adds an int from 0 to 4; attack 20, weight 1 and crit 1.5 give 30 to 34.
        float lDamage = Mathf.Max(attackStu.attack - nA, 1) * attackStu.attackWeight * attackStu.critDamage + UnityEngine.Random.Range(0, 5);
        damage.DamageF = lDamage;
    }

    public virtual void Die( int iscrit)
    {
        // Disabled or inactive props do nothing.
        if (!this.gameObject || !base.enabled || !this.gameObject.activeSelf)
        {
            return;
        }
        if (this.gameObject.layer == Layers.Crate)
        {
            GameStatistics.addCrateCount(1);

            vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(this.gameObject, EventName.EXPLOSION_CREATE, 
                DamageInfo.DamageType.OilExplosion, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
        }
        

        // ؾ
        Disappear(this.gameObject);
    }
   
    /// <param name="o"></param>
    void Disappear(GameObject o)
    {
        // Only hides the prop; it stays active so ResetBlidage can bring it back.
        for (int i = 0; i < this.m_renders.Length; i++)
        {
            m_renders[i].enabled = false;
        }
        o.GetComponent<Collider>().enabled = false;
    }

    private void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.NEWLEVEL, ResetBlidage);
        vp_TargetEvent<DamageInfo>.Unregister(this.gameObject, EventName.DAMAGE, Damage);
    }
}
