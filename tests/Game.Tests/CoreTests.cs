/*
 * Checks the game's startup, saves, gold, diamonds, experience, weapons, equipment, guide, mode
 * endings and online rewards without playing a battle. Most tests call TestSupport.NewGame, then
 * Boot, then call managers and singletons directly. Boot adds a TitleMain to a new object and runs
 * two frames, after which the player data is loaded. Some tests build small scenes by hand from
 * inactive objects, added components and private fields set by reflection. This way a component
 * starts only once its references are in place. Results are read from the managers, from
 * PlayerPrefs keys and from UI text.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests
{
    static PlayerDataManager Pdm => PlayerDataManager.GetInstance();

    // The title scene's root script starts the game once per process (TitleMain.m_isInit).
    static GameObject Boot()
    {
        // The flag is set before each boot, because the comment above ties the once-per-process
        // start to it. Two frames then let TitleMain's startup run.
        TitleMain.m_isInit = true;
        var title = new GameObject("Title");
        title.AddComponent<TitleMain>();
        EngineLoop.RunFrames(2);
        return title;
    }

    /// <summary>
    /// The object is created inactive, so components added to it do not start until
    /// SetActive(true). EquipmentUpgradeByGoldAndByDiamonds relies on this to set fields first.
    /// </summary>
    static GameObject NewInactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A bare object with a ParticleSystem, given to EquipManager as its effect fields.
    /// </summary>
    static GameObject Effect()
    {
        var go = new GameObject("effect");
        go.AddComponent<ParticleSystem>();
        return go;
    }

    /// <summary>
    /// Sets a public or non-public instance field by name. GetField returns null for an unknown
    /// name, so a misspelt name throws at SetValue.
    /// </summary>
    static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);

    [Fact]
    public void TitleBootSetsUpNewPlayerThenLoadsSavedOne()
    {
        TestSupport.NewGame();
        var title = Boot();
        Assert.Equal(1, PlayerPrefs.GetInt("Firstgame"));
        Assert.True(GlobalData.m_isNewPlayer);
        Assert.Equal(5000, (int)Pdm.GoldMoney);
        Assert.Equal(1101001, (int)Pdm.P_weaponData[0].m_weaponID);
        Assert.Equal("AK47", Pdm.m_weaponData[0].wpn_name);
        Assert.Equal(1500, Pdm.m_playerData.hero_total_HP);
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1101));
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1201));
        Assert.Equal(3, SaveManager.Instance.OnlineStates.Length);
        Assert.Equal(6, RankManager.Instance.RankAwards.Length);
        Assert.NotNull(EnergyMgr.Instance.m_myData);
        Assert.Equal("1.0.0", title.transform.Find("TitleCanvas/MainPanel/versionsText").GetComponent<Text>().text);

        // The second boot, after the first title object is destroyed, loads the existing player:
        // it is no longer new and keeps the 7 gold added here, giving 5007.
        Pdm.MoneyChange(7);
        UnityEngine.Object.Destroy(title);
        Boot();
        Assert.False(GlobalData.m_isNewPlayer);
        Assert.Equal(5007, (int)Pdm.GoldMoney);
    }

    [Fact]
    public void SaveManagerKeepsLevelsPlayerItemsWeaponsAndResetsDaily()
    {
        TestSupport.NewGame();
        Boot();
        var sm = SaveManager.Instance;
        // Level 1 gets status 2, level 2 status 1, and level 1 gets 3 stars. The asserts read
        // these after ModeGroup is cleared and items and weapons are re-initialised.
        sm.saveLevelStatus(1, 2);
        sm.saveLevelStatus(2, 1);
        sm.saveLevelStar(1, 3);
        ItemManager.instance.AddItem(3001, 2);
        WeaponDataManager.instance.weaponUnLock(1301);
        sm.ModeGroup = null;
        ItemManager.instance.initItems();
        WeaponDataManager.instance.weaponDataInitLocal();
        Assert.Equal(2, (int)sm.loadLevelStatusForLevel(1));
        Assert.Equal(2, sm.getGeneralMaxLevel());
        Assert.Equal(3, sm.GetAllStarCount());
        Assert.Equal(2, ItemManager.instance.getItemNumById(3001));
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1301));
        // Unlocking 1301 puts 1301001 in weapon slot 2.
        Assert.Equal(1301001, (int)sm.LoadWeapondata()[2].m_weaponID);
        Assert.Equal(5000, (int)sm.LoadPlayerInfo().m_GoldMoney);

        // The stored day-of-year is set to 1 before the first check, and that check clears the
        // daily fight count of 3. The second check runs on the same day and keeps the 1 added
        // after it.
        PlayerPrefs.SetInt("FPSnowdayOfYear", 1);
        sm.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 3);
        sm.checkTodayDayOfYear();
        Assert.Equal(0, sm.loadDailyDataByType(GameDefine.DailyDataType.e_fightLevel));
        sm.addDailyDataByType(GameDefine.DailyDataType.e_fightLevel, 1);
        sm.checkTodayDayOfYear();
        Assert.Equal(1, sm.loadDailyDataByType(GameDefine.DailyDataType.e_fightLevel));
    }

    [Fact]
    public void GoldDiamondsAndExperience()
    {
        TestSupport.NewGame();
        Boot();
        // Gold starts at 5000. Adding 100 succeeds and subtracting 6000 is refused, leaving 5100.
        // Adding 99999999 returns false but still caps gold at 9999999.
        Assert.True(Pdm.MoneyChange(100));
        Assert.False(Pdm.MoneyChange(-6000));
        Assert.Equal(5100, (int)Pdm.GoldMoney);
        Assert.False(Pdm.MoneyChange(99999999));
        Assert.Equal(9999999, (int)Pdm.GoldMoney);
        // Diamonds start at 100 here: -101 is refused and -40 leaves 60 in PlayerPrefs.
        Assert.False(Pdm.DiamondsChange(-101));
        Assert.True(Pdm.DiamondsChange(-40));
        Assert.Equal(60, PlayerPrefs.GetInt("PlayerInfo_m_Diamonds"));

        // 150 exp takes level 1 to 2 with 50 left over, so that step costs 100, and total HP rises
        // by 100 to 1600.
        Assert.True(Pdm.AddExp(150));
        Assert.Equal(2, (int)Pdm.P_playerData.m_level);
        Assert.Equal(50, (int)Pdm.P_playerData.m_curExp);
        Assert.Equal(1600, Pdm.m_playerData.hero_total_HP);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerData_m_level"));
    }

    [Fact]
    public void WeaponsBrowseUnlockStatsAndPartUpgrade()
    {
        TestSupport.NewGame();
        Boot();
        var wdm = WeaponDataManager.instance;
        // Type index 1 shows weapon 1201 first, which cannot be equipped until unlocked. Unlocking
        // makes it the second weapon, with wpn_type 2.
        wdm.weponChangeType(1);
        Assert.Equal(1201, wdm.m_curUiWeapon.m_id);
        Assert.False(wdm.weponEquip());
        wdm.weaponUnLock(1201);
        Assert.Equal(1201001, Pdm.GetSecondWeaponIDs());
        Assert.Equal(2, (int)Pdm.m_weaponData[1].wpn_type);

        var gun = new HeroWeaponData();
        gun.LoadDataById("1101001");
        Assert.Equal(44f, (float)gun.Weapon_fire_power);   // 30 + 7 parts x 2
        Assert.Equal(32f, (float)gun.Weapon_magazine_size);

        wdm.weponChangeType(0);
        // One 3001 item and 100 gold pay for upgrading part 1, saved under key 110110 as 1101102.
        // The next part level then shows 0.8 success and asks for 2 items.
        ItemManager.instance.AddItem(3001, 1);
        wdm.ChosePartByWeapon(1);
        Assert.True(wdm.WeaponPartUpgrade(1));
        Assert.Equal(4900, (int)Pdm.GoldMoney);
        Assert.Equal(0, ItemManager.instance.getItemNumById(3001));
        Assert.Equal(1101102, PlayerPrefs.GetInt("110110"));
        wdm.ChosePartByWeapon(1);
        Assert.Equal(0.8f, wdm.m_curPartData.m_success);
        Assert.Equal(2, (int)wdm.m_curPartData.m_reqestCount);
    }

    [Fact]
    public void EquipmentUpgradeByGoldAndByDiamonds()
    {
        TestSupport.NewGame();
        Boot();
        // The menu is built inactive, and its private effect fields and five empty sprites are set
        // before it is activated.
        var screen = NewInactive("equipMenu");
        screen.AddComponent<AudioSource>();
        var mater = new GameObject("materItem");
        mater.transform.SetParent(screen.transform.Find("equipBg/grid"));
        mater.AddComponent<Button>();
        mater.AddComponent<EquipMaterItem>();
        var equip = screen.AddComponent<EquipManager>();
        SetField(equip, "m_effect", Effect());
        SetField(equip, "m_effectSmall", Effect());
        SetField(equip, "m_sprite", new Sprite[5]);
        screen.SetActive(true);
        EngineLoop.RunFrames(1);

        // The gold upgrade costs 500, moves equip slot 0 to 20102 and total HP to 1550. The
        // diamond upgrade then leaves 60 diamonds, moves it to 20103 and counts two upgrades.
        screen.transform.Find("equipBg/buttonGrid/upgradeButton").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(4500, (int)Pdm.GoldMoney);
        Assert.Equal(20102, PlayerPrefs.GetInt("PlayerData_m_equipID0"));
        Assert.Equal(1550, Pdm.m_playerData.hero_total_HP);

        screen.transform.Find("equipBg/buttonGrid/diamondUpgrade").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(60, (int)Pdm.Diamonds);
        Assert.Equal(20103, PlayerPrefs.GetInt("PlayerData_m_equipID0"));
        Assert.Equal(2, SaveManager.Instance.loadEquipUpNum());
    }

    [Fact]
    public void GuideStepStartsAndFinishesByEventsAndSetsLocks()
    {
        TestSupport.NewGame();
        Boot();
        // Registers a builder for the guideSystem asset, which yields a guideSystem object with a
        // GuideEffectManager under a guideCanvas. The entry is removed at the end so later tests
        // do not see it.
        EngineLoop.Assets["items/guideSystem"] = go =>
        {
            var step = new GameObject("guideSystem");
            step.transform.SetParent(new GameObject("guideCanvas").transform);
            step.transform.parent.SetParent(go.transform);
            step.AddComponent<GuideEffectManager>();
        };
        var gm = GuideManager.Instance();
        // With the guide at its entry end and not running, interface 7 is unlocked.
        gm.SetCurrentID(GlobalData.ENTERENCE_GUIDE_END);
        GuideManager.is_guideing = false;
        Assert.False(LevelLockManager.Instance().GetInterfaceIsLock(7));

        // GUIDE_START for step 53 starts the guide and shows its board. A click after 0.6 s ends
        // it, adds 10 diamonds and saves step 43.
        vp_GlobalEvent<int>.Send("GUIDE_START", 53);
        Assert.True(gm.isGuide());
        var shown = UnityEngine.Object.FindObjectOfType<GuideEffectManager>();
        Assert.Equal("恭喜你完成了新手训练", shown.transform.Find("guideTips/systemBoard/boardText").GetComponent<Text>().text);
        EngineLoop.RunSeconds(0.6f);
        shown.OnPointerClick(null);
        Assert.False(gm.isGuide());
        Assert.Equal(110, (int)Pdm.Diamonds);
        Assert.Equal(43, gm.GetCurrentID());
        Assert.Equal(43, SaveManager.Instance.loadGuide(1));

        // Back at step 14, interface 7 is locked while LeftButton stays open. The step is reset
        // afterwards.
        gm.SetCurrentID(14);
        Assert.True(LevelLockManager.Instance().GetInterfaceIsLock(7));
        Assert.False(LevelLockManager.Instance().GetInterfaceIsLock((int)LevelLockEnum.LeftButton));
        gm.SetCurrentID(GlobalData.ENTERENCE_GUIDE_END);
        EngineLoop.Assets.Remove("items/guideSystem");
    }

    // A stage's end by mode: GameModeManager takes the mode from the level table when the battle starts.
    [Fact]
    public void BattleEndsByModeOnSuccessAndFailureEvents()
    {
        TestSupport.NewGame();
        Boot();
        // GameModeManager reads the mode when the battle starts, so adventure mode and level 2 are
        // set first. One frame runs after the battle objects are added.
        SaveManager.Instance.loadLevelStatus();    // the level map has read the levels
        GlobalData.SetModeType(EN_MODETYPE.E_Adventure);
        GlobalData.levelNum = 2;
        new GameObject("BattleUI").AddComponent<BattleUIManager>();
        new GameObject("ResoucesLoading").AddComponent<ResoucesLoading>();
        new GameObject("EnemyBornManager").AddComponent<EnemyBornManager>();
        EngineLoop.RunFrames(1);
        Assert.Equal((int)GameModeManager.E_MODE.SAVE_PEOPLE, GameModeManager.GameMode);

        // The win callback is unregistered right after the send, so it cannot fire during later
        // tests.
        bool won = false;
        vp_GlobalCallback onWin = () => won = true;
        vp_GlobalEvent.Register(EventName.GAMESUCESS, onWin);
        vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, null);
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, onWin);
        Assert.True(won);
        Assert.True(GameStatistics.GetKillAllEnemy());

        // The failure ends the game, sets the time scale to 0, and counts one fail and one fought
        // level. ResumeGame is called at the end to undo the pause.
        vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, null);
        Assert.True(Pdm.m_IsGameOver);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, (int)SaveManager.loadFailNum());
        Assert.Equal(1, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_fightLevel));
        PauseGameManager.Instance().ResumeGame();
    }

    [Fact]
    public void OnlineRewardsOpenOneAfterAnother()
    {
        TestSupport.NewGame();
        var sm = SaveManager.Instance;
        // There is no Boot here. After loading, only the first reward has state 1. At 61 s online
        // the first becomes 2 and the second 1, and state 2 is saved as OnlineStates_0.
        sm.LoadOnlineData();
        sm.CheckState();
        Assert.Equal(new[] { 1, 0, 0 }, Array.ConvertAll(sm.OnlineStates, v => (int)v));
        sm.OnlineTime = 61;
        sm.CheckState();
        Assert.Equal(new[] { 2, 1, 0 }, Array.ConvertAll(sm.OnlineStates, v => (int)v));
        Assert.Equal(2, PlayerPrefs.GetInt("OnlineStates_0"));
    }

    [Fact]
    public void ExperienceStopsAtTheTopLevel()
    {
        TestSupport.NewGame();
        Boot();
        // 100000 exp stops at level 40 with 4000 exp. After that, both negative and positive
        // amounts return false.
        Assert.True(Pdm.AddExp(100000));
        Assert.Equal(40, (int)Pdm.P_playerData.m_level);
        Assert.Equal(4000, (int)Pdm.P_playerData.m_curExp);
        Assert.False(Pdm.AddExp(-5));
        Assert.False(Pdm.AddExp(50));
    }
}
