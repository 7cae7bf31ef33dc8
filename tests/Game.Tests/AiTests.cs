using System;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// Enemy and role AI: each behaviour runs as the game's tasks in the BehaviorTree of an enemy of level 9
// (level_9.csv), added branch by branch in the order the tree asset runs them, with the fields its editor sets.
public class AiTests : IDisposable
{
    readonly List<System.Action> m_undo = new List<System.Action>();
    PlayerData m_player;

    public void Dispose() { foreach (var u in m_undo) u(); }

    void On<T>(string name, vp_GlobalCallback<T> c) { vp_GlobalEvent<T>.Register(name, c); m_undo.Add(() => vp_GlobalEvent<T>.Unregister(name, c)); }
    void On<T, U>(string name, vp_GlobalCallback<T, U> c) { vp_GlobalEvent<T, U>.Register(name, c); m_undo.Add(() => vp_GlobalEvent<T, U>.Unregister(name, c)); }

    static T Place<T>(string path, Vector3 pos, float yaw = 0, Transform root = null) where T : Component
    {
        Transform parent = root;
        foreach (var n in path.Split('/'))
        {
            var found = GameObject.FindObjectsOfType<Transform>().Concat(parent ? parent.GetComponentsInChildren<Transform>(true) : new Transform[0])
                .FirstOrDefault(t => t.name == n && t.parent == parent);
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
        GlobalData.levelNum = 9;
        GlobalData.SetModeType(EN_MODETYPE.E_SingleLevel);
        PlayerDataManager.GetInstance().m_IsGameOver = false;
        GlobalVariables.Instance.SetVariableValue("m_allNextTarget", new List<Vector3>());
        foreach (var n in "N_NormalAi N_CureAi N_SnipeAi N_GrendAi N_MachiAi N_RocketAi BustAi People1Ai EscapeAi FleePeopleAi SurrenderPeopleAi KidnapAi EscapeModeAi BossShooter KingShield CowBoy UavCureAi CannonAi N_zombie_nf1Ai N_zombie_nm1Ai N_zombie_bombAi N_zombie_sheildAi N_zombie_boss1Ai N_zombie_throwAi".Split(' '))
            EngineLoop.AssetTypes[n] = typeof(ExternalBehaviorTree);
        foreach (var n in "enemy_normal enemy_bust enemy_people1 enemy_kidnap enemy_escape Boss_Shooter enemy_dunwang enemy_niuzai enemy_uav enemy_zombie_nf1 enemy_zombie_nm1 enemy_zombie_bomb enemy_zombie_sheild enemy_zombie_boss1".Split(' '))
            EngineLoop.AssetTypes[n] = typeof(RuntimeAnimatorController);
        var born = new GameObject("EnemyBornManager");
        born.SetActive(false);
        new GameObject("ResoucesLoading").AddComponent<ResoucesLoading>();
        Prefab("battleui/BossUI", ui =>
        {
            for (int i = 0; i < 5; i++) Place<Slider>("BossBlood/s" + i, Vector3.zero, 0, ui.transform);
            ui.transform.GetChild(0).gameObject.AddComponent<BossKingBlood>();
        });
        Prefab("battleui/sceneUI", ui =>
        {
            var joy = Place<Transform>("Canvas/joyStickControl", Vector3.zero, 0, ui.transform);
            Place<AddBulletButtonPress>("addBulletButton", Vector3.zero, 0, joy);
            joy.gameObject.AddComponent<Joystick>(); joy.gameObject.AddComponent<BattleUIManager>();
        });
        Prefab("actor/common/CountDownView", g => g.AddComponent<CountDownView>());
        Prefab("actor/common/Bomb", g => g.AddComponent<BombModel>());
        Prefab("items/KingShieldAxe", g => { Place<Transform>("axe", Vector3.zero, 0, g.transform); Add(g, "AxeControl"); });
        Prefab("items/ZombieBomb", g => g.AddComponent<ZombieBomb>());
        Prefab("items/SprayVenom", g => { g.AddComponent<CreateZombieBomb>(); g.AddComponent<PathHandle>(); });
        Prefab("items/Storm", g => g.AddComponent<StormSkill>());
        Prefab("effect/ef_gunfire", g => Place<LaserOwer>("laser", Vector3.zero, 0, g.transform));
        for (int i = 1; i <= 3; i++) Place<Transform>("blindage/blindage_" + i, new Vector3(i * 6 - 12, 0, 20));
        float[] x = { 0, 10, -10, 0, 20, -20, 30 };
        for (int i = 1; i <= 7; i++) Place<Transform>("bornPoint/spawnPoint_" + i, new Vector3(x[i - 1], 0, i == 4 ? 4 : 30), 180);
        Place<NavMeshAgent>("PlayerRoot", Vector3.zero).gameObject.AddComponent<PlayerRootController>();
        Place<HitPoint>("PlayerRoot/Player/HitPoint", Vector3.up * 1.6f);
        Place<BodyPoint>("PlayerRoot/Player/BodyPoint", Vector3.up);
        var box = Place<BoxCollider>("PlayerRoot/Player", Vector3.zero);
        box.center = Vector3.up * 0.9f; box.size = new Vector3(1, 2, 1); box.gameObject.layer = Layers.Police;
        m_player = box.gameObject.AddComponent<PlayerData>();
        WeaponDataManager.instance.weaponDataInitLocal();
        ItemManager.instance.initItems();
        var pdm = PlayerDataManager.GetInstance();
        pdm.initDefaultData(); pdm.initPlayerData(); pdm.initWeapenData();
        m_player.initAll(pdm.P_playerData, pdm.P_weaponData, pdm.P_itemData);
        vp_GlobalCallbackReturn<PlayerData> get = () => m_player;
        vp_GlobalEventReturn<PlayerData>.Register(EventName.GETPLAYERDATA, get);
        m_undo.Add(() => vp_GlobalEventReturn<PlayerData>.Unregister(EventName.GETPLAYERDATA, get));
        foreach (var id in new[] { "9001", "9001", "1003", "9002", "9003", "9004", "9005" }) Enemy(id);
        born.AddComponent<EnemyBornManager>();
        born.SetActive(true);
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

    static bool Plays(Animator a, int layer, string state) { return a.GetCurrentAnimatorStateInfo(layer).IsName(state); }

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
        Assert.True(Plays(e.Animator, 0, "Run"));
        Assert.True(Near(e.transform.position, e.NextTarget));
        Assert.Equal(7, guide);
        Run(b, 20, T("AcPlayAim"), T("IsAniTimeOver"), T("AcAttackOther"), T("SetAttackTimeBegin"));
        Assert.True(Plays(e.Animator, 0, "StandingAimed"));
        Assert.Equal(0, V<int>(b, "m_currentBulletCount"));
        Once(b, T("IsAiNeedChange"), T("AcChangeBullet"), T("AcChangeOver"));
        Assert.Equal(3, V<int>(b, "m_currentBulletCount"));
        Assert.True(Plays(e.Animator, 2, "StandReload"));
        Hurt(e, 10);
        Once(b, T("IsAiState", "m_status", 4), T("AcPlayHit"));
        Assert.True(Plays(e.Animator, 2, "heavy6"));
        Hurt(e, 1000);
        Once(b, T("AcDestroy"));
        Assert.False(e.Loaded);
        Assert.False(e.Animator.gameObject.activeSelf);
        Assert.Equal(5, EnemyBornManager.Instance.GetAvtiveEnemyCount());
    }

    [Fact]
    public void GunnersOfOneCoverTakeDifferentPointsOfIt()
    {
        Battle();
        Once(E("1").BehaviorTree, T("SetAiAllTarget"));
        Once(E("2").BehaviorTree, T("SetAiAllTarget"));
        var cover = V<List<Vector3>>(E("2").BehaviorTree, "m_allTarget");
        Assert.Equal(3, cover.Count);
        Assert.Contains(E("1").NextTarget, cover);
        Assert.Contains(E("2").NextTarget, cover);
        Assert.NotEqual(E("1").NextTarget, E("2").NextTarget);
    }

    [Fact]
    public void BombPlanterShotBeforeTheCountdownEndsLeavesNoBomb()
    {
        Battle();
        var e = E("1");
        EnemyModel failed = null; On<EnemyModel>(EventName.GAMEFAIL_MODE, m => failed = m);
        Once(e.BehaviorTree, T("PlantBomb"));
        var bomb = GameObject.FindObjectsOfType<BombModel>().Single().gameObject;
        Hurt(e, 1000);
        EngineLoop.RunSeconds(5);
        Assert.False(bomb.activeSelf);
        Assert.False(CountDownCtrl.Instance.DataDict.ContainsKey(e.name));
        Assert.Null(failed);
    }

    [Fact]
    public void MedicHealsTheWounded()
    {
        Battle();
        var medic = E("1"); var patient = E("2");
        Hurt(patient, 60);
        float hp = patient.Enemy_CurrentHp;
        Once(medic.BehaviorTree, T("AcCureEnemys"), T("SetAiState", "m_status", 7));
        Assert.Equal(hp + 50, patient.Enemy_CurrentHp);
        Assert.Equal(7, V<int>(medic.BehaviorTree, "m_aiState"));
    }

    [Fact]
    public void BombPlanterWalksItsPathAndPlantsATimedBomb()
    {
        Battle();
        var e = E("1"); var b = e.BehaviorTree;
        EnemyModel failed = null; On<EnemyModel>(EventName.GAMEFAIL_MODE, m => failed = m);
        Once(b, T("PointInit"));
        var points = V<List<Vector3>>(b, "m_allTarget");
        Assert.Equal(new[] { -6f, 0f, 6f }, points.Select(p => p.x));
        Run(b, 200, T("IsArriveDestination"), T("SetNextPoint"), T("MoveToPoint"));
        Assert.True(Near(e.transform.position, points[2]));
        Once(b, T("IsArriveDestination"), T("IsLastPoint"), T("PlantBomb"));
        Assert.Equal(e.BodyPoint[0].transform.position, GameObject.FindObjectsOfType<BombModel>().Single().transform.position);
        EngineLoop.RunSeconds(3.5f);
        Assert.Null(failed);
        EngineLoop.RunSeconds(1);
        Assert.Same(e, failed);
    }

    [Fact]
    public void EscapeeTakesItsWaypointsUpAndDownThenEscapes()
    {
        Battle();
        var e = E("1"); var b = e.BehaviorTree;
        EnemyModel failed = null; On<EnemyModel>(EventName.GAMEFAIL_MODE, m => failed = m);
        Once(b, T("PointInit"));
        var points = V<List<Vector3>>(b, "m_allTarget");
        b.SetVariableValue("NextPointDir", 1);
        Run(b, 0, T("SetNextPointByType", "m_nextPointType", BehaviorDesigner.Runtime.Tasks.Enemy.SetNextPointByType.PointType.T_OrderUpAndDowm));
        var seq = new List<int>();
        for (int i = 0; i < 6; i++) { EngineLoop.Frame(); seq.Add(points.IndexOf(e.NextTarget)); }
        Assert.Equal(new[] { 0, 1, 2, 1, 0, 1 }, seq);
        Once(b, T("EscapeSucess"));
        Assert.Same(e, failed);
    }

    [Fact]
    public void KidnapperSeizesItsHostageAndExecutesItWhenTheCountdownEnds()
    {
        Battle();
        var e = E("2"); var b = e.BehaviorTree; var hostage = EnemyBornManager.Instance.GetPeople("2");
        EnemyModel killed = null; System.Action<EnemyModel> dead = m => killed = m;
        vp_TargetEvent<EnemyModel>.Register(hostage, EventName.ENEMYDEAD, dead);
        m_undo.Add(() => vp_TargetEvent<EnemyModel>.Unregister(hostage, EventName.ENEMYDEAD, dead));
        Run(b, 150, T("kidnapInit"), T("KidnapPeople"), T("AcMove"), T("IsAiArrived"));
        Assert.Equal(1, V<int>(hostage.BehaviorTree, "m_aiState"));
        Assert.Same(hostage.gameObject, V<GameObject>(b, "SurrenderGo"));
        Assert.True(Near(e.transform.position, hostage.transform.position - hostage.transform.forward));
        Once(b, T("DelayKill"));
        Assert.Equal(2, V<int>(hostage.BehaviorTree, "m_aiState"));
        EngineLoop.RunSeconds(2.5f);
        Assert.Null(killed);
        EngineLoop.RunSeconds(1);
        Assert.Same(hostage, killed);
    }

    [Fact]
    public void DronePatrolsItsPointsAndUsesItsItem()
    {
        Battle();
        var e = E("3"); var b = e.BehaviorTree; var patient = E("2");
        Once(b, T("FlyPointInit"));
        var points = V<List<Vector3>>(b, "m_allTarget");
        Assert.Equal(new[] { new Vector3(-6, 0, 18.5f), new Vector3(0, 0, 18.5f) }, points);
        Once(b, T("SetFlyNextPoint"), T("FlyMoveToPoint"));
        EngineLoop.RunSeconds(5.2f);
        Assert.True(Near(e.transform.position, points[0], 0.01f));
        Once(b, T("IsFlyAiArrived"), T("SetFlyNextPoint"), T("FlyMoveToPoint"));
        EngineLoop.RunSeconds(5.2f);
        Assert.True(Near(e.transform.position, points[1], 0.01f));
        Hurt(patient, 60);
        Once(b, T("IsHaveItemId"), T("IsHaveLifeAdd"), T("AcUseItem"), T("SetAiState", "m_status", 7));
        Assert.Equal(7, V<int>(b, "m_aiState"));
        Assert.Contains(patient.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("cure"));
    }

    [Fact]
    public void BossChoosesItsSkillsAsTheirCooldownsEnd()
    {
        Battle();
        var b = E("4").BehaviorTree;
        Once(b, T("SetSkillId", "m_skillNum", 3), T("SetAllSkillCdBegin", "m_param", "skill_cd"));
        Assert.Equal(new[] { "1301", "1302", "1303" }, V<List<string>>(b, "m_lskillIds"));
        Run(b, 60, T("SetCurSkillId"), T("SetCurSkillCdBegin", "m_param", "skill_cd"), T("SetKingSkillStatus", "m_shieldState", 10, "m_axeState", 11, "m_jumpState", 12));
        Assert.Equal("-1", V<string>(b, "m_curSkillId"));
        EngineLoop.RunSeconds(1.1f);
        Assert.Equal("1301", V<string>(b, "m_curSkillId"));
        Assert.Equal(10, V<int>(b, "m_aiState"));
        EngineLoop.RunSeconds(2);
        Assert.Equal("1302", V<string>(b, "m_curSkillId"));
        Assert.Equal(11, V<int>(b, "m_aiState"));
    }

    [Fact]
    public void KingShieldShieldsItsMenThrowsItsAxeAndJumps()
    {
        Battle();
        var e = E("4"); var b = e.BehaviorTree;
        int shake = 0; On<int, Vector3>(EventName.SHAKECAMERA, (i, p) => shake++);
        b.SetVariableValue("m_curSkillId", "1301");
        Once(b, T("IsShieldOk", "m_param", "param_1"), T("SetKingShildStatu", "m_sKingStatu", 1), T("SetShieldDown", "m_delay", 0.5f));
        EngineLoop.RunSeconds(1.1f);
        Assert.True(E("1").transform.Find("wudi").gameObject.activeSelf);
        Assert.Equal(1, shake);

        b.SetVariableValue("m_curSkillId", "1302");
        Vector3 hand = e.Rhand.position, head = m_player.HitPoint.transform.position;
        Once(b, T("SetTargetWarn"), T("SetAxeTimeBegin", "m_skillId", "1302", "m_param", "param_1"), T("AcThrowAxe"));
        Assert.Equal(head, V<Vector3>(b, "m_target"));
        var axe = GameObject.Find("KingShieldAxe");
        EngineLoop.RunSeconds(0.5f);
        Assert.True(Near(axe.transform.position, (hand + head) / 2, 0.2f));
        EngineLoop.RunSeconds(0.6f);
        Assert.False(axe.activeSelf);
        Once(b, T("SetAxeEnd"));
        Assert.Equal(Vector3.zero, V<Vector3>(b, "m_target"));

        b.SetVariableValue("m_curSkillId", "1303");
        var from = e.transform.position;
        Once(b, T("SetCrackWarn", "m_effId", "crack", "m_delay", 1f), T("SetFlyTimeBegin", "m_param", "param_2"), T("JumpToTarget", "m_bToTar", true, "m_high", 0.5f));
        EngineLoop.RunSeconds(1.1f);
        Assert.True(Near(e.transform.position, new Vector3(0, 0, 2), 0.01f));
        Once(b, T("IsFlyTimeEnd"), T("JumpToTarget", "m_bToTar", false, "m_high", 0.5f));
        EngineLoop.RunSeconds(1.1f);
        Assert.True(Near(e.transform.position, from, 0.01f));
    }

    [Fact]
    public void BossShooterFiresItsRpgAndShrapnelAtThePlayer()
    {
        Battle();
        var e = E("5"); var b = e.BehaviorTree;
        Once(b, T("SetAiRpgTarget"), T("AcAimRpgTarget"), T("InitRPG"));
        var body = m_player.BodyPoint.transform.position;
        Assert.Equal(body, V<Vector3>(b, "m_rpg_target"));
        var shell = e.RpgGun.transform.Find("RP_projectile_enemy").gameObject;
        Vector3 fired = Vector3.zero; System.Action<Vector3> f = v => fired = v;
        vp_TargetEvent<Vector3>.Register(shell, EventName.RPG_FIRE, f);
        m_undo.Add(() => vp_TargetEvent<Vector3>.Unregister(shell, EventName.RPG_FIRE, f));
        Once(b, T("FireRPG"));
        Assert.Equal(body, fired);
        Once(b, T("DestoryRPG"));
        Assert.False(e.RpgGun.gameObject.activeSelf);
        Once(b, T("AcCreateShrapnelGun"), T("AcFireShrapnel"));
        Assert.True(e.ShrapnelGun.m_IsShrapnelFireOut);
        Once(b, T("AcDestoryShrapnel"));
        Assert.False(e.ShrapnelGun.gameObject.activeSelf);
    }

    [Fact]
    public void CowBoyThrowsABurningFireBomb()
    {
        Battle();
        var e = E("5"); var b = e.BehaviorTree;
        b.SetVariableValue("m_curSkillId", "1501");
        int hp = m_player.Hero_CurHP;
        Once(b, T("SetCowBoySkillStatus", "m_shootState", 7, "m_burnState", 8, "m_rpgState", 9), T("SetAiRpgTarget"), T("AcCreateFireBomb", "m_itemParam", "param_1"), T("AcFireFireBomb"));
        Assert.Equal(8, V<int>(b, "m_aiState"));
        EngineLoop.RunSeconds(2f);
        Assert.Equal(hp, (int)m_player.Hero_CurHP);
        EngineLoop.RunSeconds(3f);
        Assert.True(m_player.Hero_CurHP < hp);
    }

    [Fact]
    public void ZombieSpreadsOverTheCoversAndAttacksWithItsHands()
    {
        Battle();
        var e = E("6"); var b = e.BehaviorTree;
        m_player.gameObject.AddComponent<Animator>();
        var covers = m_player.gameObject.AddComponent<CoversManager>();
        covers.AddSceneCover(0, Place<Transform>("barrier/cover1", new Vector3(-3, 0, 10)));
        covers.AddSceneCover(1, Place<Transform>("barrier/cover2", new Vector3(3, 0, 10)));
        EnemyModel attacker = null; int hand = 0; On<EnemyModel, int>(EventName.SHOW_ZOMBIE_ATTACK, (m, i) => { attacker = m; hand = i; });
        Once(b, T("SetAiBlindageAllTarget"), T("SetNextTargetIndex"), T("SetMoveNextTarget"), T("ZombieAcMove"));
        var spots = V<List<Vector3>>(b, "m_allBlindageTarget");
        Assert.Equal(20, spots.Count);
        Assert.All(spots.Take(10), p => Assert.True(Mathf.Abs(p.z - 8.75f) < 0.01f && Mathf.Abs(p.x + 3) <= 1.5f));
        Assert.Contains(V<Vector3>(b, "m_nextTarget"), spots.Take(10));
        EngineLoop.RunSeconds(6);
        Assert.True(Near(e.transform.position, V<Vector3>(b, "m_nextTarget")));
        Once(b, T("IsCanAttack"), T("SetAttactIndex"), T("AcHandAttack"));
        Assert.Same(e, attacker);
        Assert.Equal(V<int>(b, "m_attactId"), hand);
        Assert.InRange(hand, 1, 2);
    }

    [Fact]
    public void ZombieBossCastsStormAndVenomThenExplodes()
    {
        Battle();
        var e = E("6"); var b = e.BehaviorTree;
        b.SetVariableValue("m_curSkillId", "2103");
        Once(b, T("SetStateBySkillID"), T("AcPlayStormSkill"));
        Assert.Equal(12, V<int>(b, "m_aiState"));
        var storm = GameObject.Find("Storm");
        Assert.Equal(Vector3.one * 2, storm.transform.localScale);
        EngineLoop.RunSeconds(3.2f);
        Assert.False(storm.activeSelf);

        var head = m_player.HitPoint.transform;
        b.SetVariableValue("m_aimTarget", head);
        Once(b, T("AcSprayVenom"));
        EngineLoop.RunSeconds(2);
        Assert.Contains(GameObject.FindObjectsOfType<ZombieBomb>(), z => Near(z.transform.position, head.position));

        var at = e.transform.position;
        Once(b, T("AcZombieExplosion"));
        Assert.Contains(GameObject.FindObjectsOfType<ZombieBomb>(), z => z.transform.position == at);
        Assert.Equal(0, e.Enemy_CurrentHp);
        Assert.False(e.Loaded);
        Assert.False(e.Animator.gameObject.activeSelf);
    }

    [Fact]
    public void CannonScansForTheNearestEnemyAimsAndFires()
    {
        Battle();
        var go = new GameObject("cannon1");
        go.transform.position = new Vector3(1, 0, 1);
        var hand = Place<RightHand>("hand", Vector3.zero).gameObject;
        hand.AddComponent<AudioSource>(); hand.AddComponent<Shooter>(); hand.AddComponent<MuzzleFlashOwer>(); hand.transform.SetParent(go.transform, false);
        var turret = Place<Transform>("m010_cannon/up", Vector3.zero);
        turret.localRotation = Quaternion.Euler(-90, 0, 0); turret.parent.SetParent(go.transform, false);
        var cannon = go.AddComponent<Cannon>();
        var b = go.AddComponent<BehaviorTree>();
        Once(b, T("AICannonInit"), T("IsCheckedTarget"), T("AcScan"), T("AcCannonAim"), T("AcCannonFire"));
        var king = E("4").transform;
        Assert.Same(king, cannon.m_scanTarget);
        Assert.True(Near(turret.position - turret.up * Vector3.Distance(king.position, turret.position), king.position, 0.05f));
        Assert.Contains(ResoucesLoading.Instance.GetComponentsInChildren<Transform>(true), t => t.name == "PlayerGunBullet");
    }

    // Stands in for BehaviorDesigner's own NavMeshAgent SetDestination task, which the role's tree asset uses.
    class SeekTarget : BehaviorDesigner.Runtime.Tasks.Action
    {
        public SharedVector3 m_nextTarget;
        public override TaskStatus OnUpdate() { GetComponent<NavMeshAgent>().SetDestination(m_nextTarget.Value); return TaskStatus.Success; }
    }

    [Fact]
    public void RoleRunsAlongItsPathFromWaypointToWaypoint()
    {
        Battle();
        var role = Place<Animator>("role", new Vector3(0, 0, 30)).gameObject;
        role.AddComponent<NavMeshAgent>(); role.AddComponent<BaseEnemy>();
        var path = role.AddComponent<PathManager>(); var b = role.AddComponent<BehaviorTree>();
        b.SetVariableValue("m_allTarget", new List<Vector3>()); b.SetVariableValue("WayIndex", 0);
        b.SetVariableValue("m_nextTarget", Vector3.zero); b.SetVariableValue("m_lastTarget", Vector3.zero);
        Run(b, 1, T("RoleInit"), T("SetRoleMoveTarget"), T("SetNavMeshAgent", "IsEnableAgent", true), T("RoleActByType", "m_Acttype", GameDefine.RoleActionType.E_Run), new SeekTarget(), T("IsRoleArrived"));
        Assert.Equal(3, V<List<Vector3>>(b, "m_allTarget").Count);
        Assert.Equal(path.GetMovePoint(1), V<Vector3>(b, "m_nextTarget"));
        Assert.True(Plays(role.GetComponent<Animator>(), 0, "RunTree"));
        EngineLoop.RunSeconds(3.5f);
        Assert.Equal(2, V<int>(b, "WayIndex"));
        Assert.Equal(path.GetMovePoint(2), V<Vector3>(b, "m_nextTarget"));
        EngineLoop.RunSeconds(2.5f);
        Assert.True(Near(role.transform.position, path.GetMovePoint(2), 1));
    }
}
