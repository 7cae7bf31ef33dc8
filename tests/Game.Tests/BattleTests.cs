using System;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    // ---- the battle scene (PlayScene_<n>) and the prefabs it loads, as the assets hold them ----

    static GameObject Go(string name, Transform parent, params Type[] scripts)
    {
        GameObject g = new GameObject(name);
        if (parent) g.transform.SetParent(parent, false);
        foreach (Type t in scripts) g.AddComponent(t);
        return g;
    }

    static GameObject UI(string name, Transform parent, params Type[] scripts)
    {
        GameObject g = Go(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
        foreach (Type t in scripts) g.AddComponent(t);
        return g;
    }

    static GameObject Hitbox(string name, Transform parent, int layer, Vector3 pos, Type point)
    {
        GameObject g = Go(name, parent, typeof(BoxCollider), point);
        g.layer = layer;
        g.transform.localPosition = pos;
        return g;
    }

    static readonly string[] Trees = { "N_NormalAi", "N_CureAi", "N_SnipeAi", "N_GrendAi", "N_MachiAi", "N_RocketAi", "BustAi", "People1Ai",
        "EscapeAi", "FleePeopleAi", "SurrenderPeopleAi", "KidnapAi", "EscapeModeAi", "BossShooter", "KingShield", "CowBoy", "UavCureAi",
        "CannonAi", "N_zombie_nf1Ai", "N_zombie_nm1Ai", "N_zombie_bombAi", "N_zombie_sheildAi", "N_zombie_boss1Ai", "N_zombie_throwAi" };
    static readonly string[] Controllers = { "enemy_normal", "enemy_bust", "enemy_people1", "enemy_kidnap", "enemy_escape", "Boss_Shooter",
        "enemy_dunwang", "enemy_niuzai", "enemy_uav", "enemy_zombie_nf1", "enemy_zombie_nm1", "enemy_zombie_bomb", "enemy_zombie_sheild", "enemy_zombie_boss1" };

    static void Prefabs()
    {
        foreach (string t in Trees) EngineLoop.AssetTypes[t] = typeof(ExternalBehaviorTree);
        foreach (string c in Controllers) EngineLoop.AssetTypes[c] = typeof(RuntimeAnimatorController);
        foreach (string e in new[] { "enemy1", "enemy2", "enemy3" })
            EngineLoop.Assets["actor/enemy/" + e] = g =>
            {
                g.AddComponent<AudioSource>(); g.AddComponent<NavMeshAgent>(); g.AddComponent<BehaviorTree>(); g.AddComponent<EnemyModel>();
                GameObject model = Go("model", g.transform, typeof(Animator));
                Hitbox("body", model.transform, Layers.Enemy, new Vector3(0, 1, 0), typeof(BodyPoint));
                Hitbox("head", model.transform, Layers.Enemy, new Vector3(0, 2, 0), typeof(HitPoint));
            };
        EngineLoop.Assets["PlayerGunBullet"] = g => { g.AddComponent<AudioSource>(); g.AddComponent<Renderer>(); g.AddComponent<HitScanBullet>(); };
        EngineLoop.Assets["EnemyGunBullet"] = g => { g.AddComponent<AudioSource>(); g.AddComponent<Renderer>(); g.AddComponent<HitScanBullet>(); };
        EngineLoop.Assets["PlayerGrenade"] = g => g.AddComponent<Grenades>();
        EngineLoop.Assets["RP_projectile"] = g => { g.AddComponent<RPGProjectile>(); Go("tail", g.transform, typeof(RPGTail)); };
        EngineLoop.Assets["items/RPG_Gun"] = g => g.AddComponent<RPGGun>();
        EngineLoop.Assets["AvatarBomb"] = g => { g.AddComponent<AudioSource>(); g.AddComponent<AvatarBomb>(); };
        EngineLoop.Assets["effect/Laser_Player"] = g => g.AddComponent<PlayerLaser>();
        EngineLoop.Assets["effect/ef_gunfire"] = g => Go("laser", g.transform, typeof(LaserOwer));
        EngineLoop.Assets["battleui/sceneUI"] = SceneUI;
        EngineLoop.Assets["battleui/hitHead"] = g => g.AddComponent<HitHeadEffect>();
        EngineLoop.Assets["battleui/hitDead"] = g => { g.AddComponent<AudioSource>(); g.AddComponent<HitDeadEffect>(); };
    }

    static void SceneUI(GameObject ui)
    {
        Go("UICamera", ui.transform, typeof(Camera));
        Transform canvas = Go("Canvas", ui.transform).transform;
        Transform j = Go("joyStickControl", canvas, typeof(BattleUIManager), typeof(Joystick)).transform;
        Transform cross = Go("Crosshair", j, typeof(CrossHairSight)).transform;
        Go("FireCrosshair", cross, typeof(FireCrosshairEffect));
        UI("fireButton", j, typeof(FireButtonPress));
        UI("addBulletButton", j, typeof(AddBulletButtonPress));
        UI("ReloadSpecialBullet", j, typeof(SpecialBulletButtonPress));
        UI("crouchButton", j, typeof(CrouchButtonPress));
        UI("leftDirection", j, typeof(LeftDirectionButtonPress));
        UI("rightDirection", j, typeof(RightDirectionButtonPress));
        Transform wp = UI("wp_change", j, typeof(ChangeWeapon)).transform;
        for (int i = 1; i <= 3; i++) UI("weapon_" + i, wp).GetComponent<Image>().sprite = Sprite.Create(new Texture2D(), new Rect(0, 0, 1, 1), Vector2.zero);
        Transform items = Go("itemManager", j).transform;
        UI("item_1", items, typeof(ThrowGrenades));
        UI("item_2", items, typeof(ThrowGrenades));
        UI("item_3", items, typeof(AddHpButton));
        UI("hpProgress", j, typeof(HPProgressUpdate));
        UI("hurt", j, typeof(PlayerHurtEffect));
        UI("commbo", j, typeof(Animator), typeof(AudioSource), typeof(CommboStatus));
        Go("time", j, typeof(Text), typeof(PlayTimeCount));
        UI("skill", j, typeof(PlaySkills));
    }

    static void Scene()
    {
        Go("ResoucesLoading", null, typeof(ResoucesLoading));
        CameraRootController rootCtl = Go("CameraRoot", null, typeof(CameraRootController)).GetComponent<CameraRootController>();
        rootCtl.m_limitAnglesUp = rootCtl.m_limitAnglesDown = new Vector3(20, 40, 0);
        Transform root = rootCtl.transform;
        GameObject cam = Go("Main Camera", root, typeof(Camera), typeof(AudioSource), typeof(Shoot), typeof(FPSCameraController));
        cam.tag = "MainCamera";
        cam.GetComponent<Shoot>().MuzzleFlashPrefab = cam.GetComponent<Shoot>().ProjectilePrefab = Go("flash", null);
        Go("gun", cam.transform, typeof(MuzzleFlashOwer));
        GameObject player = Go("Player", null, typeof(NavMeshAgent), typeof(PlayerRootController));
        player.transform.position = new Vector3(0, 0, -10);
        GameObject police = Go("Police", player.transform, typeof(Animator), typeof(AudioSource), typeof(PlayerData),
            typeof(CoversManager), typeof(CannonsManager), typeof(RoleController), typeof(ActionManager));
        Transform p = police.transform;
        police.GetComponent<RoleController>().m_RoleID = police.GetComponent<ActionManager>().m_RoleID = police.GetComponent<CoversManager>().m_RoleID = 11;
        Go("ZJ001", p, typeof(Renderer));
        GameObject hand = Go("RightHand", p, typeof(RightHand));
        Go("LeftHand", p, typeof(LeftHand));
        Go("PlayerGun", hand.transform, typeof(MeshFilter), typeof(Renderer), typeof(PlayerGun));
        Go("fire", hand.transform, typeof(MuzzleFireOwer), typeof(LaserOwer));
        Hitbox("body", p, Layers.Police, new Vector3(0, 1, 0), typeof(BodyPoint));
        Hitbox("head", p, Layers.Police, new Vector3(0, 2, 0), typeof(HitPoint));

        Transform barrier = Go("barrier", null).transform;
        for (int i = 1; i <= 2; i++)
        {
            GameObject c = Go("cover" + i, barrier, typeof(SceneCover));
            c.GetComponent<SceneCover>().m_tag = i;
            c.transform.position = new Vector3(i * 6 - 9, 0, 0);
        }
        Transform cannons = Go("cannons", null).transform;
        GameObject cannon = Go("cannon1", cannons, typeof(SceneCannon), typeof(Cannon));
        cannon.GetComponent<SceneCannon>().m_tag = 1;
        Go("hand", cannon.transform, typeof(RightHand), typeof(AudioSource), typeof(Shooter), typeof(MuzzleFlashOwer));
        Transform born = Go("bornPoint", null).transform;
        for (int i = 1; i <= 2; i++) Go("spawnPoint_" + i, born).transform.position = new Vector3(i * 4 - 6, 0, 30);
        GameObject brick = Go("break_1", Go("wall", Go("blindage", null).transform, typeof(BlindageHP)).transform, typeof(BoxCollider), typeof(BlindageDamage));
        brick.transform.position = new Vector3(12, 1, 20);
        brick.transform.localScale = Vector3.one * 4;
        GameObject crate = Go("crate", null, typeof(BoxCollider), typeof(Renderer));
        crate.layer = Layers.Crate;
        crate.transform.position = new Vector3(-12, 1, 20);
        crate.transform.localScale = Vector3.one * 4;
        crate.AddComponent<SimpleDamage>().m_itemId = "701";
        Go("EnemyBornManager", null, typeof(EnemyBornManager));
    }

    static void Battle(int level, EN_MODETYPE mode = EN_MODETYPE.E_Normal)
    {
        TestSupport.NewGame();
        PrefabCache.Instance.Clear();
        GameStatistics.ResetData();
        WeaponDataManager.instance.weaponDataInitLocal();
        ItemManager.instance.initItems();
        PlayerDataManager.GetInstance().initDefaultData();
        PlayerDataManager.GetInstance().initPlayerData();
        PlayerDataManager.GetInstance().initWeapenData();
        GlobalData.levelNum = level;
        GlobalData.SetModeType(mode);
        Prefabs();
        EngineLoop.Scenes["PlayScene_test"] = Scene;
        EngineLoop.LoadSceneNow("PlayScene_test");
        EngineLoop.RunFrames(2);
    }

    static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    // ---- 1. level setup ----
    [Fact]
    public void LevelSetupReadsRowsPlacesCoversCannonsAndBuildsRig()
    {
        Battle(1);
        EnemyBornManager born = EnemyBornManager.Instance;
        Assert.Equal(1001 + "", born.GetEnemy("1").enemy_ID);
        Assert.Equal(150f, born.GetEnemy("2").enemy_HP);
        Assert.NotNull(born.GetEnemy("3"));
        Assert.Equal(2, CoversManager.Instance.GetPosListCount());
        Assert.True(GameObject.Find("cannon1").activeSelf);
        PlayerData pd = Find<PlayerData>("Police");
        Assert.Equal(1101, (int)pd.WeaponData.wpn_ID);
    }

    static void Hurt(EnemyModel e, float damage)
    {
        vp_TargetEvent<DamageInfo>.Send(e.gameObject, EventName.DAMAGE, new DamageInfo(null, DamageInfo.DamageType.PlayerExplosion, e.transform, damage));
    }

    // ---- 2. enemy waves ----
    [Fact]
    public void WavesSpawnAtPointsNextWaveAfterKillsThenVictory()
    {
        Battle(1);
        bool won = false;
        vp_GlobalEvent.Register(EventName.GAMESUCESS, () => won = true);
        EngineLoop.RunSeconds(5);
        EnemyBornManager born = EnemyBornManager.Instance;
        EnemyModel a = born.GetEnemy("1"), b = born.GetEnemy("2"), c = born.GetEnemy("3");
        Assert.True(a.Loaded && b.Loaded && !c.Loaded);
        Assert.Equal(GameObject.Find("spawnPoint_2").transform.position, b.transform.position);
        Hurt(a, 1000);
        EngineLoop.RunSeconds(2);
        Assert.False(c.Loaded);
        Hurt(b, 1000);
        EngineLoop.RunSeconds(2);
        Assert.True(c.Loaded);
        Hurt(c, 1000);
        Assert.True(won);
    }

    [Fact]
    public void HostageDeathFailsRescueLevel()
    {
        Battle(2);
        bool failed = false;
        vp_GlobalEvent.Register(EventName.POPFAILBOARD, () => failed = true);
        EngineLoop.RunSeconds(5);
        EnemyModel hostage = EnemyBornManager.Instance.GetPeople("1");
        Assert.True(hostage.Loaded && EnemyBornManager.Instance.GetEnemy("1").Loaded);
        Hurt(hostage, 1000);
        Assert.True(failed);
    }

    static int State(string p = "State") { return Find<Animator>("Police").GetInteger(p); }

    // ---- 3. movement and action states ----

    [Fact]
    public void ButtonsDriveCoverMovesAndActionStates()
    {
        Battle(1);
        Transform police = GameObject.Find("Police").transform;
        EngineLoop.RunSeconds(4);
        Assert.Equal((int)GameDefine.RoleActionType.E_TurnRightCrouch, State());
        Assert.Equal(-3f, police.position.x, 1);
        Program.Tap("rightDirection");
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal((int)GameDefine.RoleActionType.E_RunRight, State());
        EngineLoop.RunSeconds(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_Crouch, State());
        Assert.Equal(3f, police.position.x, 1);
        Program.Tap("fireButton");
        EngineLoop.RunFrames(2);
        Assert.Equal((int)GameDefine.RoleActionType.E_Idle, State());
        FireButtonPress fire = Find<FireButtonPress>("fireButton");
        EngineLoop.RunSeconds(0.5f);
        fire.OnPointerDown(null);
        EngineLoop.RunFrames(2);
        Assert.Equal((int)GameDefine.RoleActionType.E_Fire, State());
        fire.OnPointerUp(null);
        EngineLoop.RunFrames(5);
        Assert.Equal((int)GameDefine.RoleActionType.E_Idle, State());
        Program.Tap("addBulletButton");
        EngineLoop.RunFrames(2);
        Assert.Contains(State("UpState"), new[] { 41, 42 });
        Program.Tap("crouchButton");
        EngineLoop.RunFrames(2);
        Assert.Equal((int)GameDefine.RoleActionType.E_Crouch, State());
        vp_GlobalEvent.Send(EventName.GAMEFAIL_ROLEDEAD);
        EngineLoop.RunFrames(2);
        Assert.Equal((int)GameDefine.RoleActionType.E_Dead, State());
    }

    // ---- 4. aim ----
    [Fact]
    public void DragAimsWithClampAndSensitivityAssistScopeAndRecoil()
    {
        Battle(1);
        EngineLoop.RunSeconds(4);
        CameraRootController root = Find<CameraRootController>("CameraRoot");
        PlayerData pd = Find<PlayerData>("Police");
        float yaw = pd.m_cureentOrAngles.y;
        root.UpDateCameraRoot(new Vector2(0.01f, 0));
        Assert.Equal(yaw + 0.01f * 100 * Mathf.Pow(2, PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen / 50f), pd.m_cureentOrAngles.y, 2);
        root.UpDateCameraRoot(new Vector2(5f, 0));
        Assert.Equal(40f, pd.m_cureentOrAngles.y, 2);
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(1);
        Assert.Equal(40f, Camera.main.fieldOfView, 1);
        Transform cam = Camera.main.transform;
        Vector3 before = cam.localEulerAngles;
        vp_GlobalEvent.Send(EventName.FIRE);
        EngineLoop.RunFrames(3);
        Assert.NotEqual(before, cam.localEulerAngles);
        root.transform.rotation = Quaternion.LookRotation(EnemyBornManager.Instance.GetEnemy("1").transform.position + Vector3.up * 2.5f - cam.position);
        Quaternion start = root.transform.rotation;
        EngineLoop.RunSeconds(1);
        Assert.NotEqual(start, root.transform.rotation);
    }

    // ---- 5. firing ----
    static void Shot(Vector3 target)
    {
        EngineLoop.RunSeconds(2);
        Transform gun = GameObject.Find("gun").transform;
        gun.rotation = Quaternion.LookRotation(target - gun.position);
        vp_GlobalEvent.Send(EventName.FIRE);
        EngineLoop.RunFrames(3);
        foreach (HitScanBullet b in UnityEngine.Object.FindObjectsOfType<HitScanBullet>()) Console.WriteLine("bullet " + b.transform.position + " target " + target + " state " + State());
    }

    [Fact]
    public void ShotsHurtKillAndCountHeadshotsAndBreakCoversAndCrates()
    {
        Battle(1);
        EngineLoop.RunSeconds(4);
        EnemyModel e = EnemyBornManager.Instance.GetEnemy("1");
        PlayerDataManager.GetInstance().IsAssistAim = false;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.ACTIONEVENT, (a, r) => Console.WriteLine("ev " + a + " t=" + Time.time + " state " + State() + " over " + PlayerDataManager.GetInstance().m_IsGameOver));
        HeroWeaponData w = Find<PlayerData>("Police").WeaponData;
        float hit = w.Weapon_fire_power * (1 + Find<PlayerData>("Police").HeroData1.hero_total_wpn);
        Shot(e.BodyPoint[0].transform.position);
        Assert.InRange(100 - e.Enemy_CurrentHp, hit, hit * w.Crit_damage + 5);
        Shot(e.HitPoint.transform.position);
        Assert.Equal(0f, e.Enemy_CurrentHp);
        Assert.Equal(1, GameStatistics.GetKillEnemyCount());
        Assert.Equal(1, GameStatistics.GetHitHeadCount());
        BlindageDamage brick = Find<BlindageDamage>("break_1");
        Shot(brick.transform.position);
        Assert.True(brick.CurrentHp < brick.MaxHp);
        GameObject crate = GameObject.Find("crate");
        Shot(crate.transform.position);
        Shot(crate.transform.position);
        Assert.False(crate.GetComponent<Renderer>().enabled);
        Assert.Equal(1, GameStatistics.GetCrateCount());
    }
}
