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
                g.AddComponent<AudioSource>(); g.AddComponent<NavMeshAgent>(); g.AddComponent<BehaviorTree>(); g.AddComponent<EnemyModel>(); g.AddComponent<HitHand>();
                Go("plate", g.transform, typeof(NamePlate));
                GameObject model = Go("model", g.transform, typeof(Animator));
                Hitbox("body", model.transform, Layers.Enemy, new Vector3(0, 0.5f, 0), typeof(BodyPoint)).transform.localScale = new Vector3(1, 3, 1);
                Hitbox("head", model.transform, Layers.Enemy, new Vector3(0, 2.5f, 0), typeof(HitPoint));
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
        EngineLoop.Assets["battleui/BossUI"] = g =>
        {
            g.AddComponent<BossUIMgr>();
            Transform blood = Go("BossBlood", g.transform).transform;
            for (int i = 0; i <= 4; i++) Go("s" + i, blood, i > 0 ? typeof(Slider) : typeof(Image));
            blood.gameObject.AddComponent<BossKingBlood>();
        };
        EngineLoop.Assets["actor/common/resultFail"] = g => { g.AddComponent<RectTransform>(); g.AddComponent<AudioSource>(); g.AddComponent<FailBoardManager>(); };
        EngineLoop.Assets["common/ReBornPresent"] = g => Go("panel", g.transform, typeof(ReBornManager));
        EngineLoop.Assets["battleui/hitHead"] = g => g.AddComponent<HitHeadEffect>();
        EngineLoop.Assets["battleui/hitDead"] = g => { g.AddComponent<AudioSource>(); g.AddComponent<HitDeadEffect>(); };
    }

    static void SceneUI(GameObject ui)
    {
        Go("UICamera", ui.transform, typeof(Camera));
        Transform canvas = Go("Canvas", ui.transform).transform;
        ui.AddComponent<SceneUI>();
        Transform result = Go("resultSucess", canvas).transform;
        Go("resultSucessImage", result, typeof(AudioSource), typeof(SucessBoardManager)).SetActive(false);
        Go("resultSucessImage2", result, typeof(AudioSource), typeof(SucessBoardManager2)).SetActive(false);
        Go("dropDiamond", canvas).AddComponent<DropItemHandle>().type = DropItemDataManger.EN_DropItemType.e_diamond;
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
        Go("time", Go("timePanel", j).transform, typeof(Text), typeof(PlayTimeCount));
        UI("skill", j, typeof(PlaySkills));
    }

    static void Scene()
    {
        Go("ResoucesLoading", null, typeof(ResoucesLoading));
        GameObject player = Go("Player", null, typeof(NavMeshAgent), typeof(PlayerRootController));
        player.transform.position = new Vector3(0, 0, -10);
        GameObject police = Go("Police", player.transform, typeof(Animator), typeof(AudioSource), typeof(PlayerData),
            typeof(CoversManager), typeof(CannonsManager), typeof(RoleController), typeof(ActionManager));
        Transform p = police.transform;
        police.GetComponent<RoleController>().m_RoleID = police.GetComponent<ActionManager>().m_RoleID = police.GetComponent<CoversManager>().m_RoleID = 11;
        Go("ZJ001", p, typeof(Renderer));
        GameObject rhand = Go("RightHand", p, typeof(RightHand));
        Go("LeftHand", p, typeof(LeftHand));
        Go("PlayerGun", rhand.transform, typeof(MeshFilter), typeof(Renderer), typeof(PlayerGun));
        Go("fire", rhand.transform, typeof(MuzzleFireOwer), typeof(LaserOwer));
        Hitbox("body", p, Layers.Police, new Vector3(0, 1, 0), typeof(BodyPoint));
        Hitbox("head", p, Layers.Police, new Vector3(0, 2, 0), typeof(HitPoint));

        CameraRootController rootCtl = Go("CameraRoot", null, typeof(CameraRootController)).GetComponent<CameraRootController>();
        rootCtl.m_limitAnglesUp = rootCtl.m_limitAnglesDown = new Vector3(20, 40, 0);
        Transform root = rootCtl.transform;
        GameObject cam = Go("Main Camera", root, typeof(Camera), typeof(AudioSource), typeof(Shoot), typeof(FPSCameraController));
        cam.tag = "MainCamera";
        cam.GetComponent<Shoot>().MuzzleFlashPrefab = cam.GetComponent<Shoot>().ProjectilePrefab = Go("flash", null);
        Go("gun", cam.transform, typeof(MuzzleFlashOwer));
        Transform barrier = Go("barrier", null).transform;
        for (int i = 1; i <= 2; i++)
        {
            GameObject c = Go("cover" + i, barrier, typeof(SceneCover));
            c.GetComponent<SceneCover>().m_tag = i;
            c.transform.position = new Vector3(i * 6 - 9, 0, 0);
        }
        Transform cannons = Go("cannons", null).transform;
        GameObject cannon = Go("cannon1", cannons, typeof(SceneCannon), typeof(Cannon), typeof(BehaviorTree));
        cannon.GetComponent<SceneCannon>().m_tag = 1;
        cannon.transform.position = new Vector3(-6, 1, 10);
        Transform turret = Go("up", Go("m010_cannon", cannon.transform).transform).transform;
        turret.localRotation = Quaternion.Euler(-90, 0, 0);
        GameObject hand = Go("hand", turret, typeof(RightHand), typeof(AudioSource), typeof(Shooter));
        Go("flash", hand.transform, typeof(MuzzleFlashOwer)).transform.localRotation = Quaternion.Euler(90, 0, 0);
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

    static void Battle(int level, EN_MODETYPE mode = EN_MODETYPE.E_Normal, Action setup = null)
    {
        TestSupport.NewGame();
        GameStatistics.ResetData();
        WeaponDataManager.instance.weaponDataInitLocal();
        ItemManager.instance.initItems();
        PlayerDataManager.GetInstance().initDefaultData();
        PlayerDataManager.GetInstance().P_weaponData[1].m_weaponID = 1201001;
        PlayerDataManager.GetInstance().initPlayerData();
        PlayerDataManager.GetInstance().initWeapenData();
        if (setup != null) setup();
        GlobalData.levelNum = level;
        GlobalData.SetModeType(mode);
        Prefabs();
        foreach (string t in Trees) ((ExternalBehavior)Resources.Load(t)).SetVariableValue("m_aiState", 0);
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
        Transform gun = GameObject.Find("gun").transform;
        gun.rotation = Quaternion.LookRotation(target - gun.position);
        vp_GlobalEvent.Send(EventName.FIRE);
        EngineLoop.RunFrames(3);
    }

    [Fact]
    public void ShotsHurtKillAndCountHeadshotsAndBreakCoversAndCrates()
    {
        Battle(1);
        EngineLoop.RunSeconds(4);
        EnemyModel e = EnemyBornManager.Instance.GetEnemy("1");
        PlayerDataManager.GetInstance().IsAssistAim = false;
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

    // ---- 6. reload, special bullets, swap ----
    [Fact]
    public void ReloadFillsClipSpecialClipsNeedGoldSwapChangesWeapon()
    {
        Battle(1);
        EngineLoop.RunSeconds(4);
        AddBulletButtonPress clip = Find<AddBulletButtonPress>("addBulletButton");
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(0.5f);
        int full = clip.getCurrentBullet();
        Program.Tap("fireButton");
        Program.Tap("fireButton");
        Assert.Equal(full - 2, (int)clip.getCurrentBullet());
        Program.Tap("addBulletButton");
        EngineLoop.RunSeconds(Find<PlayerData>("Police").WeaponData.Weapon_reload_speed + 1);
        Assert.Equal(full, (int)clip.getCurrentBullet());

        PlayerDataManager pdm = PlayerDataManager.GetInstance();
        pdm.IsPopBuyUI = false;
        pdm.MoneyChange(-pdm.GoldMoney);
        Program.Tap("ReloadSpecialBullet");
        Assert.Equal(0, ItemManager.instance.getItemNumById(5101));
        pdm.MoneyChange(100);
        Program.Tap("ReloadSpecialBullet");
        Assert.Equal(10, ItemManager.instance.getItemNumById(5101));
        Assert.Equal(95, (int)pdm.GoldMoney);

        bool swapped = false;
        vp_GlobalEvent.Register(EventName.CHANGEWEAPONFINISH, () => swapped = true);
        vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON, 1);
        EngineLoop.RunSeconds(1);
        Assert.Equal(1201, (int)Find<PlayerData>("Police").WeaponData.wpn_ID);
        Assert.True(swapped);
    }

    // an animation event, as the engine sends it to the scripts on the animated object
    static void AnimEvent(string go, string method)
    {
        foreach (MonoBehaviour m in GameObject.Find(go).GetComponents<MonoBehaviour>())
        {
            System.Reflection.MethodInfo mi = m.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (mi != null) mi.Invoke(m, null);
        }
    }

    // ---- 7. grenade, RPG, big skill, heal ----
    [Fact]
    public void GrenadeRpgBigSkillAndHealSpendTheirItems()
    {
        Battle(1, EN_MODETYPE.E_Normal, () => { foreach (int id in new[] { 401, 402, 403, 901 }) ItemManager.instance.AddItem(id, id == 901 ? 1 : 3); });
        EngineLoop.RunSeconds(4);
        PlayerDataManager.GetInstance().IsAssistAim = false;
        EnemyModel e = EnemyBornManager.Instance.GetEnemy("1");
        Transform root = GameObject.Find("CameraRoot").transform;
        root.rotation = Quaternion.LookRotation(e.BodyPoint[0].transform.position - Camera.main.transform.position);
        Program.Tap("item_2");
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_GrenadesAim, State());
        Program.Tap("fireButton");
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_GrenadesFire, State());
        AnimEvent("Police", "AniGrenadeFire");
        EngineLoop.RunSeconds(3);
        Assert.Equal(2, ItemManager.instance.getItemNumById(401));
        Assert.Equal(0f, e.Enemy_CurrentHp);

        vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
        EngineLoop.RunFrames(3);
        Program.Tap("item_1");
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_RPG_Aim, State());
        AnimEvent("Police", "AniEventRPGAimEnd");
        Program.Tap("fireButton");
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_RPG_Fire, State());
        Assert.Equal(2, ItemManager.instance.getItemNumById(402));

        vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
        EngineLoop.RunFrames(3);
        vp_GlobalEvent.Send(EventName.RELEASSKILL);
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_AvatarSkill, State());
        Assert.Equal(0, ItemManager.instance.getItemNumById(901));

        PlayerData pd = Find<PlayerData>("Police");
        pd.ChangeHp(-pd.HeroData1.hero_total_HP / 2);
        int hp = pd.Hero_CurHP;
        Program.Tap("item_3");
        Assert.True(pd.Hero_CurHP > hp);
        Assert.Equal(2, ItemManager.instance.getItemNumById(403));
    }

    // ---- 8. cannons ----
    [Fact]
    public void CannonScansAimsAndFiresAtNearestEnemy()
    {
        Battle(1);
        Cannon cannon = Find<Cannon>("cannon1");
        cannon.GetComponent<BehaviorTree>().AddTask(new BehaviorDesigner.Runtime.Tasks.Enemy.AICannonInit()).AddTask(new BehaviorDesigner.Runtime.Tasks.Enemy.AcScan())
            .AddTask(new BehaviorDesigner.Runtime.Tasks.Enemy.AcCannonAim()).AddTask(new BehaviorDesigner.Runtime.Tasks.Enemy.AcCannonFire());
        EnemyModel near = EnemyBornManager.Instance.GetEnemy("1");
        for (int i = 0; i < 300 && !near.Loaded; i++) EngineLoop.RunFrames(1);
        EngineLoop.RunFrames(2);
        Assert.Same(near.transform, cannon.m_scanTarget);
        Transform turret = cannon.m_Turrettransform;
        Assert.True(Vector3.Distance(turret.rotation * Vector3.down, (near.transform.position - turret.position).normalized) < 0.01f);
        EngineLoop.RunFrames(30);
        Assert.True(near.Enemy_CurrentHp < near.enemy_HP);
    }

    // ---- 9. battle HUD ----
    [Fact]
    public void HudShowsHpHurtComboPlatesBossHpAndCountsDown()
    {
        Battle(1);
        bool failed = false;
        vp_GlobalEvent.Register(EventName.POPFAILBOARD, () => failed = true);
        EngineLoop.RunSeconds(4);
        EnemyModel a = EnemyBornManager.Instance.GetEnemy("1"), b = EnemyBornManager.Instance.GetEnemy("2");
        PlayerData pd = Find<PlayerData>("Police");
        vp_TargetEvent<DamageInfo>.Send(pd.gameObject, EventName.DAMAGE, new DamageInfo(a, DamageInfo.DamageType.EnemyHand, a.transform, 0));
        Assert.Equal(pd.HeroData1.hero_total_HP - (int)Mathf.Max(a.enemy_atk - pd.HeroData1.hero_total_def, 1), (int)pd.Hero_CurHP);
        Assert.Equal((float)pd.Hero_CurHP / pd.HeroData1.hero_total_HP, Find<Image>("hpProgress").fillAmount, 3);
        EngineLoop.RunFrames(1);
        Assert.True(Find<Image>("hurt").color.a > 0);

        Transform plate = a.GetComponentInChildren<NamePlate>(true).transform;
        Assert.Equal("士兵", plate.Find("namePlate/Panel/name").GetComponent<Text>().text);
        Hurt(a, 10);
        Assert.True(plate.Find("namePlate/Panel/blood").GetComponent<Image>().fillAmount < 1);
        Hurt(a, 1000);
        Hurt(b, 1000);
        Assert.Equal("2", GameObject.Find("comboText").GetComponent<Text>().text);

        EngineLoop.RunSeconds(2);
        EnemyModel boss = EnemyBornManager.Instance.GetEnemy("3");
        boss.SetData("1013");
        boss.Loaded = true;
        BattleUIManager.Instance.BossUIMgr.KingBlood.Init(boss.enemy_HP, boss.enemy_name);
        Hurt(boss, 500);
        Assert.Equal(boss.Enemy_CurrentHp, BattleUIManager.Instance.BossUIMgr.KingBlood.Cur);

        Text clock = Find<Text>("time");
        Assert.StartsWith("4 : 5", clock.text);
        EngineLoop.DeltaTime = 1;
        try { EngineLoop.RunSeconds(300); }
        finally { EngineLoop.DeltaTime = 1f / 30f; }
        Assert.Equal("0 : 00", clock.text);
        Assert.True(failed);
    }

    // ---- 10. end of battle ----
    [Fact]
    public void VictoryBoardGrantsRewardsStarsAndUnlocksNextLevel()
    {
        Battle(1);
        EngineLoop.RunSeconds(4);
        int gold = PlayerDataManager.GetInstance().GoldMoney, diamonds = PlayerDataManager.GetInstance().Diamonds;
        foreach (string id in new[] { "1", "2" }) Hurt(EnemyBornManager.Instance.GetEnemy(id), 1000);
        EngineLoop.RunSeconds(2);
        Hurt(EnemyBornManager.Instance.GetEnemy("3"), 1000);
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_Vectory, State());
        AnimEvent("Police", "AniEventSucessEnd");
        EngineLoop.RunSeconds(6);
        Assert.True(GameObject.Find("resultSucessImage").activeSelf);
        Assert.True(PlayerDataManager.GetInstance().GoldMoney > gold);
        Assert.Equal(2, DropItemDataManger.Instance.GetDropItemNumByType(DropItemDataManger.EN_DropItemType.e_diamond));
        Assert.True(PlayerDataManager.GetInstance().Diamonds > diamonds);
        Assert.True(SaveManager.Instance.loadLevelStarForLevel(1) > 0);
        Assert.True((int)SaveManager.Instance.loadLevelStatusForLevel(2) >= 1);
    }

    [Fact]
    public void DeathOffersReviveThenFailBoard()
    {
        Battle(1);
        EngineLoop.RunSeconds(4);
        PlayerData pd = Find<PlayerData>("Police");
        pd.ChangeHp(-pd.Hero_CurHP);
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_Dead, State());
        AnimEvent("Police", "AniEventDieEnd");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ReBornManager>());
        EngineLoop.RunSeconds(10);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<FailBoardManager>());
    }

    [Fact]
    public void EndlessStagesFollowEachOtherThenEndlessBoard()
    {
        Battle(1, EN_MODETYPE.E_Infinite);
        EngineLoop.RunSeconds(4);
        Program.Tap("rightDirection");
        EngineLoop.RunSeconds(4);
        foreach (string id in new[] { "1", "2" }) Hurt(EnemyBornManager.Instance.GetEnemy(id), 1000);
        EngineLoop.RunSeconds(8);
        Assert.Equal("1002", EnemyBornManager.Instance.GetEnemy("1").enemy_ID);
        Assert.True(EnemyBornManager.Instance.GetEnemy("1").Loaded);
        PlayerData pd = Find<PlayerData>("Police");
        pd.ChangeHp(-pd.Hero_CurHP);
        EngineLoop.RunFrames(3);
        AnimEvent("Police", "AniEventDieEnd");
        EngineLoop.RunSeconds(10);
        GameObject board = GameObject.Find("resultSucessImage2");
        Assert.True(board.activeSelf);
        Assert.NotEqual("0", board.transform.Find("endCounts/allCount").GetComponent<Text>().text);
    }
}
