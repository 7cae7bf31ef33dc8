/*
 * Carries one hit's data: the attacking object, a damage category, the Transform that dealt it and
 * an amount that stays writable so later steps can change it. The Hit record is attached after
 * construction and stays null until set. The static checks test only the runtime type of a source,
 * so a null source makes each of them return false.
 */
using UnityEngine;

/// <summary>
/// 伤害信息
/// </summary>
public class DamageInfo
{
    public enum DamageType
    {
        PlayerBullet,       //玩家子弹
        EnemyBullet,        //敌人子弹
        PartnerBullet,      //炮台子弹
        EnemyHand,          //敌人近身攻击
        PlayerExplosion,    //玩家爆炸（手雷、火箭筒、技能）
        EnemyExplosion,     //敌人爆炸
        OilExplosion,       //油桶爆炸
        ZombieExplosion,    //僵尸爆炸
        AllExplosion,       //对所有人的爆炸
        EnemyAxe,           //盾王斧头
        EnemyFireGround,    //燃烧地面
    }

    private object m_attackSource;
    private DamageType m_type;
    private Transform m_attackItem;
    private float m_damageF;
    private Hit m_hit;

    public DamageInfo(object source, DamageType type, Transform item, float damage)
    {
        m_attackSource = source;
        m_type = type;
        m_attackItem = item;
        m_damageF = damage;
    }

    public object AttackSource { get { return m_attackSource; } }
    public DamageType Type { get { return m_type; } }
    public Transform AttackItem { get { return m_attackItem; } }
    public float DamageF { get { return m_damageF; } set { m_damageF = value; } }
    public Hit Hit { get { return m_hit; } set { m_hit = value; } }

    /// <summary>
    /// Pass AttackSource here; the test is by type alone, so subclasses of EnemyModel also count.
    /// </summary>
    public static bool IsEnemy(object source)
    {
        return source is EnemyModel;
    }

    public static bool IsPlayer(object source)
    {
        return source is PlayerData;
    }

    public static bool IsPlayerItem(object source)
    {
        return source is Cannon;
    }
}
