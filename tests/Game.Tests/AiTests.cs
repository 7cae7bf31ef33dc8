using System;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Enemy and role AI: each behaviour runs as the game's tasks in the BehaviorTree of an enemy of level 9
// (level_9.csv), added branch by branch in the order the tree asset runs them, with the fields its editor sets.
public class AiTests : IDisposable
{
    readonly List<System.Action> m_undo = new List<System.Action>();
    PlayerData m_player;

    public void Dispose() { foreach (var u in m_undo) u(); }

    void On<T>(string name, vp_GlobalCallback<T> c) { vp_GlobalEvent<T>.Register(name, c); m_undo.Add(() => vp_GlobalEvent<T>.Unregister(name, c)); }

    static T Place<T>(string path, Vector3 pos, float yaw = 0) where T : Component
    {
        Transform parent = null;
        foreach (var n in path.Split('/'))
        {
            var found = parent ? parent.Find(n) : GameObject.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == n && !t.parent);
            if (!found) { found = new GameObject(n).transform; found.SetParent(parent); }
            parent = found;
        }
        parent.localPosition = pos;
        parent.localRotation = Quaternion.Euler(0, yaw, 0);
        return typeof(T) == typeof(Transform) ? (T)(Component)parent : parent.gameObject.AddComponent<T>();
    }

    // Adds a game script that is internal to the game's assembly.
    static Component Add(GameObject go, string type) { return go.AddComponent(typeof(EnemyModel).Assembly.GetType(type)); }

    // A prefab the game loads, with the game's scripts it holds (unless the host's asset table has it).
    static void Prefab(string path, System.Action<GameObject> fill) { EngineLoop.Assets.TryAdd(path, fill); }

    // An enemy as its prefab holds it, made for the enemy cache with the enemy table's row; its tree's variables.
    static EnemyModel Enemy(string id)
    {
        var go = new GameObject("enemy");
        go.AddComponent<AudioSource>(); go.AddComponent<NavMeshAgent>(); go.AddComponent<BehaviorTree>(); Add(go, "EffectOnBoss");
        go.AddComponent<CureEnemy>().m_curePrefeb = new GameObject("cure");
        Place<Animator>("model", Vector3.zero).transform.SetParent(go.transform, false);
        Place<HitPoint>("HitPoint", Vector3.up * 1.6f).transform.SetParent(go.transform, false);
        var body = Place<BoxCollider>("BodyPoint", Vector3.up);
        body.gameObject.AddComponent<BodyPoint>(); body.gameObject.layer = Layers.Enemy; body.transform.SetParent(go.transform, false);
        var hand = Place<Transform>("Bip001 R Hand", Vector3.up * 1.2f);
        hand.SetParent(go.transform, false);
        Place<Transform>("rocketfirepoint", Vector3.zero).SetParent(hand, false);
        var gun = Place<AudioSource>("gun", Vector3.up).gameObject;
        gun.transform.SetParent(go.transform, false); gun.AddComponent<Shooter>();
        Place<MuzzleFlashOwer>("flash", Vector3.zero).transform.SetParent(gun.transform, false);
        Place<LaserOwer>("laser", Vector3.zero).transform.SetParent(gun.transform, false);
        Place<RPGGun>("rpg", Vector3.zero).transform.SetParent(go.transform, false);
        var m = go.AddComponent<EnemyModel>();
        go.AddComponent<HitHand>();
        m.m_rhand = hand;
        m.CreateEnemy(id);
        var b = m.BehaviorTree;
        foreach (var n in "m_aiState m_lastAiState m_ActType m_currentBulletCount m_stand m_hit m_guidspecial m_wave m_attactId m_nextTargetIndex m_blindCount NextPointDir WayIndex".Split(' ')) b.SetVariableValue(n, 0);
        foreach (var n in "m_aiTime m_aniTime m_cdTime m_aiRandom m_r_aim m_axeTime m_flyTim m_sheetTime m_TimeCount".Split(' ')) b.SetVariableValue(n, 0f);
        foreach (var n in "m_nextTarget m_lastTarget m_rpg_target m_target m_to m_from".Split(' ')) b.SetVariableValue(n, Vector3.zero);
        b.SetVariableValue("m_curSkillId", "-1"); b.SetVariableValue("m_alert", false); b.SetVariableValue("m_firstArrive", false);
        b.SetVariable("m_aimTarget", new SharedTransform()); b.SetVariable("SurrenderGo", new SharedGameObject());
        b.SetVariableValue("m_allTarget", new List<Vector3>()); b.SetVariableValue("m_allBlindageTarget", new List<Vector3>());
        b.SetVariableValue("m_allTargetDic", new Dictionary<Vector3, Blindage>());
        b.SetVariableValue("m_skillCdTime", new Dictionary<string, float>()); b.SetVariableValue("m_lskillIds", new List<string>());
        ResoucesLoading.Instance.AddModelCache(m);
        return m;
    }

    // Level 9 as its scene holds it (covers, spawn points, the player, the enemy manager), its enemies spawned.
    void Battle()
    {
        TestSupport.NewGame();
        PrefabCache.Instance.Clear();
        GlobalData.levelNum = 9;
        GlobalData.SetModeType(EN_MODETYPE.E_SingleLevel);
        PlayerDataManager.GetInstance().m_IsGameOver = false;
        GlobalVariables.Instance.SetVariableValue("m_allNextTarget", new List<Vector3>());
        foreach (var n in "N_NormalAi N_CureAi N_SnipeAi N_GrendAi N_MachiAi N_RocketAi BustAi People1Ai EscapeAi FleePeopleAi SurrenderPeopleAi KidnapAi EscapeModeAi BossShooter KingShield CowBoy UavCureAi CannonAi N_zombie_nf1Ai N_zombie_nm1Ai N_zombie_bombAi N_zombie_sheildAi N_zombie_boss1Ai N_zombie_throwAi".Split(' '))
            EngineLoop.AssetTypes[n] = typeof(ExternalBehaviorTree);
        foreach (var n in "enemy_normal enemy_bust enemy_people1 enemy_kidnap enemy_escape Boss_Shooter enemy_dunwang enemy_niuzai enemy_uav enemy_zombie_nf1 enemy_zombie_nm1 enemy_zombie_bomb enemy_zombie_sheild enemy_zombie_boss1".Split(' '))
            EngineLoop.AssetTypes[n] = typeof(RuntimeAnimatorController);
        new GameObject("ResoucesLoading").AddComponent<ResoucesLoading>();
        Prefab("battleui/sceneUI", ui =>
        {
            Place<AddBulletButtonPress>("Canvas/joyStickControl/addBulletButton", Vector3.zero);
            Place<BattleUIManager>("Canvas/joyStickControl", Vector3.zero).gameObject.AddComponent<Joystick>().transform.parent.SetParent(ui.transform);
        });
        Prefab("actor/common/CountDownView", g => g.AddComponent<CountDownView>());
        Prefab("actor/common/Bomb", g => g.AddComponent<BombModel>());
        Prefab("items/KingShieldAxe", g => { new GameObject("axe").transform.SetParent(g.transform); Add(g, "AxeControl"); });
        Prefab("items/ZombieBomb", g => g.AddComponent<ZombieBomb>());
        Prefab("items/SprayVenom", g => { g.AddComponent<CreateZombieBomb>(); g.AddComponent<PathHandle>(); });
        Prefab("items/Storm", g => g.AddComponent<StormSkill>());
        Prefab("effect/ef_gunfire", g => new GameObject("laser").AddComponent<LaserOwer>().transform.SetParent(g.transform));
        for (int i = 1; i <= 3; i++) Place<Transform>("blindage/blindage_" + i, new Vector3(i * 6 - 12, 0, 20));
        float[] x = { 0, 10, -10, 0, 20, -20, 30 };
        for (int i = 1; i <= 7; i++) Place<Transform>("bornPoint/spawnPoint_" + i, new Vector3(x[i - 1], 0, i == 4 ? 4 : 30), 180);
        Place<NavMeshAgent>("PlayerRoot", Vector3.zero).gameObject.AddComponent<PlayerRootController>();
        m_player = Place<PlayerData>("PlayerRoot/Player", Vector3.zero);
        var box = m_player.gameObject.AddComponent<BoxCollider>();
        box.center = Vector3.up * 0.5f; box.size = new Vector3(1, 2, 1); m_player.gameObject.layer = Layers.Police;
        Place<HitPoint>("PlayerRoot/Player/HitPoint", Vector3.up * 1.6f);
        Place<BodyPoint>("PlayerRoot/Player/BodyPoint", Vector3.up);
        vp_GlobalCallbackReturn<PlayerData> get = () => m_player;
        vp_GlobalEventReturn<PlayerData>.Register(EventName.GETPLAYERDATA, get);
        m_undo.Add(() => vp_GlobalEventReturn<PlayerData>.Unregister(EventName.GETPLAYERDATA, get));
        foreach (var id in new[] { "9001", "9001", "1003", "9002", "9003", "9004", "9005" }) Enemy(id);
        new GameObject("EnemyBornManager").AddComponent<EnemyBornManager>();
        EngineLoop.Frame();
        vp_GlobalEvent.Send(EventName.PLAYER_FIRST_ARRIVED);
        EngineLoop.Frame();
    }

    static EnemyModel E(string row) { return EnemyBornManager.Instance.GetEnemy(row); }

    // A task of the game's trees made by its type name, as the tree asset names it, with the fields its editor sets.
    static Task T(string type, params object[] fields)
    {
        var t = (Task)Activator.CreateInstance(typeof(EnemyModel).Assembly.GetTypes().First(c => c.Name == type && typeof(Task).IsAssignableFrom(c)), true);
        for (int i = 0; i < fields.Length; i += 2) t.Set((string)fields[i], fields[i + 1]);
        return t;
    }

    // Runs one branch of the tree (its tasks in order, again each frame) for some frames.
    static void Run(Behavior b, int frames, params Task[] tasks)
    {
        b.ExternalBehavior = null;
        foreach (var t in tasks) b.AddTask(t);
        b.EnableBehavior();
        EngineLoop.RunFrames(frames);
    }

    // Runs a branch the tree passes through once.
    static void Once(Behavior b, params Task[] tasks) { Run(b, 1, tasks); b.DisableBehavior(); }

    static T V<T>(Behavior b, string name) { return (T)b.GetVariable(name).GetValue(); }

    static string State(EnemyModel e, int layer) { return Names.FirstOrDefault(n => e.Animator.GetCurrentAnimatorStateInfo(layer).IsName(n)); }
    static readonly string[] Names = { "Run", "StandingAimed", "CrouchAimed", "StandReload", "CrouchReload", "heavy6", "light5", "die", "jump2", "atk", "Empty0" };

    static void Hurt(EnemyModel e, float damage) { vp_TargetEvent<DamageInfo>.Send(e.gameObject, EventName.DAMAGE, new DamageInfo(null, DamageInfo.DamageType.AllExplosion, e.transform, damage)); }

    static bool Near(Vector3 a, Vector3 b, float d = 0.6f) { return Vector3.Distance(a, b) <= d; }

    [Fact]
    public void GunnerTakesCoverAimsFiresReloadsReactsToHitAndIsRemoved()
    {
        Battle();
        var e = E("1"); var b = e.BehaviorTree;
        int guide = -1; On<int>("GUIDE_START", i => guide = i);
        Once(b, T("IsAiLoaded"), T("SetAiAllTarget"), T("SetWeaponProperty"));
        var all = V<List<Vector3>>(b, "m_allTarget");
        Assert.Equal(9, all.Count);
        Assert.Contains(e.NextTarget, all.Take(3));
        Assert.Contains(e.NextTarget, ((SharedVec3List)GlobalVariables.Instance.GetVariable("m_allNextTarget")).Value);
        Run(b, 90, T("AcMove"), T("IsAiArrived"), T("SetAiState", "m_status", 2));
        Assert.True(Near(e.transform.position, e.NextTarget));
        Assert.Equal(7, guide);
        Run(b, 20, T("AcPlayAim"), T("IsAniTimeOver"), T("AcAttackOther"), T("SetAttackTimeBegin"));
        Assert.Equal("StandingAimed", State(e, 0));
        Assert.Equal(0, V<int>(b, "m_currentBulletCount"));
        Once(b, T("IsAiNeedChange"), T("AcChangeBullet"), T("AcChangeOver"));
        Assert.Equal(3, V<int>(b, "m_currentBulletCount"));
        Assert.Equal("StandReload", State(e, 2));
        Hurt(e, 10);
        Once(b, T("IsAiState", "m_status", 4), T("AcPlayHit"));
        Assert.Equal("heavy6", State(e, 2));
        Hurt(e, 1000);
        Once(b, T("AcDestroy"));
        Assert.False(e.Loaded);
        Assert.False(e.Animator.gameObject.activeSelf);
        Assert.Equal(5, EnemyBornManager.Instance.GetAvtiveEnemyCount());
    }
}
