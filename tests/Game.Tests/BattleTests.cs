/*
 * Drives level battles the way the host plays them. TestSupport.Play taps the title, map, level,
 * start and item-choice buttons in order, then EngineLoop advances frames or seconds. The tests
 * check state read back from scene objects, singletons and the save. Each test calls Battle first,
 * usually with a setup delegate such as Veteran that writes the saved game before the taps. It
 * then taps or drags named buttons through Program and runs the engine so the game can react
 * before asserting. Pdm, Player and Clip are looked up again on every access, so they always read
 * the current scene.
 */
using System;
using UnityEngine;
using Xunit;

// The battle as the host runs it: the title, the map's level 1, its start and the item choice's start, then taps
// and drags on the host's battle objects.
public class BattleTests
{
    static PlayerDataManager Pdm => PlayerDataManager.GetInstance();
    /// <summary>
    /// Found by name on each read, so after Battle returns this is the player of the battle just
    /// loaded.
    /// </summary>
    static PlayerData Player => GameObject.Find("Police").GetComponent<PlayerData>();
    static AddBulletButtonPress Clip => GameObject.Find("addBulletButton").GetComponent<AddBulletButtonPress>();

    // A new player (or, with `player`, one whose saved game the setup writes) into level 1, at the first cover.
    static void Battle(Action player = null, int level = 1)
    {
        // The taps run in this order, so each button must exist once the previous tap's screen is
        // up. The `player` setup is passed in so its saved game is in place for them.
        TestSupport.Play(player, "EnterGame", "SceneButton", "level_" + level, "battleStart", "itemBattleButton");
        // Eight seconds lets the battle load and the player reach the first cover. The assert then
        // checks that the loaded level is the one asked for; level 6 gives levelNum 6.
        EngineLoop.RunSeconds(8);
        Assert.Equal(level, (int)GlobalData.levelNum);
    }

    // A player past the guide and the first eight levels, as the saved game holds one.
    static void Veteran()
    {
        // loadGuide is called before saveGuide. The guide step is then written one past
        // ENTERENCE_GUIDE_END.
        SaveManager.Instance.loadGuide(1);
        SaveManager.Instance.saveGuide(1, GlobalData.ENTERENCE_GUIDE_END + 1);
        // Writes status 2 for levels 1 through 8, the same value CoreTests reads back with
        // loadLevelStatusForLevel.
        for (int l = 1; l <= 8; l++) SaveManager.Instance.saveLevelStatus(l, 2);
    }

    /// <summary>
    /// The same veteran save plus three of each listed item id. Tests that spend one item then
    /// expect 2 left, as with 901, 401 and 403.
    /// </summary>
    static void Veteran(params int[] items)
    {
        Veteran();
        foreach (int id in items) ItemManager.instance.AddItem(id, 3);
    }

    /// <summary>
    /// Reads whether the named object's UI Button is interactable. The guide tests use this to see
    /// each button unlock in turn.
    /// </summary>
    static bool Usable(string button) { return GameObject.Find(button).GetComponent<UnityEngine.UI.Button>().interactable; }

    [Fact]
    public void NewPlayersLevelOneUnlocksItsButtonsStepByStep()
    {
        Battle();
        GuideManager guide = GuideManager.Instance();
        // A new player's battle opens at guide step 4 with the guide running, and fire stays
        // locked until the guide overlay is tapped.
        Assert.Equal(4, guide.GetCurrentID());
        Assert.True(guide.isGuide());
        Assert.False(Usable("fireButton"));
        Assert.True(Program.Tap("guideSystem"));
        EngineLoop.RunFrames(5);
        Assert.True(Usable("fireButton"));
        Assert.False(Usable("crouchButton"));
        Program.Tap("fireButton");
        EngineLoop.RunFrames(30);
        Assert.True(Usable("crouchButton"));
        Assert.False(Usable("addBulletButton"));
        // After fire unlocks crouch, this sequence of four taps must unlock reload. Each tap gets
        // 30 frames so the guide can move on.
        foreach (string tap in new[] { "crouchButton", "fireButton", "fireButton", "crouchButton" })
        {
            Program.Tap(tap);
            EngineLoop.RunFrames(30);
        }
        Assert.True(Usable("addBulletButton"));
        Program.Tap("addBulletButton");
        EngineLoop.RunFrames(5);
        // After the reload tap, the saved guide step for slot 1 is 8 and moving right is still
        // locked.
        Assert.Equal(8, SaveManager.Instance.loadGuide(1));
        Assert.False(Usable("rightDirection"));
    }

    /// <summary>
    /// Signed shortest turn from `from` to `to`, in [-180, 180). The +540 keeps the % operand
    /// positive, because C# % keeps the dividend's sign. From 350 to 10: -340 % 360 = -340, +540 =
    /// 200, % 360 = 200, -180 = 20.
    /// </summary>
    static float Turn(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

    [Fact]
    public void DragOnTheAimJoystickTurnsTheCamera()
    {
        // The aim assist (a player's setting) off from the start: nothing turns the camera but the drag.
        Battle(() => { Veteran(); Pdm.IsAssistAim = false; });
        Transform root = GameObject.Find("CameraRoot").transform;
        float yaw = root.localEulerAngles.y, pitch = root.localEulerAngles.x;
        // Degrees per full-screen drag. It starts from the weapon's aim_angle when m_IsFirst is
        // set, otherwise 100, and doubles for every 50 of touch sensitivity. With 100 and
        // sensitivity 50 this gives 200.
        float scale = (Player.m_IsFirst ? (float)Player.WeaponData.aim_angle : 100f) * Mathf.Pow(2, Pdm.P_playerinfo.m_TouchSen / 50f);
        // The joystick takes the first moved frame of a touch as its start.
        Assert.True(Program.Drag("joyStickControl", 64, 36, 30));
        // Yaw moves 0.9 of the drag's share of the 1280 width times scale. Pitch uses the 720
        // height, half the scale and the opposite sign. With scale 200 that is +9 degrees yaw and
        // -4.5 degrees pitch. Turn absorbs any wraparound at 360, and the tolerance is 1 degree.
        Assert.Equal(0, Turn(yaw + 0.9f * 64 / 1280 * scale, root.localEulerAngles.y), 1);
        Assert.Equal(0, Turn(pitch - 0.9f * 36 / 720 * scale * 0.5f, root.localEulerAngles.x), 1);
    }

    // Stands up (the first press leaves the cover), then aims the camera at a point and shoots once.
    static void ShootAt(Vector3 target)
    {
        Transform root = GameObject.Find("CameraRoot").transform;
        // Only the root is rotated, and the ray runs from the main camera's current world position
        // to the target.
        root.rotation = Quaternion.LookRotation(target - Camera.main.transform.position);
        Program.Tap("fireButton");
        // Callers read enemy HP right after these three frames.
        EngineLoop.RunFrames(3);
    }

    [Fact]
    public void AnAimedShotSpawnsTheBulletAndHurtsTheEnemyMoreOnTheHead()
    {
        Battle(Veteran, 6);
        Pdm.IsAssistAim = false;
        // The first fire tap leaves the cover, per ShootAt's note. The second that follows lets
        // the player stand before anything is aimed.
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(1);
        EnemyModel a = EnemyBornManager.Instance.GetEnemy("1"), b = EnemyBornManager.Instance.GetEnemy("2");
        // Enemy 1 takes a body shot and enemy 2 a head shot. Damage is full HP minus current HP,
        // and the head shot must do more than the body shot.
        ShootAt(a.BodyPoint[0].transform.position);
        float body = a.enemy_HP - a.Enemy_CurrentHp;
        Assert.True(body > 0);
        ShootAt(b.HitPoint.transform.position);
        Assert.True(b.enemy_HP - b.Enemy_CurrentHp > body);
    }

    // To the other cover and back: the camera goes with the move and settles where it was in the rig; aimed shots still hit.
    [Fact]
    public void AfterCoverMovesTheCameraSettlesAndAimedShotsHit()
    {
        Battle(Veteran, 6);
        Pdm.IsAssistAim = false;
        Transform cam = Camera.main.transform;
        // The camera's local position before moving. After right then left, with 4 s each, it must
        // be back within 0.05.
        Vector3 at = cam.localPosition;
        foreach (string move in new[] { "rightDirection", "leftDirection" })
        {
            Assert.True(Program.Tap(move));
            EngineLoop.RunSeconds(4);
        }
        Assert.True(Vector3.Distance(at, cam.localPosition) < 0.05f);
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(1);
        EnemyModel a = EnemyBornManager.Instance.GetEnemy("1");
        ShootAt(a.BodyPoint[0].transform.position);
        Assert.True(a.Enemy_CurrentHp < a.enemy_HP);
    }

    [Fact]
    public void TheRecoilSettlesSoTheNextAimedTapHitsToo()
    {
        Battle(Veteran, 6);
        Pdm.IsAssistAim = false;
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(1);
        Transform cam = Camera.main.transform;
        // The camera's local rotation before the shot. One second after it, the recoil must have
        // returned to within 1 degree of this.
        Quaternion aim = cam.localRotation;
        EnemyModel a = EnemyBornManager.Instance.GetEnemy("1");
        ShootAt(a.BodyPoint[0].transform.position);
        float hp = a.Enemy_CurrentHp;
        EngineLoop.RunSeconds(1);
        Assert.Equal(0, Quaternion.Angle(aim, cam.localRotation), 1);
        ShootAt(a.BodyPoint[0].transform.position);
        Assert.True(a.Enemy_CurrentHp < hp);
    }

    [Fact]
    public void HoldingFireShootsAtTheWeaponsRate()
    {
        Battle(Veteran);
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(1);
        // Bullets in the clip before fire is held for 30 frames with no movement. The drop must be
        // within one of Weapon_fire_rate.
        int before = Clip.getCurrentBullet();
        Program.Drag("fireButton", 0, 0, 30);
        Assert.InRange(before - Clip.getCurrentBullet(), Player.WeaponData.Weapon_fire_rate - 1, Player.WeaponData.Weapon_fire_rate + 1);
    }

    [Fact]
    public void ReloadFillsTheClip()
    {
        Battle(Veteran);
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(1);
        // The clip count at the start. After 10 held frames it is lower, and after the reload time
        // plus 0.5 s it must equal this count again.
        int full = Clip.getCurrentBullet();
        Program.Drag("fireButton", 0, 0, 10);
        Assert.True(Clip.getCurrentBullet() < full);
        Program.Tap("addBulletButton");
        EngineLoop.RunSeconds(Player.WeaponData.Weapon_reload_speed + 0.5f);
        Assert.Equal(full, (int)Clip.getCurrentBullet());
    }

    [Fact]
    public void SpecialBulletsBoughtWithGoldAreLoadedAndShot()
    {
        Battle(Veteran);
        SpecialBulletButtonPress special = GameObject.Find("ReloadSpecialBullet").GetComponent<SpecialBulletButtonPress>();
        // The weapon's special clip item id and the gold before buying. The veteran owns none of
        // that clip, so the first special-reload tap opens the buy board.
        int clip = (int)Player.WeaponData.BulletItem.item_ID, gold = Pdm.GoldMoney;
        Program.Tap("ReloadSpecialBullet");
        EngineLoop.RunFrames(2);
        Assert.Equal(0, ItemManager.instance.getItemNumById(clip));
        Assert.True(Program.Tap("BulletclipBuyBoard(Clone)/board/buy"));
        // Buying costs item_price gold and gives item_number clips. Loading one with the next tap
        // leaves item_number - 1.
        Assert.Equal(gold - Player.WeaponData.BulletItem.item_price, (int)Pdm.GoldMoney);
        Assert.Equal((int)Player.WeaponData.BulletItem.item_number, ItemManager.instance.getItemNumById(clip));
        Program.Tap("ReloadSpecialBullet");
        EngineLoop.RunSeconds(Player.WeaponData.Weapon_reload_speed + 0.5f);
        Assert.Equal((int)Player.WeaponData.BulletItem.item_number - 1, ItemManager.instance.getItemNumById(clip));
        // The first fire tap only stands up. The second fires a single special bullet and leaves
        // the normal clip count unchanged.
        int normal = Clip.getCurrentBullet(), loaded = special.CurBulletnum;
        Program.Tap("fireButton");
        EngineLoop.RunFrames(30);
        Program.Tap("fireButton");
        EngineLoop.RunFrames(3);
        Assert.Equal(loaded - 1, (int)special.CurBulletnum);
        Assert.Equal(normal, (int)Clip.getCurrentBullet());
    }

    // The shop's M4A1 equipped: the battle's special-clip button offers its clip (item_special_bullet's row for it).
    [Fact]
    public void ABattleWithTheShopsM4A1OffersItsSpecialClip()
    {
        // The setup writes 1102001 into weapon slot 0 and rebuilds the weapon data before the
        // taps. The battle then holds wpn_ID 1102, and buying fills item 5102.
        Battle(() => { Veteran(); Pdm.P_weaponData[0].m_weaponID = 1102001; Pdm.initWeapenData(); });
        Assert.Equal(1102, (int)Player.WeaponData.wpn_ID);
        Program.Tap("ReloadSpecialBullet");
        EngineLoop.RunFrames(2);
        Assert.True(Program.Tap("BulletclipBuyBoard(Clone)/board/buy"));
        Assert.Equal((int)Player.WeaponData.BulletItem.item_number, ItemManager.instance.getItemNumById(5102));
    }

    // Every weapon a player can hold (wpnConfig's, but the enemies' 9001) has a special clip of its type, an item of the bag.
    [Fact]
    public void EveryPlayersWeaponHasASpecialClipOfItsType()
    {
        TestSupport.NewGame();
        // This needs only the tables, not a battle. It skips every id of 9000 or more, not only
        // 9001.
        for (int i = 0; i < wpnConfig.Instance().num(); i++)
        {
            int wpn = wpnConfig.Instance().getInt(i, "wpn_ID");
            if (wpn >= 9000) continue;
            SpecialBulletItem clip = new SpecialBulletItem();
            clip.LoadSpecialBulletItem(wpn);
            Assert.Equal(wpnConfig.Instance().getInt(i, "wpn_type"), (int)clip.item_type);
            Assert.Equal(clip.item_name, items.Instance().getById(clip.item_ID.ToString(), "items_name"));
        }
    }

    [Fact]
    public void TheSkillButtonReleasesTheBigSkill()
    {
        // Three of item 901. One tap puts the animator's State at E_AvatarSkill and leaves 2.
        Battle(() => Veteran(901));
        Program.Tap("BigSkill");
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_AvatarSkill, Player.GetComponent<Animator>().GetInteger("State"));
        Assert.Equal(2, ItemManager.instance.getItemNumById(901));
    }

    [Fact]
    public void AGrenadeThrownByItsButtonHurtsTheEnemiesNearIt()
    {
        Battle(() => Veteran(401), 6);
        Pdm.IsAssistAim = false;
        EnemyModel a = EnemyBornManager.Instance.GetEnemy("1"), b = EnemyBornManager.Instance.GetEnemy("2");
        // item_2 is tapped before the wait and the fire tap. The item 401 count reads 2 after the
        // fire tap and the 3 s that follow.
        Program.Tap("item_2");
        EngineLoop.RunFrames(10);
        // The enemies change cover: the grenade is thrown when they stand near each other, both still at a cover.
        Func<EnemyModel, bool> atCover = e => (int)e.BehaviorTree.GetVariable("m_aiState").GetValue() > 1;
        Vector3 pa = Vector3.zero, pb = Vector3.zero;
        // Runs at most 3600 frames. It stops once both enemies are within 4 of each other, both
        // are at cover and neither moved since the previous frame. pa and pb hold the previous
        // frame's positions.
        for (int i = 0; i < 3600 && (Vector3.Distance(a.transform.position, b.transform.position) > 4 || !atCover(a) || !atCover(b)
            || pa != a.transform.position || pb != b.transform.position); i++)
        {
            pa = a.transform.position;
            pb = b.transform.position;
            EngineLoop.Frame();
        }
        GameObject.Find("CameraRoot").transform.rotation = Quaternion.LookRotation(a.BodyPoint[0].transform.position - Camera.main.transform.position);
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(3);
        Assert.Equal(2, ItemManager.instance.getItemNumById(401));
        Assert.True(a.Enemy_CurrentHp < a.enemy_HP && b.Enemy_CurrentHp < b.enemy_HP);
    }

    [Fact]
    public void TheMedkitHeals()
    {
        Battle(() => Veteran(403));
        // Halves HP through ChangeHp with a negative amount. The medkit tap heals at once, with no
        // frames run, and uses one of three.
        Player.ChangeHp(-Player.Hero_CurHP / 2);
        int hp = Player.Hero_CurHP;
        Program.Tap("item_3");
        Assert.True(Player.Hero_CurHP > hp);
        Assert.Equal(2, ItemManager.instance.getItemNumById(403));
    }

    // The shop's M4A1 and FRF2 in the two slots (level 6): the switch swaps back and forth, and each time the weapon
    // in hand changes and fires.
    [Fact]
    public void TheWeaponSwitchSwapsBackAndForthAndEachWeaponFires()
    {
        // Slot 0 gets 1102001 and slot 1 gets 1203001. Each wp_change tap swaps slots, so the
        // weapon in hand alternates 1203, 1102, 1203, 1102.
        Battle(() => { Veteran(); Pdm.P_weaponData[0].m_weaponID = 1102001; Pdm.P_weaponData[1].m_weaponID = 1203001; Pdm.initWeapenData(); }, 6);
        foreach (int wpn in new[] { 1203, 1102, 1203, 1102 })
        {
            Program.Tap("wp_change");
            EngineLoop.RunSeconds(1);
            Assert.Equal(wpn, (int)Player.WeaponData.wpn_ID);
            Program.Tap("fireButton");
            EngineLoop.RunSeconds(1);
            int before = Clip.getCurrentBullet();
            Program.Drag("fireButton", 0, 0, 10);
            Assert.True(Clip.getCurrentBullet() < before);
            // Waits the weapon's reload time plus 0.5 s before the next swap.
            EngineLoop.RunSeconds(Player.WeaponData.Weapon_reload_speed + 0.5f);
        }
    }
}
