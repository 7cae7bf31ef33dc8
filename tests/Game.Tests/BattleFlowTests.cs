using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The battle's flow as the host runs it: waves, victory, the HUD, the animation events of the player's clips, the end
// boards and the scene's covers. The player shoots by the fire button; the player is hurt (the enemies' trees don't
// shoot yet), and covers are hit, the way the game's damage path does (vp_TargetEvent DAMAGE).
public class BattleFlowTests
{
    // Title, map, level 1, its start, the item choice (and the taps given there), the battle; a player who has passed
    // the first levels when asked (so the battle's buttons are unlocked).
    static void ToBattle(bool veteran = false, params string[] choose)
    {
        // The setup runs before the title and saves levels 1 to 8 with status 2; the taps of
        // `choose` come after the level's start and before the item choice's battle button.
        TestSupport.Play(() => { if (veteran) for (int i = 1; i <= 8; i++) SaveManager.Instance.saveLevelStatus(i, 2); },
            new[] { "EnterGame", "SceneButton", "level_1", "battleStart" }.Concat(choose).Append("itemBattleButton").ToArray());
        // The scene load takes frames; the scene is checked only after 120 of them.
        EngineLoop.RunFrames(120);
        Assert.Equal("PlayScene_1", EngineLoop.CurrentScene);
    }

    // A new player's first battle steps, as the guide asks for them: they unlock fire, crouch and reload.
    static void Learn()
    {
        EngineLoop.RunSeconds(4);
        TestSupport.Tap("guideSystem", "fireButton", "crouchButton", "fireButton", "fireButton", "crouchButton", "addBulletButton");
    }

    // Aims at the enemy's body: the camera root turned at it, as a drag on the aim joystick turns it.
    static void Aim(EnemyModel e)
    {
        Transform root = GameObject.Find("CameraRoot").transform;
        root.rotation = Quaternion.LookRotation(e.BodyPoint[0].transform.position - Camera.main.transform.position);
    }

    // Aims and holds fire until the enemy falls.
    static void ShootDown(EnemyModel e)
    {
        // At most 30 holds, so a shot that never lands fails on the assert below instead of
        // looping forever.
        for (int i = 0; i < 30 && e.Enemy_CurrentHp > 0; i++)
        {
            Aim(e);
            // A drag with no offset is a press held in place for 30 frames: fire held without
            // turning the aim.
            Program.Drag("fireButton", 0, 0, 30);
        }
        Assert.Equal(0, e.Enemy_CurrentHp);
    }

    // A bullet's hit on an object's collider, sent as the bullet sends it.
    static void Shot(GameObject target, object source, DamageInfo.DamageType type)
    {
        DamageInfo d = new DamageInfo(source, type, target.transform, 0);
        // The receiver reads the collider and the point from Hit, so both are filled as a real
        // bullet's would be.
        d.Hit = new Hit { hit = target.GetComponent<Collider>(), hit_pos = target.transform.position };
        vp_TargetEvent<DamageInfo>.Send(target, EventName.DAMAGE, d);
    }

    // A player's bullet on an enemy's body, sent to the enemy as the bullet sends it.
    static void Shot(EnemyModel e)
    {
        DamageInfo d = new DamageInfo(Police.GetComponent<PlayerData>(), DamageInfo.DamageType.PlayerBullet, e.transform, 0);
        d.Hit = new Hit { hit = e.BodyPoint[0].GetComponent<Collider>(), hit_pos = e.BodyPoint[0].transform.position };
        vp_TargetEvent<DamageInfo>.Send(e.gameObject, EventName.DAMAGE, d);
    }

    static EnemyModel Enemy(string id) { return EnemyBornManager.Instance.GetEnemy(id); }
    static Animator Police { get { return GameObject.Find("Police").GetComponent<Animator>(); } }
    static string Text(string path) { return Program.Find(path).GetComponent<Text>().text; }

    static void KillAll()
    {
        ShootDown(Enemy("1"));
        ShootDown(Enemy("2"));
        // The third enemy only loads once the second wave is called, so it is waited for before
        // being shot.
        EngineLoop.RunSeconds(2);
        ShootDown(Enemy("3"));
    }

    // Hit by the first enemy (its attack through the player's DAMAGE receiver) until dead, then the death clip plays.
    static void Die()
    {
        PlayerData pd = Police.GetComponent<PlayerData>();
        EnemyModel a = Enemy("1");
        // Bounded so a player who cannot die fails on the state assert instead of hanging.
        for (int i = 0; i < 5000 && pd.Hero_CurHP > 0; i++)
            vp_TargetEvent<DamageInfo>.Send(pd.gameObject, EventName.DAMAGE, new DamageInfo(a, DamageInfo.DamageType.EnemyHand, a.transform, 0));
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_Dead, Police.GetInteger("State"));
        // Right after the death clip the revive board is not open yet; the 2 seconds below give it
        // time to open.
        Assert.Null(Object.FindObjectOfType<ReBornManager>());
        EngineLoop.RunSeconds(2);
    }

    [Fact]
    public void KillingAWaveBringsTheNextThenVictory()
    {
        ToBattle();
        Learn();
        // Level 1's cannon shoots the enemy nearest it (the first) meanwhile; the second wave waits for the second.
        Assert.True(Enemy("2").Loaded && !Enemy("3").Loaded);
        ShootDown(Enemy("1"));
        EngineLoop.RunSeconds(2);
        // The second wave comes when the first is all down (the held fire may have felled the second enemy too).
        Assert.Equal(Enemy("2").Enemy_CurrentHp <= 0, Enemy("3").Loaded);
        ShootDown(Enemy("2"));
        EngineLoop.RunSeconds(2);
        Assert.True(Enemy("3").Loaded);
        Assert.NotEqual((int)GameDefine.RoleActionType.E_Vectory, Police.GetInteger("State"));
        ShootDown(Enemy("3"));
        // The animator's State changes a few frames after the last enemy falls.
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_Vectory, Police.GetInteger("State"));
    }

    [Fact]
    public void HudShowsHpCountdownEnemyTipsNamePlatesAndCombo()
    {
        // A player past level 1 (its buttons open): the first enemy is aimed at before level 1's cannon shoots it.
        ToBattle(true);
        // Full HP before the single hit below, which takes exactly 1 of it.
        Assert.Equal("1500/1500", Text("hpProgress/hpProgressText"));
        // Only the prefix is checked, so the seconds ticking during the load don't matter.
        Assert.StartsWith("4 : 5", Text("timePanel/time"));
        EnemyModel a = Enemy("1");
        vp_TargetEvent<DamageInfo>.Send(Police.gameObject, EventName.DAMAGE, new DamageInfo(a, DamageInfo.DamageType.EnemyHand, a.transform, 0));
        Assert.Equal("1499/1500", Text("hpProgress/hpProgressText"));
        // Turned away from the enemies: the tip on their side shows.
        Image tip = Program.Find("enemyTips/enemyTipsLeft").GetComponent<Image>();
        Assert.Equal(0, tip.color.a);
        // 400 pixels to the right over 20 frames turns the view far enough that the enemies are
        // off to one side.
        Assert.True(Program.Drag("joyStickControl", 400, 0, 20));
        Assert.True(tip.color.a > 0);
        Assert.Same(Program.Find("enemyTips").GetComponent<EnemyLevelTips>().tipSprites[0], tip.sprite);

        Transform plate = a.GetComponentInChildren<NamePlate>().transform;
        Assert.Equal("士兵", plate.Find("namePlate/Panel/name").GetComponent<Text>().text);
        Assert.Equal("等级 1", plate.Find("namePlate/Panel/level").GetComponent<Text>().text);
        Assert.False(plate.Find("namePlate").gameObject.activeSelf);
        // The crosshair kept on the enemy (it moves between covers; the aim assist, a player's setting, off) shows its plate.
        PlayerDataManager.GetInstance().IsAssistAim = false;
        // Up to 10 tries of 5 frames each, since the enemy keeps moving between covers.
        for (int i = 0; i < 10 && !plate.Find("namePlate").gameObject.activeSelf; i++)
        {
            Aim(a);
            EngineLoop.RunFrames(5);
        }
        Assert.True(plate.Find("namePlate").gameObject.activeSelf);
        Image blood = plate.Find("namePlate/Panel/blood").GetComponent<Image>();
        // The bar is the HP fraction, compared to 3 decimals; at half HP it reads 0.5.
        Assert.Equal(a.Enemy_CurrentHp / a.enemy_HP, blood.fillAmount, 3);
        ShootDown(a);
        Assert.Equal(0, blood.fillAmount);
        ShootDown(Enemy("2"));
        // Two kills in a row show a combo of 2.
        Assert.Equal("2", Text("commbo/comboText"));
    }

    [Fact]
    public void TheGrenadeLeavesTheHandAtItsClipsEvent()
    {
        // The buy tap on the item choice board gives the item that item_2 then takes into the
        // hand.
        ToBattle(true, "itemChooseBoard_1/buy");
        Assert.True(Program.Tap("item_2"));
        EngineLoop.RunFrames(10);
        Grenades grenade = Object.FindObjectOfType<Grenades>();
        Assert.Equal("RightHand", grenade.transform.parent.name);
        Assert.True(Program.Tap("fireButton"));
        EngineLoop.RunFrames(3);
        Assert.True(Police.GetCurrentAnimatorStateInfo(0).IsName("FireGrenadeTree"));
        // Still in the hand 3 frames into the throw; the clip's event lets it go within the next
        // half second.
        Assert.Equal("RightHand", grenade.transform.parent.name);
        EngineLoop.RunSeconds(0.5f);
        Assert.NotEqual("RightHand", grenade.transform.parent.name);
        EngineLoop.RunSeconds(0.5f);
        Assert.False(Police.GetCurrentAnimatorStateInfo(0).IsName("FireGrenadeTree"));
    }

    [Fact]
    public void SuccessBoardOpensAfterTheVictoryClipGrantsSavesAndReturnsToTheMenu()
    {
        ToBattle();
        Learn();
        int gold = PlayerDataManager.GetInstance().GoldMoney, diamonds = PlayerDataManager.GetInstance().Diamonds;
        KillAll();
        // The board starts inactive, so it is reached through its active parent, because
        // GameObject.Find skips inactive objects.
        GameObject board = GameObject.Find("resultSucess").transform.Find("resultSucessImage").gameObject;
        Assert.Equal((int)GameDefine.RoleActionType.E_Vectory, Police.GetInteger("State"));
        Assert.False(board.activeSelf);
        // The board opens only after the victory clip has played.
        EngineLoop.RunSeconds(2.5f);
        Assert.True(board.activeSelf);
        // Its exit waits for the rewards to be counted.
        Assert.True(Program.Tap("exitButtonFirst"));
        // The first exit tap falls during the count, so the scene stays; a second tap below
        // leaves.
        EngineLoop.RunSeconds(5);
        Assert.Equal("PlayScene_1", EngineLoop.CurrentScene);
        Assert.True(PlayerDataManager.GetInstance().GoldMoney > gold);
        Assert.True(PlayerDataManager.GetInstance().Diamonds > diamonds);
        // The part the third enemy dropped (level 1's, items.csv), in the bag.
        Assert.True(ItemManager.instance.getItemNumById(3001) > 0);
        // The rewards are written to PlayerPrefs as well as held in memory.
        Assert.Equal((int)PlayerDataManager.GetInstance().GoldMoney, PlayerPrefs.GetInt("PlayerInfo_m_GoldMoney"));
        Assert.Equal((int)PlayerDataManager.GetInstance().Diamonds, PlayerPrefs.GetInt("PlayerInfo_m_Diamonds"));
        // Level 1 is saved as passed (2) and level 2 as opened (1).
        Assert.Equal(2, (int)SaveManager.Instance.loadLevelStatusForLevel(1));
        Assert.Equal(1, (int)SaveManager.Instance.loadLevelStatusForLevel(2));

        Assert.True(Program.Tap("exitButtonFirst"));
        EngineLoop.RunFrames(60);
        Assert.Equal("MenuScene", EngineLoop.CurrentScene);
    }

    // The success board's next level shows that level's board (its name, its energy), whose start begins it as the retry does.
    [Fact]
    public void SuccessBoardsNextLevelShowsTheNextLevelsBoardWhoseStartBeginsIt()
    {
        ToBattle();
        Learn();
        KillAll();
        // Long enough for the victory clip, the board and the reward count to finish.
        EngineLoop.RunSeconds(7.5f);
        Assert.True(Program.Tap("nextLevel"));
        EngineLoop.RunFrames(30);
        Assert.Equal(level.Instance().getById("2", "name"), Text("nextLevelBoard/Image/info_text"));
        // The next level's start costs 5 energy, and the start below takes exactly that.
        Assert.Equal("-5", Text("nextLevelBoard/unlockInfo/battleStart/Energy/Text"));
        int energy = EnergyMgr.Instance.getCurrentEnergy();
        Assert.True(Program.Tap("nextLevelBoard/unlockInfo/battleStart"));
        EngineLoop.RunFrames(120);
        Assert.Equal("PlayScene_2", EngineLoop.CurrentScene);
        Assert.Equal(energy - 5, EnergyMgr.Instance.getCurrentEnergy());
    }

    [Fact]
    public void ALevelUpPastLevelThreeOpensItsBoardWhoseCloseStartsTheGuidesLastStep()
    {
        // A player past the first eight levels, at the guide's last step, 10 experience short of level 4.
        TestSupport.Play(() =>
        {
            SaveManager.Instance.loadGuide(1);
            SaveManager.Instance.saveGuide(1, GlobalData.ENTERENCE_GUIDE_END);
            for (int i = 1; i <= 8; i++) SaveManager.Instance.saveLevelStatus(i, 2);
            PlayerDataManager.GetInstance().AddExp(590);
        }, "EnterGame", "SceneButton", "level_1", "battleStart", "itemBattleButton");
        EngineLoop.RunFrames(120);
        KillAll();
        // Time for the victory clip, the reward count and the level-up board to open.
        EngineLoop.RunSeconds(10);
        Assert.Equal(4, (int)PlayerDataManager.GetInstance().P_playerData.m_level);
        // The guide stays off while the level-up board is open; closing the board starts its step.
        Assert.False(GuideManager.Instance().isGuide());
        Assert.True(Program.Tap("lvUp/closeButton"));
        Assert.True(GuideManager.Instance().isGuide());
        Assert.Equal(GlobalData.ENTERENCE_GUIDE_END, GuideManager.Instance().GetCurrentID());
    }

    [Fact]
    public void TheEndlessBattleGoesOnPastItsThirdWaveUntilThePlayerFallsThenItsBoard()
    {
        TestSupport.Play(null, "EnterGame", "InfiniteButton", "firstBattleButton");
        // Each wave's enemies shot down: the waves go on past endless_level's last (the third).
        for (int i = 0; i < 100 && GlobalData.InfiniteLevelCount < 4; i++)
        {
            foreach (EnemyModel e in Object.FindObjectsOfType<EnemyModel>().Where(e => e.Loaded && e.Enemy_CurrentHp > 0)) Shot(e);
            EngineLoop.RunSeconds(1);
        }
        // The fourth wave's enemies get time to load before they are checked.
        EngineLoop.RunSeconds(5);
        Assert.Equal(4, GlobalData.InfiniteLevelCount);
        Assert.Contains(Object.FindObjectsOfType<EnemyModel>(), e => e.Loaded && e.Enemy_CurrentHp > 0);
        Die();
        // Giving up the revive leads to the endless battle's own board.
        Assert.True(Program.Tap("ButtonClose"));
        EngineLoop.RunSeconds(5);
        Assert.True(Program.Find("resultSucessImage2").activeSelf);
        // The furthest wave reached is saved as the endless record.
        Assert.Equal(4, SaveManager.Instance.GetMaxInfinite());
    }

    [Fact]
    public void DeathOffersReviveThenTheFailBoardWhoseRetryAndExitWork()
    {
        ToBattle();
        Die();
        Assert.NotNull(Object.FindObjectOfType<ReBornManager>());
        // The game is paused while the revive board is open and runs again once it closes.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Program.Tap("ButtonFirstReborn"));
        EngineLoop.RunFrames(30);
        Assert.Null(Object.FindObjectOfType<ReBornManager>());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("1500/1500", Text("hpProgress/hpProgressText"));

        EngineLoop.RunSeconds(4);
        Die();
        Assert.True(Program.Tap("ButtonClose"));
        EngineLoop.RunFrames(30);
        Assert.NotNull(Object.FindObjectOfType<FailBoardManager>());
        int energy = EnergyMgr.Instance.getCurrentEnergy();
        Assert.True(Program.Tap("retry"));
        // The retry reloads the level's scene, which takes longer than a board change.
        EngineLoop.RunFrames(200);
        Assert.Equal("PlayScene_1", EngineLoop.CurrentScene);
        Assert.Null(Object.FindObjectOfType<FailBoardManager>());
        // A retry costs 5 energy, as a start from the map does.
        Assert.Equal(energy - 5, EnergyMgr.Instance.getCurrentEnergy());
        Assert.True(Enemy("1").Loaded);

        Die();
        // No close is tapped this time; within 10 seconds the fail board opens anyway.
        EngineLoop.RunSeconds(10);
        Assert.NotNull(Object.FindObjectOfType<FailBoardManager>());
        Assert.True(Program.Tap("exit"));
        EngineLoop.RunFrames(60);
        Assert.Equal("MenuScene", EngineLoop.CurrentScene);
    }

    // The endless battle: fallen and the revive given up, its board's ok returns to the menu (the rank screen, with its
    // start); in the next, the pause panel's return does.
    [Fact]
    public void EndlessBoardAndPausePanelReturnToTheMenu()
    {
        TestSupport.Play(null, "EnterGame", "InfiniteButton", "firstBattleButton");
        EngineLoop.RunFrames(120);
        Die();
        TestSupport.Tap("ButtonClose");
        EngineLoop.RunSeconds(1);
        TestSupport.Tap("resultSucessImage2/ok");
        EngineLoop.RunFrames(30);
        Assert.Equal("MenuScene", EngineLoop.CurrentScene);
        TestSupport.Tap("firstBattleButton");
        EngineLoop.RunFrames(120);
        // The endless battle runs in its own scene, not a numbered level's.
        Assert.Equal("PlayScene_Base", EngineLoop.CurrentScene);
        TestSupport.Tap("pauseButton", "returnButton");
        EngineLoop.RunFrames(60);
        Assert.Equal("MenuScene", EngineLoop.CurrentScene);
    }

    [Fact]
    public void CoverBricksBreakFromTheOtherSidesBulletsAndTheOilDrumBursts()
    {
        ToBattle();
        BlindageDamage mine = Program.Find("barrier/barrier_shiTou/break_1").GetComponent<BlindageDamage>();
        BlindageDamage theirs = Program.Find("blindage/wall_1/break_1").GetComponent<BlindageDamage>();
        Assert.Equal(500f, mine.MaxHp);
        Assert.Equal(300f, theirs.MaxHp);
        EnemyModel enemy = Enemy("1");
        PlayerData player = Police.GetComponent<PlayerData>();
        // A player's own bullet leaves the player's cover whole; only the other side's bullets
        // break it.
        Shot(mine.gameObject, player, DamageInfo.DamageType.PlayerBullet);
        Assert.Equal(500f, mine.CurrentHp);
        for (int i = 0; i < 1000 && mine.gameObject.activeSelf; i++) Shot(mine.gameObject, enemy, DamageInfo.DamageType.EnemyBullet);
        Assert.False(mine.gameObject.activeSelf);
        // The cover's second break stage is not active once its first is broken.
        Assert.False(mine.transform.parent.Find("break_2").gameObject.activeSelf);
        for (int i = 0; i < 1000 && theirs.gameObject.activeSelf; i++) Shot(theirs.gameObject, player, DamageInfo.DamageType.PlayerBullet);
        Assert.False(theirs.gameObject.activeSelf);

        GameObject drum = GameObject.Find("oilDrum");
        // The drum's collider switches off when it bursts, which ends the loop; its burst counts
        // as one crate.
        for (int i = 0; i < 1000 && drum.GetComponent<Collider>().enabled; i++) Shot(drum, player, DamageInfo.DamageType.PlayerBullet);
        Assert.Equal(1, GameStatistics.GetCrateCount());
        Assert.False(drum.GetComponent<Collider>().enabled);
    }
}
