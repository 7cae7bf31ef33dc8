// The host's behaviour-tree assets: each tree AIBehaviorTreeCache loads, with the variables its tasks and the
// game's code read, and its tasks (the game's own, with the fields the tree editor sets) under BehaviorDesigner's
// composites. A tree runs from its root each frame: each branch tests the state (m_aiState) it acts in, and the
// game's timer tasks (Set...Begin once, Is...Over when the time is up) carry a state over the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;
using PointType = BehaviorDesigner.Runtime.Tasks.Enemy.SetNextPointByType.PointType;

public static partial class SceneTable
{
    // m_aiState of the enemies' trees (EnemyModel.E_ENEMY_STATE; BehaviorUtil.HitHand turns MOVE, AIM and FIRE into HIT).
    const int START = 0, MOVE = 1, AIM = 2, FIRE = 3, HIT = 4, RELOAD = 7, SKILL = 10, DONE = 9;
    // A hostage's states: seized (kidnapInit), held (DelayKill, WHOKIDNAP); 3 when its kidnapper dies, 5 its drone.
    const int SEIZED = 1, HELD = 2, WALK = 10;

    static void Trees()
    {
        var trees = new Dictionary<string, Func<Task>>
        {
            ["N_NormalAi"] = () => Gunner(null, Shoot()),
            ["N_SnipeAi"] = () => Gunner(null, Shoot()),
            ["N_CureAi"] = () => Gunner(null, Shoot(), T("AcCureEnemys")),
            ["N_GrendAi"] = () => Gunner(T("SetAiRpgTarget"), Seq(T("AcThrowGrend"), To(RELOAD))),
            ["N_MachiAi"] = () => Gunner(null, Shoot(), null, T("AcPlayMachiWalk")),
            ["N_RocketAi"] = () => Gunner(Seq(T("SetAniTimeBegin", "m_aniTime", 1f), T("SetAiRpgTarget"), T("AcAimRpgTarget"), T("AcPlayRpgAim"), T("InitRPG")), Seq(T("FireRPG"), To(RELOAD))),
            ["EscapeModeAi"] = () => Gunner(null, Shoot()),
            ["BustAi"] = Bust,
            ["EscapeAi"] = () => Runner(T("EscapeSucess")),
            ["FleePeopleAi"] = () => Runner(T("AcDestroy")),
            ["People1Ai"] = () => People(true),
            ["SurrenderPeopleAi"] = () => People(false),
            ["KidnapAi"] = Kidnap,
            ["UavCureAi"] = Uav,
            ["KingShield"] = KingShield,
            ["BossShooter"] = BossShooter,
            ["CowBoy"] = CowBoy,
            ["N_zombie_nf1Ai"] = () => Zombie(HandAttack()),
            ["N_zombie_nm1Ai"] = () => Zombie(HandAttack()),
            ["N_zombie_sheildAi"] = () => Zombie(HandAttack()),
            ["N_zombie_bombAi"] = () => Zombie(T("AcZombieExplosion")),
            ["N_zombie_throwAi"] = () => Zombie(Venom()),
            ["N_zombie_boss1Ai"] = ZombieBoss,
            ["CannonAi"] = CannonAi,
        };
        foreach (var t in trees)
        {
            EngineLoop.AssetTypes[t.Key] = typeof(ExternalBehaviorTree);
            EngineLoop.AssetContents[t.Key] = a =>
            {
                Variables((ExternalBehaviorTree)a);
                ((ExternalBehaviorTree)a).RootTask = t.Value();
            };
        }
    }

    // The variables an enemy's tree holds.
    static void Variables(ExternalBehaviorTree b)
    {
        foreach (string n in "m_aiState m_lastAiState m_ActType m_currentBulletCount m_stand m_hit m_guidspecial m_wave m_attactId m_nextTargetIndex m_blindCount NextPointDir WayIndex".Split(' ')) b.SetVariableValue(n, 0);
        foreach (string n in "m_aiTime m_aniTime m_cdTime m_aiRandom m_r_aim m_axeTime m_flyTim m_sheetTime m_TimeCount m_radius m_damage".Split(' ')) b.SetVariableValue(n, 0f);
        foreach (string n in "m_nextTarget m_lastTarget m_rpg_target m_target m_to m_from".Split(' ')) b.SetVariableValue(n, Vector3.zero);
        b.SetVariableValue("m_curSkillId", "-1");
        b.SetVariableValue("m_alert", false);
        b.SetVariableValue("m_firstArrive", false);
        b.SetVariable("m_aimTarget", new SharedTransform());
        b.SetVariable("SurrenderGo", new SharedGameObject());
        b.SetVariable("KidnapGO", new SharedGameObject());
        b.SetVariable("m_sceneUI", new SharedGameObject());
        b.SetVariableValue("m_allTarget", new List<Vector3>());
        b.SetVariableValue("m_allBlindageTarget", new List<Vector3>());
        b.SetVariableValue("m_allTargetDic", new Dictionary<Vector3, Blindage>());
        b.SetVariableValue("m_skillCdTime", new Dictionary<string, float>());
        b.SetVariableValue("m_lskillIds", new List<string>());
    }

    // ---- the gunners: take a cover point, aim, fire a burst (its first shot a frame after it starts), reload,
    // change cover; a hit stops them a moment ----

    static Task Gunner(Task burst, Task shot, Task inCover = null, Task walk = null)
    {
        return Sel(
            State(START, T("SetAiAllTarget"), T("SetWeaponProperty"), T("AcMove"), To(MOVE)),
            Hit(),
            State(MOVE, Sel(
                Seq(T("IsAiArrived"), T("AcStop"), Ok(Seq(T("IsFirstArrived"), T("SetAcAlert"), T("AcAlert"))), To(AIM)),
                Seq(T("AcMove"), Ok(walk)))),
            State(AIM, T("AcAimOther"), Sel(
                Seq(T("SetAiTimeBegin", "m_lowtime", "aim_lower", "m_uppertime", "aim_upper"), T("AcPlayAim")),
                Seq(T("IsAiTimeOver"), To(FIRE)))),
            State(FIRE, T("AcAimOther"), Sel(
                Seq(T("SetCdTimeBegin"), T("AcPlayAim", "fire", true), Ok(burst)),
                Seq(T("IsCdTimeOver"), To(RELOAD)),
                Seq(T("IsAniTimeOver"), shot))),
            State(RELOAD, Sel(
                Seq(T("SetAniTimeBegin", "m_aniTime", 2f), Ok(Seq(T("IsAiNeedChange"), T("AcChangeBullet"))), Ok(inCover)),
                Seq(T("IsAniTimeOver"), T("AcChangeOver"), T("AcMoveToNext"), T("AcMove"), To(MOVE)))));
    }

    // A hit: the hit animation, then back to what the enemy was doing.
    static Task Hit()
    {
        return State(HIT, Sel(Seq(T("IsAiTimeZero"), T("AcPlayHit")), Seq(T("IsAiTimeOver"), T("SetAiRevertState"))));
    }

    // One shot at the weapon's fire rate.
    static Task Shoot() { return Seq(T("AcAttackOther"), T("SetAttackTimeBegin")); }

    // ---- the bomb planter: its path to the last point, a timed bomb there ----

    static Task Bust()
    {
        return Sel(
            State(START, T("PointInit"), T("SetNextPoint"), T("MoveToPoint"), Anim("Base Layer.Run"), To(MOVE)),
            State(MOVE, T("IsArriveDestination"), Sel(
                Seq(T("IsLastPoint"), T("AcStop"), T("FixRotation"), Anim("Base Layer.Idle"), T("PlantBomb"), To(DONE)),
                Seq(T("SetNextPoint"), T("MoveToPoint")))));
    }

    // ---- the escapee and the fleeing: their waypoints in order, then what the last one does ----

    static Task Runner(Task atLast)
    {
        return Sel(
            State(START, T("PointInit"), Next(PointType.T_First), T("MoveToPoint"), Anim("Base Layer.Run"), To(MOVE)),
            State(MOVE, T("IsArriveDestination"), Sel(
                Seq(T("IsLastPoint"), T("AcStop"), To(DONE), atLast),
                Seq(Next(PointType.T_OrderUp), T("MoveToPoint")))));
    }

    static Task Next(PointType type) { return T("SetNextPointByType", "m_nextPointType", type); }

    // ---- the escorted and the hostages: the escorted walks its path (pm_move); seized and held by a kidnapper ----

    static Task People(bool walks)
    {
        return Sel(
            walks ? State(START, T("PointInit"), T("SetNextPoint"), T("MoveToPoint"), Anim("Base Layer.Run"), To(WALK)) : State(START, T("IsAiLoaded"), To(DONE)),
            State(WALK, Sel(
                Seq(T("IsAiArrived"), Sel(Seq(T("IsLastPoint"), T("AcStop"), Anim("Base Layer.Idle"), To(DONE)), Seq(T("SetNextPoint"), T("MoveToPoint")))),
                T("MoveToPoint"))),
            State(SEIZED, T("SurrenderInit"), T("AcStop"), Anim("Base Layer.Idle"), To(HELD)));
    }

    // ---- the kidnapper: to its hostage's back, then the countdown over the hostage ----

    static Task Kidnap()
    {
        return Sel(
            State(START, T("kidnapInit"), T("KidnapPeople"), T("AcMove"), To(MOVE)),
            State(MOVE, Sel(Seq(T("IsAiArrived"), T("AcStop"), T("DelayKill"), Anim("Base Layer.Idle"), To(HELD)), T("AcMove"))));
    }

    // ---- the drone: flies from cover to cover, uses its item (heals the wounded, or fires a rocket) ----

    static Task Uav()
    {
        return Sel(
            State(START, T("IsAiLoaded"), T("FlyPointInit"), Ok(T("kidnapInit")), T("SetFlyNextPoint"), T("FlyMoveToPoint"), To(MOVE)),
            State(MOVE, T("IsFlyAiArrived"), To(AIM)),
            State(AIM, Sel(
                Seq(T("SetAiTimeBegin", "m_aiTime", 3f), T("IsHaveItemId"), Ok(Sel(Seq(T("IsHaveLifeAdd"), T("AcUseItem")), Seq(T("IsHaveRpg"), T("InitRPG"))))),
                Seq(T("IsAiTimeOver"), Ok(Seq(T("IsHaveRpg"), T("SetAiRpgTarget"), T("FireRPG"))), T("SetFlyNextPoint"), T("FlyMoveToPoint"), To(MOVE)))));
    }

    // ---- the bosses: enter, then a skill whenever one's cooldown is over (boss_skill skill_type) ----

    // Skills read from enemyAI skill_1..3, their cooldowns from boss_skill skill_cd.
    static Task Skills() { return Seq(T("SetSkillId", "m_skillNum", 3), T("SetAllSkillCdBegin", "m_param", "skill_cd")); }

    // A skill ends: its cooldown starts again, the boss chooses the next.
    static Task SkillEnd() { return Seq(T("SetCurSkillCdBegin", "m_param", "skill_cd"), To(AIM)); }

    static Task KingShield()
    {
        return Sel(
            State(START, T("KingInit"), T("SetBossInit"), T("SetFightUi", "m_bVisible", true), Skills(), To(MOVE)),
            State(MOVE, T("MoveToTarget", "m_speed", 6f, "m_aspeed", 2f), To(AIM)),
            State(AIM, T("AcAimOther"), T("SetCurSkillId"), T("SetKingSkillStatus", "m_shieldState", SKILL, "m_axeState", SKILL + 1, "m_jumpState", SKILL + 2)),
            // the shield: the others invincible while it lasts (when there are enough of them), then a blow around it
            State(SKILL, Sel(
                Seq(T("IsShieldOk", "m_param", "param_1"), T("SetSheetTimeBegain", "m_param", "skill_time"), T("SetKingShildStatu", "m_sKingStatu", 1), Anim("Base Layer.defense")),
                Seq(T("IsSheetTimeOver"), T("SetKingShildStatu", "m_sKingStatu", 0), T("SetShieldDown", "m_delay", 0.5f), SkillEnd()))),
            // the axe, thrown at the player's head
            State(SKILL + 1, Sel(
                Seq(T("SetAxeTimeBegin", "m_skillId", "1302", "m_param", "param_1"), T("SetTargetWarn"), T("AcThrowAxe")),
                Seq(T("SetAxeEnd"), SkillEnd()))),
            // the jump before the player, a blow where it lands, the jump back
            State(SKILL + 2, Sel(
                Seq(T("SetFlyTimeBegin", "m_param", "param_3"), T("SetCrackWarn", "m_effId", "crack", "m_delay", 1f), T("JumpToTarget", "m_bToTar", true, "m_high", 0.5f)),
                Seq(T("IsFlyTimeEnd"), Param("param_5", "m_radius"), Param("param_6", "m_damage"), T("SetRangeDamage").Bind("m_sharedRadius", "m_radius").Bind("m_sharedDamage", "m_damage"),
                    T("JumpToTarget", "m_bToTar", false, "m_high", 0.5f), SkillEnd()))));
    }

    static Task BossShooter()
    {
        return Sel(
            State(START, T("IsAiLoaded"), T("SetBossInit"), T("SetFightUi", "m_bVisible", true), T("SetAiAllTarget"), T("SetWeaponProperty"), Skills(), T("AcMove"), To(MOVE)),
            State(MOVE, Sel(Seq(T("IsAiArrived"), T("AcStop"), To(AIM)), T("AcMove"))),
            State(AIM, T("AcAimOther"), T("SetCurSkillId"), Sel(
                Seq(IsSkill(4), To(SKILL)), Seq(IsSkill(5), To(SKILL + 1)), Seq(IsSkill(6), To(SKILL + 2)))),
            // the rocket: aimed a second with its laser, then fired
            State(SKILL, Sel(
                Seq(T("SetAniTimeBegin", "m_aniTime", 1f), T("SetAiRpgTarget"), T("AcAimRpgTarget"), T("AcPlayRpgAim"), T("InitRPG"), T("AcShowLaser", "m_IsShowLaser", true)),
                Seq(T("IsAniTimeOver"), T("FireRPG"), T("AcShowLaser", "m_IsShowLaser", false), SkillEnd()))),
            // the shrapnel gun, the same way
            State(SKILL + 1, Sel(
                Seq(T("SetAniTimeBegin", "m_aniTime", 1f), T("SetAiRpgTarget"), T("AcAimRpgTarget"), T("AcPlayRpgAim"), T("AcCreateShrapnelGun")),
                Seq(T("IsAniTimeOver"), T("AcFireShrapnel"), SkillEnd()))),
            // a burst of its gun
            Burst(SKILL + 2));
    }

    static Task IsSkill(float type) { return T("CheckSkillID", "m_skillType", type).Bind("m_skillStr", "m_curSkillId"); }

    static Task CowBoy()
    {
        return Sel(
            State(START, T("IsAiLoaded"), T("ResetCowBoyData"), T("SetBossInit"), T("SetFightUi", "m_bVisible", true), T("SetAiAllTarget"), T("SetWeaponProperty"), Skills(), T("AcMove"), To(MOVE)),
            State(MOVE, Sel(Seq(T("IsAiArrived"), T("AcStop"), To(AIM)), T("AcMove"))),
            State(AIM, T("AcAimOther"), T("SetCurSkillId"), T("SetCowBoySkillStatus", "m_shootState", SKILL, "m_burnState", SKILL + 1, "m_rpgState", SKILL + 2)),
            Burst(SKILL),
            // the fire bomb: lit in its hand, thrown at the player a second later
            State(SKILL + 1, Sel(
                Seq(T("SetAniTimeBegin", "m_aniTime", 1f), T("SetAiRpgTarget"), T("AcCreateFireBomb", "m_itemParam", "param_1"), Ok(T("HangPointEffect"))),
                Seq(T("IsAniTimeOver"), T("AcFireFireBomb"), SkillEnd()))),
            State(SKILL + 2, Sel(
                Seq(T("SetAniTimeBegin", "m_aniTime", 1f), T("SetAiRpgTarget"), T("AcAimRpgTarget"), T("InitRPG")),
                Seq(T("IsAniTimeOver"), T("AcRocketFire"), SkillEnd()))));
    }

    // A boss's burst of gunfire for the skill's time.
    static Task Burst(int state)
    {
        return State(state, T("AcAimOther"), Sel(
            Seq(T("SetSheetTimeBegain", "m_param", "skill_time"), T("AcPlayAim", "fire", true)),
            Seq(T("IsSheetTimeOver"), SkillEnd()),
            Seq(T("IsAniTimeOver"), Shoot())));
    }

    // ---- the zombies: to a spot at the player's cover, then their attack while the player stays there ----

    static Task Zombie(Task attack)
    {
        return Sel(
            State(START, T("SetAiBlindageAllTarget"), Approach(), To(MOVE)),
            State(MOVE, Sel(
                Seq(Not(T("IsCanAttack")), Approach()),
                Seq(T("IsArriveDestination"), T("AcStop"), To(AIM)),
                T("ZombieAcMove"))),
            State(AIM, Sel(
                Seq(Not(T("IsCanAttack")), Approach(), To(MOVE)),
                Seq(T("SetAiTimeBegin", "m_aiTime", 1.5f), T("AcAimOther"), attack),
                T("IsAiTimeOver"))));
    }

    // Walks to a spot at the cover the player is at.
    static Task Approach()
    {
        return Seq(T("SetNextTargetIndex"), T("SetMoveNextTarget"), T("ZombieAcMove"), Anim("Base Layer.walk"));
    }

    // A blow of one hand or the other.
    static Task HandAttack()
    {
        return Seq(T("SetAttactIndex"), Sel(Seq(T("IsAttactIndex", "m_index", 1), Anim("Base Layer.attack1")), Anim("Base Layer.attack2")), T("AcHandAttack"));
    }

    static Task Venom() { return Seq(Anim("Base Layer.attack1"), T("AcSprayVenom")); }

    // The zombie boss: its skills by type (12 storm, 13 blast, 14 venom) as their cooldowns end.
    static Task ZombieBoss()
    {
        return Sel(
            State(START, T("SetAiBlindageAllTarget"), Skills(), Approach(), To(MOVE)),
            State(MOVE, Sel(Seq(T("IsArriveDestination"), T("AcStop"), To(AIM)), T("ZombieAcMove"))),
            State(AIM, T("AcAimOther"), T("SetCurSkillId"), T("SetStateBySkillID")),
            State(12, T("AcPlayStormSkill"), SkillEnd()),
            State(13, T("AcZombieExplosion")),
            State(14, Venom(), SkillEnd()));
    }

    // ---- the role NPC of the battle scenes (the scenes with the covers "blindage_*" its tasks and PathManager read):
    // runs from cover to cover, a pause at each ----

    static void Role()
    {
        GameObject role = Put("role", typeof(Animator), typeof(NavMeshAgent), typeof(BaseEnemy), typeof(PathManager), typeof(BehaviorTree));
        role.transform.position = new Vector3(0, 0, 30);
        var tree = new ExternalBehaviorTree();
        Variables(tree);
        tree.RootTask = Seq(T("RoleInit"), T("SetRoleMoveTarget"), T("SetNavMeshAgent", "IsEnableAgent", true), T("RoleActByType", "m_Acttype", GameDefine.RoleActionType.E_Run),
            new BehaviorDesigner.Runtime.Tasks.Unity.UnityNavMeshAgent.SetDestination().Bind("destination", "m_nextTarget"), T("IsRoleArrived"),
            T("RoleActByType", "m_Acttype", GameDefine.RoleActionType.E_Idle), T("TimeCountBegin", "m_TotalCountTime", 2f), T("IsTimeCountEnd"));
        role.GetComponent<BehaviorTree>().ExternalBehavior = tree;
    }

    // ---- the builder ----

    static readonly Dictionary<string, Type> s_tasks = typeof(EnemyModel).Assembly.GetTypes()
        .Where(c => typeof(Task).IsAssignableFrom(c) && !c.IsAbstract).ToDictionary(c => c.Name);

    // One of the game's tasks by its class name, with the fields the tree editor sets.
    static Task T(string type, params object[] fields)
    {
        var t = (Task)Activator.CreateInstance(s_tasks[type], true);
        for (int i = 0; i < fields.Length; i += 2) t.Set((string)fields[i], fields[i + 1]);
        return t;
    }

    static Task Seq(params Task[] children) { return Parent(new Sequence(), children); }
    static Task Sel(params Task[] children) { return Parent(new Selector(), children); }
    static Task Not(Task child) { return Parent(new Inverter(), child); }
    static Task Ok(Task child) { return child == null ? Parent(new Sequence()) : Parent(new ReturnSuccess(), child); }

    static Task Parent(ParentTask p, params Task[] children)
    {
        foreach (Task c in children) p.AddChild(c, p.Children.Count);
        return p;
    }

    // A branch that runs in one state.
    static Task State(int state, params Task[] children)
    {
        return Seq(new[] { T("IsAiState", "m_status", state) }.Concat(children).ToArray());
    }

    static Task To(int state) { return T("SetAiState", "m_status", state); }
    static Task Anim(string state) { return T("CrossFadeAnimByName", "m_AnimName", state, "m_TransitionTime", 0.1f); }

    // A parameter of the current skill (boss_skill) into a variable.
    static Task Param(string column, string variable)
    {
        return T("GetSkillParam", "m_param", column).Bind("m_skillId", "m_curSkillId").Bind("m_targetParam", variable);
    }

    // The cannon's tree: once loaded, it takes the nearest enemy in its sight and turns its turret to it; it fires
    // when both its weapon's rate and its item's shot gap allow.
    static Task CannonAi()
    {
        return Seq(T("AICannonInit"), T("IsCheckedTarget"), T("AcScan"), T("AcCannonAim"), T("IsAniTimeOver"), T("IsCdTimeOver"),
            T("SetCannonAttackTimeBegin"), T("SetCannonCdTimeBegin"), T("AcCannonFire"));
    }
}
