/*
 * Holds one enemy's level fields and enemy-table row, and handles its hits, melee swing and death.
 * CreateEnemy caches child components and registers the DAMAGE, HAND_ATTACK and ENEMYDEAD handlers
 * only on its first call for an object, then always runs SetData, which reloads the row and resets
 * HP, Loaded and State. Hits are ignored until other code sets Loaded to true. A hit that takes HP
 * to zero drops loot and runs Dead, which stops the tree and nav agent, broadcasts ENEMYDEAD and
 * hides the model two seconds later.
 */
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;

/// <summary>
/// 敌人数据与部件：数据来自enemy表和关卡行，接收伤害，死亡时发送ENEMYDEAD
/// </summary>
public class EnemyModel : MonoBehaviour
{
    // 取值与enemy表的enemy_type列一致
    public enum E_ENEMY_TYPE
    {
        NORMAL = 1,         //普通
        CURE = 2,           //医疗兵
        SNIPE = 3,          //狙击手
        GRENADE = 4,        //手雷兵
        MACHI = 5,          //机枪手
        RPG = 6,            //火箭兵
        BUST = 7,           //爆破
        PEOPLE = 8,         //人质
        ESCAPEENMEY = 9,    //暗杀目标
        FLEEPEOPLE = 10,
        SURRENDERPEOPLE = 11,
        KIDNAP = 12,
        KINGSHIELD = 13,    //盾王
        BOSSSHOOTER = 14,
        COWBOY = 15,
        ESCAPCOMMON = 16,
        UAV = 17,
        CANNON = 18,
        ZOMBIE_NF1 = 19,
        ZOMBIE_NM1 = 20,
        ZOMBIE_BOMB = 21,
        ZOMBIE_SHEILD = 22,
        ZOMBIE_BOSS1 = 23,
        ZOMBIE_THROW = 24,
        RPG_PERSON = 25,
        AI_LOCK_PERSON = 26,
        COWBOY_GIANT = 27,
        GUN = 28,
    }

    public enum E_ENEMY_STATE
    {
        MOVE = 1,
        STANDAIM,
        CROUCHAIM,
        HIT,
        KIDNAPED,
        Invincible,
    }

    // 关卡数据
    public string ID;
    public int Wave;
    public int spawn_pos;
    public string[] attack_pos;
    public float DelayActive;
    public bool Loaded;
    /// <summary>
    /// Guide ID sent as GUIDE_START on death; "-1" means none, and any other value must parse as an
    /// int.
    /// </summary>
    public string Arrived = "-1";
    public string Killed = "-1";
    public string GuidFire = "-1";
    /// <summary>
    /// A second death guide ID; -1 skips it, and Killed and guideKilled can both fire.
    /// </summary>
    public int guideKilled = -1;
    public int GuidBlood1 = -1;
    public int GuidBlood1Guide = -1;
    public Vector3 NextTarget;
    public E_ENEMY_STATE State;
    public GameObject m_FireBomb;
    public Transform m_rhand;

    // enemy表数据
    public string enemy_ID;
    public int enemy_type;
    public string enemy_model;
    public string enemy_name;
    public int enemy_LV;
    public float enemy_HP;
    public float enemy_atk;
    public float Enemy_speed;
    public string enemyAI_ID;
    public float Item_power;
    public float gap_lowerlimit;
    public float gap_upperlimit;
    public float shot_crouch;
    public float aim_crouch;
    public float atk_distance;
    private int m_itemId;
    /// <summary>
    /// Row key in the drop table read by Drop.
    /// </summary>
    private string m_dropId;

    /// <summary>
    /// SetData, Executed and SelfDead write this directly, so only changes made through
    /// Enemy_CurrentHp send CHANGEENEMYHP.
    /// </summary>
    private float m_currentHp;
    private bool m_created;

    public float Enemy_CurrentHp
    {
        get { return m_currentHp; }
        set
        {
            m_currentHp = value;
            vp_TargetEvent<float>.Send(gameObject, EventName.CHANGEENEMYHP, m_currentHp, vp_TargetEventOptions.DontRequireReceiver);
        }
    }

    public Animator Animator { get; private set; }
    public NavMeshAgent NavMeshAgent { get; private set; }
    public BehaviorTree BehaviorTree { get; private set; }
    public AudioSource Audio { get; private set; }
    public HitPoint HitPoint { get; private set; }
    public BodyPoint[] BodyPoint { get; private set; }
    public LaserOwer LaserOwner { get; private set; }
    public MuzzleFlashOwer MuzzleFlashOwer { get; private set; }
    public Shooter Shooter { get; private set; }
    public RPGGun RpgGun { get; private set; }
    public ShrapnelGun ShrapnelGun { get; private set; }
    public WeaponData WeaponData { get; private set; }
    public ItemUseData ItemData { get; private set; }
    /// <summary>
    /// Falls back to the enemy's own transform when m_rhand is unassigned or destroyed.
    /// </summary>
    public Transform Rhand { get { return m_rhand ? m_rhand : transform; } }

    /// <summary>
    /// 第一次创建：取部件、注册伤害、登记碰撞体
    /// </summary>
    public void CreateEnemy(string id)
    {
        // The lookups, collider mapping and event registrations happen once per object; later
        // calls only reload data through SetData.
        if (!m_created)
        {
            m_created = true;
            Animator = GetComponentInChildren<Animator>(true);
            NavMeshAgent = GetComponent<NavMeshAgent>();
            BehaviorTree = GetComponent<BehaviorTree>();
            Audio = GetComponent<AudioSource>();
            HitPoint = GetComponentInChildren<HitPoint>(true);
            BodyPoint = GetComponentsInChildren<BodyPoint>(true);
            LaserOwner = GetComponentInChildren<LaserOwer>(true);
            MuzzleFlashOwer = GetComponentInChildren<MuzzleFlashOwer>(true);
            Shooter = GetComponentInChildren<Shooter>(true);
            RpgGun = GetComponentInChildren<RPGGun>(true);
            // Includes inactive children, so colliders enabled later are already mapped to this
            // root object.
            Collider[] cols = GetComponentsInChildren<Collider>(true);
            for (int i = 0; i < cols.Length; i++)
            {
                ColliderCache.Instance.Add(cols[i].gameObject, gameObject);
            }
            vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
            vp_TargetEvent<object>.Register(gameObject, EventName.HAND_ATTACK, HandAttack);
            // Registered on this component, the same target Dead sends ENEMYDEAD to, so each Dead
            // also reaches Executed.
            vp_TargetEvent<EnemyModel>.Register(this, EventName.ENEMYDEAD, Executed);
        }
        SetData(id);
    }

    /// <summary>
    /// 读取敌人数据（重用缓存中的敌人时也调用）
    /// </summary>
    public void SetData(string id)
    {
        enemy e = enemy.Instance();
        enemy_ID = id;
        // Each column is read by name from row id; enemy_type later picks the behavior tree and
        // decides IsBoss.
        enemy_type = e.getIntById(id, "enemy_type");
        enemy_model = e.getById(id, "enemy_model");
        enemy_name = e.getById(id, "enemy_name");
        enemy_LV = e.getIntById(id, "enemy_LV");
        enemy_HP = e.getFloatById(id, "enemy_HP");
        enemy_atk = e.getFloatById(id, "enemy_atk");
        Enemy_speed = e.getFloatById(id, "enemy_speed");
        enemyAI_ID = e.getById(id, "enemyAI_ID");
        Item_power = e.getFloatById(id, "item_power");
        gap_lowerlimit = e.getFloatById(id, "gap_lowerlimit");
        gap_upperlimit = e.getFloatById(id, "gap_upperlimit");
        shot_crouch = e.getFloatById(id, "shot_crouch");
        aim_crouch = e.getFloatById(id, "aim_crouch");
        atk_distance = e.getFloatById(id, "atk_distance");
        m_itemId = e.getIntById(id, "item_ID");
        m_dropId = e.getById(id, "drop_ID");

        // New objects on each call, so a reused enemy does not keep the previous row's weapon or
        // item data.
        WeaponData = new WeaponData();
        WeaponData.LoadDataById(e.getById(id, "shot_wpn"));
        ItemData = new ItemUseData();
        ItemData.LoadDataById(m_itemId.ToString());

        // Full HP without the CHANGEENEMYHP event; Loaded false makes Damage ignore hits until it
        // is set again.
        m_currentHp = enemy_HP;
        Loaded = false;
        // 0 matches no named E_ENEMY_STATE (MOVE is 1), so the enemy starts in no listed state and
        // is not Invincible.
        State = 0;
        if (BehaviorTree)
        {
            BehaviorTree.ExternalBehavior = NS_AI.AIBehaviorTreeCache.Instance.Get(enemy_type);
        }
        if (NavMeshAgent)
        {
            // Stop disables the agent on death, so a reused enemy needs it turned back on.
            NavMeshAgent.enabled = true;
        }
        if (Shooter)
        {
            // Comes after the WeaponData rebuild above, so the shooter is given this row's weapon.
            Shooter.SetWeaponData(this);
        }
        NamePlate plate = GetComponentInChildren<NamePlate>(true);
        if (plate)
        {
            vp_TargetEvent<EnemyModel>.Send(plate.transform, EventName.ENEMY_NAME_CREATE, this, vp_TargetEventOptions.DontRequireReceiver);
        }
        ScanEnemy scan = GetComponentInChildren<ScanEnemy>(true);
        if (scan)
        {
            vp_TargetEvent<EnemyModel>.Send(scan.gameObject, EventName.ENEMY_SCAN_CREATE, this, vp_TargetEventOptions.DontRequireReceiver);
        }
    }

    public bool IsBoss()
    {
        // Only types 13, 14 and 15 count; ZOMBIE_BOSS1 and COWBOY_GIANT do not.
        return enemy_type == (int)E_ENEMY_TYPE.KINGSHIELD || enemy_type == (int)E_ENEMY_TYPE.BOSSSHOOTER || enemy_type == (int)E_ENEMY_TYPE.COWBOY;
    }

    public float GetAiFloatValue(string key)
    {
        return enemyAI.Instance().getFloatById(enemyAI_ID, key);
    }

    public string GetAiStrValue(string key)
    {
        return enemyAI.Instance().getById(enemyAI_ID, key);
    }

    /// <summary>
    /// Reads boss_skill by the skill ID passed in, not by any of this enemy's keys.
    /// </summary>
    public float GetSkillFloatValue(string skillId, string key)
    {
        return boss_skill.Instance().getFloatById(skillId, key);
    }

    public int GetItemValue()
    {
        return m_itemId;
    }

    public void initShrapnelGun()
    {
        // First looks for a child component, including inactive ones; failing that, it makes a new
        // GameObject at the scene root, not parented to this enemy.
        if (ShrapnelGun == null)
        {
            ShrapnelGun = GetComponentInChildren<ShrapnelGun>(true);
        }
        if (ShrapnelGun == null)
        {
            ShrapnelGun = new GameObject("ShrapnelGun").AddComponent<ShrapnelGun>();
        }
    }

    /// <summary>
    /// 开一枪
    /// </summary>
    public void Attack()
    {
        Shooter.Fire();
    }

    public void PlayAlert()
    {
        AudioMusicManager.Play3DEffectByID("enemy_alert", Audio);
    }

    /// <summary>
    /// 暗杀目标逃走，任务失败
    /// </summary>
    public void EscapeSucess()
    {
        // HP is left as is and no death events are sent; only the tree and agent stop.
        Stop();
        vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, this);
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    void Damage(DamageInfo damage)
    {
        // Skips hits before loading, after death and while Invincible, so extra shots on a dying
        // enemy cannot count a second kill.
        if (!Loaded || m_currentHp <= 0 || State == E_ENEMY_STATE.Invincible)
        {
            return;
        }
        BattleUtil.AttackStu stu = new BattleUtil.AttackStu();
        BattleUtil.Instance.GetAttackStu(damage, stu);
        // The incoming DamageF is replaced. Example: attack 0.5, weight 2 and crit 1.5 give
        // max(0.5,1)×2×1.5 = 3, plus an int roll of 0 to 4, so 3 to 7.
        damage.DamageF = Mathf.Max(stu.attack, 1) * stu.attackWeight * stu.critDamage + Random.Range(0, 5);
        // Clamped at 0 and set through the property, so CHANGEENEMYHP is sent.
        Enemy_CurrentHp = Mathf.Max(m_currentHp - damage.DamageF, 0);
        Vector3 pos = damage.Hit != null ? damage.Hit.hit_pos : transform.position;
        vp_TargetEvent<int, float, Vector3>.Send(gameObject, EventName.PLAYERHITENEMY, stu.Iscrit, damage.DamageF, pos, vp_TargetEventOptions.DontRequireReceiver);
        if (m_currentHp <= 0)
        {
            // Only Iscrit 2 sends head flag 1; the kill is counted and shown before the loot roll
            // and Dead.
            int head = stu.Iscrit == 2 ? 1 : 0;
            GameStatistics.addKillEnemyCount(1);
            vp_GlobalEvent<EnemyModel, int>.Send(EventName.ENEMYDEAD_SHOW, this, head);
            Drop();
            Dead();
        }
    }

    /// <summary>
    /// 近身攻击（AcHandAttack）：够得着的玩家受到enemy_atk的伤害，镜头震动
    /// </summary>
    void HandAttack(object attacker)
    {
        // An atk_distance of -1 gives 3; the scope adds 1, so -1 searches 4 units and 2 searches
        // 3.
        float reach = atk_distance == -1f ? 3f : atk_distance;
        DamageInfo damage = new DamageInfo(this, DamageInfo.DamageType.EnemyHand, HitPoint.transform, 0f);
        // The mask has a single bit, so only the Police layer is searched.
        BattleUtil.AttackOneScope(damage, reach + 1f, 1 << Layers.Police);
        // A shake is sent only if the search filled damage.Hit.
        if (damage.Hit != null)
        {
            vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 2, transform.position);
        }
    }

    /// <summary>
    /// 按drop表掉落
    /// </summary>
    void Drop()
    {
        // No drop when drop_item is "-1"; otherwise a roll from 0 to 1 must come under drop_rate,
        // so 0.25 drops about one time in four.
        if (drop.Instance().getById(m_dropId, "drop_item") == "-1" || Random.Range(0f, 1f) >= drop.Instance().getFloatById(m_dropId, "drop_rate"))
        {
            return;
        }
        DropItem item = new DropItem();
        item.itemId = drop.Instance().getIntById(m_dropId, "drop_item");
        item.itemCount = drop.Instance().getIntById(m_dropId, "drop_num");
        vp_GlobalEvent<DropItem>.Send(EventName.DROPITEM, item);
    }

    /// <summary>
    /// 人质被绑匪处决(DelayKill倒计时结束)，任务失败
    /// </summary>
    void Executed(EnemyModel model)
    {
        // Dead sends ENEMYDEAD to this component and comes back here; every Dead caller sets HP to
        // 0 first, so this guard stops a second Dead and a false fail.
        if (m_currentHp > 0)
        {
            m_currentHp = 0;
            Dead();
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, this);
        }
    }

    /// <summary>
    /// 自爆等非玩家击杀：按类型处理(DeadHand)；玩家的击杀由EnemyBornManager判定胜负
    /// </summary>
    public void SelfDead()
    {
        // Set without the HP event; there is no kill count, ENEMYDEAD_SHOW or drop, unlike a kill
        // in Damage.
        m_currentHp = 0;
        BehaviorUtil.DeadHand(this);
        Dead();
    }

    void Dead()
    {
        // Killed must be "-1" or an integer string, or int.Parse throws before the enemy stops.
        if (!"-1".Equals(Killed))
        {
            vp_GlobalEvent<int>.Send(EventName.GUIDE_START, int.Parse(Killed));
        }
        if (guideKilled != -1)
        {
            vp_GlobalEvent<int>.Send(EventName.GUIDE_START, guideKilled);
        }
        Stop();
        // The die clip is cross-faded only on an active, enabled Animator.
        if (Animator && Animator.isActiveAndEnabled)
        {
            Animator.CrossFade("Base Layer.die", 0.1f);
        }
        // Three sends: typed to this component (Executed listens here), untyped to this component,
        // and global with the model.
        vp_TargetEvent<EnemyModel>.Send(this, EventName.ENEMYDEAD, this, vp_TargetEventOptions.DontRequireReceiver);
        vp_TargetEvent.Send(this, EventName.ENEMYDEAD, vp_TargetEventOptions.DontRequireReceiver);
        vp_GlobalEvent<EnemyModel>.Send(EventName.ENEMYDEAD, this);
        // The die clip gets two seconds to play before RemoveSelf hides the model.
        TimerUtil.In(2f, RemoveSelf);
    }

    /// <summary>
    /// 停止行动
    /// </summary>
    public void Stop()
    {
        // Both checks let Stop run on an enemy without a tree or agent, or on one already stopped.
        if (BehaviorTree)
        {
            BehaviorTree.DisableBehavior();
        }
        if (NavMeshAgent && NavMeshAgent.enabled)
        {
            NavMeshAgent.enabled = false;
        }
    }

    /// <summary>
    /// 隐藏模型
    /// </summary>
    public void Disappear()
    {
        if (Animator)
        {
            Animator.gameObject.SetActive(false);
        }
        NamePlate plate = GetComponentInChildren<NamePlate>();
        if (plate)
        {
            plate.gameObject.SetActive(false);
        }
    }

    public void RemoveSelf()
    {
        // The timer from Dead can fire after the object is destroyed; Unity's destroyed-object
        // check turns the call into a no-op then.
        if (this)
        {
            Stop();
            Disappear();
            // The object is hidden, not destroyed, and keeps its handlers for a later CreateEnemy
            // or SetData.
            Loaded = false;
        }
    }

    void OnDestroy()
    {
        // Removes the three handlers CreateEnemy registered.
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
        vp_TargetEvent<object>.Unregister(gameObject, EventName.HAND_ATTACK, HandAttack);
        vp_TargetEvent<EnemyModel>.Unregister(this, EventName.ENEMYDEAD, Executed);
    }
}
