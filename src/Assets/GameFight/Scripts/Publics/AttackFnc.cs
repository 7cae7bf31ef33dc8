/*
 * Finds targets for an attack with physics queries and delivers a shared DamageInfo to each
 * target's root object as a targeted DAMAGE event. Before sending, every query writes the current
 * hit into damage.Hit, so receivers read the collider and position from the same object.
 * GetAttackStu fills an AttackStu by damage type: base attack, hit-part multiplier, crit flag and
 * crit multiplier. The player, partner and enemy-bullet paths read damage.Hit.hit, so Hit must
 * already be set when they run. ColliderCache maps each struck collider to the object that should
 * receive damage.
 */
using UnityEngine;
using System.Collections.Generic;
internal class BattleUtil
{
    /// <summary>
    /// Iscrit is 0 for a normal hit, 1 for a crit, 2 for a player head shot and 3 for a simple
    /// (item or explosion) attack. critDamage and attackWeight default to 1, which means no change.
    /// </summary>
    public class AttackStu
    {
        /// <summary>
        /// 基础攻击力
        /// </summary>
        public float attack;
        /// <summary>
        /// 部位伤害倍率
        /// </summary>
        public float attackWeight;
        /// <summary>
        /// 暴击
        /// </summary>
        public int Iscrit;
        /// <summary>
        /// 暴击伤害
        /// </summary>
        public float critDamage;
        public AttackStu()
        {
        }
    }

    /// <summary>
    /// This singleton is built eagerly. Only GetAttackStu needs the instance, because the Attack
    /// methods are static.
    /// </summary>
    private static BattleUtil m_instance = new BattleUtil();
    internal static BattleUtil Instance
    {
        get { return m_instance; }
    }
    /// <summary>
    /// 单点攻击
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="range"></param>
    /// <param name="mask"></param>
    public static void AttackOnePoint(DamageInfo damage, float range, int mask)
    {
        // The ray starts at the attacking item and points along its forward axis. Only the first
        // collider within range on the mask layers counts.
        Transform castOrigin = damage.AttackItem;
        Ray ray = new Ray(castOrigin.position, castOrigin.forward);
        RaycastHit hitInfo;
        bool hasHit = Physics.Raycast(ray, out hitInfo, range, mask);
        if (hasHit)
        {
            GameObject rootObj = ColliderCache.Instance.GetRootDamages(hitInfo.collider.gameObject);
            Hit hit = new Hit();
            // damage.Hit is set even when no root object is found, but the event is sent only when
            // a root exists.
            damage.Hit = hit;
            hit.hit = hitInfo.collider;
            hit.hit_pos = hitInfo.point;
            hit.hit_normal = hitInfo.normal;
            if (rootObj)
            {
                vp_TargetEvent<DamageInfo>.Send(rootObj, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
            }
        }

    }
    /// <summary>
    /// 单体扇形范围
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="radius"></param>
    /// <param name="mask"></param>
    public static void AttackOneScope(DamageInfo damage, float radius, int mask, float dis = 0.01f)
    {
        Transform castOrigin = damage.AttackItem;
        Ray ray = new Ray(castOrigin.position, castOrigin.forward);
        RaycastHit hitInfo;
        // dis is the sphere's radius and the parameter named radius is the cast distance. The
        // default of 0.01 makes the cast close to a thin ray.
        bool hasHit = Physics.SphereCast(ray, dis, out hitInfo, radius, mask);
        if (hasHit)
        {
            GameObject rootObj = ColliderCache.Instance.GetRootDamages(hitInfo.collider.gameObject);
            Hit hit = new Hit();
            damage.Hit = hit;
            hit.hit = hitInfo.collider;
            hit.hit_pos = hitInfo.point;
            hit.hit_normal = hitInfo.normal;
            if (rootObj)
            {
                vp_TargetEvent<DamageInfo>.Send(rootObj, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
            }
        }

    }
    /// <summary>
    /// 爆炸范围
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="radius"></param>
    /// <param name="mask"></param>
    public static void AttackMulti(DamageInfo damage, float radius, int mask)
    {
        DamageInfo.DamageType type_enmu = damage.Type;

        // An OilExplosion shakes the camera at the blast origin before targets are gathered.
        if (type_enmu == DamageInfo.DamageType.OilExplosion)
        {
            vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 1, damage.AttackItem.position);
        }
        Transform castOrigin = damage.AttackItem;
        Ray ray = new Ray(castOrigin.transform.position, castOrigin.transform.forward);

        // Only the ray's origin is used, so the sphere is centred on the attacking item and
        // direction does not matter.
        Collider[] hitColliders = Physics.OverlapSphere(ray.origin, radius, mask);   //这个范围以为爆炸中心

        List<GameObject> attackObjs = new List<GameObject>();

        for (int i = 0; i < hitColliders.Length; i++)
        {
            Collider col = hitColliders[i];
            // A collider is skipped when its object's first Collider matches the caster's, which
            // keeps the source from hitting itself.
            if (col.GetComponent<Collider>() != castOrigin.GetComponent<Collider>())
            {
                GameObject rootObj = ColliderCache.Instance.GetRootDamages(col.gameObject);
                // attackObjs holds root objects that are already hit. For example, an enemy with
                // three colliders inside the sphere receives one DAMAGE and one DEBUFF_CREATE, not
                // three of each.
                if (rootObj && !attackObjs.Contains(rootObj))
                {
                    attackObjs.Add(rootObj);
                    Hit hit = new Hit();
                    // The same DamageInfo goes to every target and damage.Hit is replaced each
                    // time. Receivers must read Hit while handling the event, because afterwards
                    // it refers to the last target.
                    damage.Hit = hit;
                    hit.hit = col;
                    // Both hit_pos and hit_normal are set to the collider's transform position,
                    // not to a surface point.
                    hit.hit_pos = col.transform.position;
                    hit.hit_normal = col.transform.position;
                    vp_TargetEvent<DamageInfo>.Send(rootObj, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
                    vp_TargetEvent<DamageInfo>.Send(rootObj, EventName.DEBUFF_CREATE, damage, vp_TargetEventOptions.DontRequireReceiver);
                }

            }
        }


    }

    /// <summary>
    /// This overload also passes the item data with DEBUFF_CREATE and returns the distinct root
    /// objects that were hit, which is empty when nothing was in range.
    /// </summary>
    public static List<GameObject> AttackMulti(DamageInfo damage, float radius, int mask, ItemUseData _item)
    {
        DamageInfo.DamageType type_enmu = damage.Type;

        if (type_enmu == DamageInfo.DamageType.OilExplosion)
        {
            vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 1, damage.AttackItem.position);
        }
        Transform castOrigin = damage.AttackItem;
        Ray ray = new Ray(castOrigin.transform.position, castOrigin.transform.forward);

        Collider[] hitColliders = Physics.OverlapSphere(ray.origin, radius, mask);   //这个范围以为爆炸中心

        List<GameObject> attackObjs = new List<GameObject>();

        for (int i = 0; i < hitColliders.Length; i++)
        {
            Collider col = hitColliders[i];
            if (col.GetComponent<Collider>() != castOrigin.GetComponent<Collider>())
            {
                GameObject rootObj = ColliderCache.Instance.GetRootDamages(col.gameObject);
                if (rootObj && !attackObjs.Contains(rootObj))
                {
                    attackObjs.Add(rootObj);
                    Hit hit = new Hit();
                    damage.Hit = hit;
                    hit.hit = col;
                    hit.hit_pos = col.transform.position;
                    hit.hit_normal = col.transform.position;
                    vp_TargetEvent<DamageInfo>.Send(rootObj, EventName.DAMAGE, damage, vp_TargetEventOptions.DontRequireReceiver);
                    vp_TargetEvent<DamageInfo, ItemUseData>.Send(rootObj, EventName.DEBUFF_CREATE, damage, _item, vp_TargetEventOptions.DontRequireReceiver);
                }

            }
        }
        return attackObjs;
    }

    /// <summary>
    /// PlayerBullet uses the player formula and PartnerBullet uses the cannon formula. EnemyBullet
    /// and EnemyHand both go to EnemyAttack, and every other type uses the flat simple formula.
    /// </summary>
    public void GetAttackStu(DamageInfo damage, AttackStu attackStu)
    {
        if (damage.Type == DamageInfo.DamageType.PlayerBullet)
        {
            PoliceAttack(damage, attackStu);
        }
        else if (damage.Type == DamageInfo.DamageType.PartnerBullet)
        {
            PartnerAttack(damage, attackStu);
        }
        else if (damage.Type == DamageInfo.DamageType.EnemyBullet)
        {
            EnemyAttack(damage, attackStu);
        }
        else if (damage.Type == DamageInfo.DamageType.EnemyHand)
        {
            EnemyAttack(damage, attackStu);
        }
        else
        {
            SimpleAttack(damage, attackStu);
        }
    }

    //简单攻击，道具爆炸
    void SimpleAttack(DamageInfo damage, AttackStu attackStu)
    {
        float attack = 0f;
        float attackWeight = 1f;
        int Iscrit = 0;
        float critDamage = 1.0f;

        // A simple attack takes DamageF unchanged, with no crit or part multiplier.
        attack = damage.DamageF;
        Iscrit = 3;

        attackStu.attack = attack;
        attackStu.attackWeight = attackWeight;
        attackStu.critDamage = critDamage;
        attackStu.Iscrit = Iscrit;
    }

    void PoliceAttack(DamageInfo damage, AttackStu attackStu)
    {
        float attack = 0f;
        float attackWeight = 1f;
        int Iscrit = 0;
        float critDamage = 1.0f;

        if (damage.Type == DamageInfo.DamageType.PlayerBullet)
        {
            Transform bulletParent = damage.AttackItem;
            // Before the numbers are worked out, the bullet effect is triggered on the attacking
            // item and a global player-hit-enemy notice is sent.
            vp_TargetEvent<DamageInfo>.Send(bulletParent, EventName.SHOW_BULLETEFFECT, damage, vp_TargetEventOptions.DontRequireReceiver);
            vp_GlobalEvent.Send(EventName.PLAYER_GUN_ENEMY);

            // damage.AttackSource must be PlayerData on this path, because its WeaponData and
            // HeroData are read directly.
            PlayerData AttackSource = damage.AttackSource as PlayerData;
            float specialBulletPercentDamage = 0;   //发射器类型子弹加成,百分比
            float specialBulletFixDamage = 0;   //发射器类型子弹加成,固定值
            if (AttackSource.WeaponData.m_IsLoadSpecialBullet)
            {
                specialBulletPercentDamage = AttackSource.WeaponData.BulletItem.Percent_damage;
                // The fixed bonus is truncated to an int before it is stored, so 5.7 adds 5.
                specialBulletFixDamage = (int)(AttackSource.WeaponData.BulletItem.fixed_damage);
            }
            // Base power is scaled by one plus the hero weapon bonus and the special bullet
            // percent, and then the fixed bonus is added. For example, 100 × (1 + 0.2 + 0.1) + 5 =
            // 135.
            attack = (float)AttackSource.WeaponData.Weapon_fire_power * (1 + (float)AttackSource.HeroData.hero_total_wpn + specialBulletPercentDamage) + specialBulletFixDamage;

            float _crit = 0f;
            _crit = (float)AttackSource.WeaponData.Weapon_crit;

            float _cr = Random.Range(0f, 1f);
            // The crit roll succeeds when a uniform 0–1 value falls below Weapon_crit, so 0.25
            // gives a crit on about one hit in four.
            if (_cr < _crit)            //计算暴击
            {
                Iscrit = 1;
                critDamage = (float)AttackSource.WeaponData.Crit_damage;
            }


            // A HitPoint component on the struck collider marks a head shot. The head shot
            // overrides Iscrit to 2 and sets the head-shot multiplier, but critDamage keeps any
            // crit value rolled above.
            if (damage.Hit.hit.GetComponent<Collider>().GetComponent<HitPoint>())
            {
                Iscrit = 2;
                attackWeight = (float)AttackSource.WeaponData.headshot_damage;   //爆头
            }
        }


        attackStu.attack = attack;
        attackStu.attackWeight = attackWeight;
        attackStu.critDamage = critDamage;
        attackStu.Iscrit = Iscrit;
    }

    void EnemyAttack(DamageInfo damage, AttackStu attackStu)
    {
        float attack = 0f;
        float attackWeight = 1f;
        int Iscrit = 0;
        float critDamage = 1.0f;

        if (damage.Type == DamageInfo.DamageType.EnemyBullet)
        {
            Transform bulletParent = damage.AttackItem;
            vp_TargetEvent<DamageInfo>.Send(bulletParent, EventName.SHOW_BULLETEFFECT, damage, vp_TargetEventOptions.DontRequireReceiver);

            EnemyModel AttackSource = damage.AttackSource as EnemyModel;

            // For enemies, a head shot changes only attackWeight. Iscrit stays 0 or 1, unlike the
            // player path.
            if (damage.Hit.hit.transform.GetComponent<HitPoint>())
            {
                attackWeight = (float)AttackSource.WeaponData.headshot_damage;   //爆头
            }

            // An enemy bullet uses only the weapon's fire power, with no hero or special bullet
            // bonus.
            attack = (float)AttackSource.WeaponData.Weapon_fire_power;

            CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat _crit = AttackSource.WeaponData.Weapon_crit;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat _cr = Random.Range(0f, 1f);
            if (_cr < _crit)            //计算暴击
            {
                critDamage = (float)AttackSource.WeaponData.Crit_damage;
                Iscrit = 1;
            }
        }
        else if (damage.Type == DamageInfo.DamageType.EnemyHand)
        {
            EnemyModel AttackSource = damage.AttackSource as EnemyModel;
            // A melee enemy hit uses enemy_atk, with no crit roll and no head-shot check.
            attack = AttackSource.enemy_atk;
        }

        attackStu.attack = attack;
        attackStu.attackWeight = attackWeight;
        attackStu.critDamage = critDamage;
        attackStu.Iscrit = Iscrit;
    }

    void PartnerAttack(DamageInfo damage, AttackStu attackStu)
    {
        float attack = 0f;
        float attackWeight = 1f;
        int Iscrit = 0;
        float critDamage = 1.0f;

        if (damage.Type == DamageInfo.DamageType.PartnerBullet)
        {
            Transform bulletParent = damage.AttackItem;
            vp_TargetEvent<DamageInfo>.Send(bulletParent, EventName.SHOW_BULLETEFFECT, damage, vp_TargetEventOptions.DontRequireReceiver);

            // The source must be a Cannon on this path, and its weapon data is used the same way
            // as an enemy bullet's.
            Cannon AttackSource = damage.AttackSource as Cannon;

            if (damage.Hit.hit.transform.GetComponent<HitPoint>())
            {
                attackWeight = (float)AttackSource.WeaponData.headshot_damage;   //爆头
            }

            attack = (float)AttackSource.WeaponData.Weapon_fire_power;

            CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat _crit = AttackSource.WeaponData.Weapon_crit;
            CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat _cr = Random.Range(0f, 1f);
            if (_cr < _crit)            //计算暴击
            {
                critDamage = (float)AttackSource.WeaponData.Crit_damage;
                Iscrit = 1;
            }
        }
        attackStu.attack = attack;
        attackStu.attackWeight = attackWeight;
        attackStu.critDamage = critDamage;
        attackStu.Iscrit = Iscrit;
    }
}
