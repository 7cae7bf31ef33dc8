using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests
{
    // A new player's data, as TitleMain.initGameData makes it, and the saved level progress.
    static void Boot()
    {
        TestSupport.NewGame();
        WeaponDataManager.instance.weaponDataInitLocal();
        PlayerDataManager.GetInstance().initDefaultData();
        PlayerDataManager.GetInstance().Init();
        SaveManager.Instance.LoadModeData();
        RankManager.Instance.Init();
        SaveManager.Instance.LoadOnlineData();
        EnergyMgr.Instance.Init();
    }

    static int Gold => PlayerDataManager.GetInstance().GoldMoney;
    static int Diamonds => PlayerDataManager.GetInstance().Diamonds;

    // A scene object under an inactive root: its scripts wake when the root is activated.
    static GameObject Root(string name) { var g = new GameObject(name); g.SetActive(false); return g; }
    static T Add<T>(GameObject root, string path) where T : Component => root.transform.Find(path).gameObject.AddComponent<T>();
    // A prefab the scene's script holds in a field: kept out of the running scene.
    static GameObject Prefab<T>() where T : Component { var g = Root("prefabs").transform.Find(typeof(T).Name).gameObject; g.AddComponent<T>(); return g; }
    static void Tap(GameObject root, string path) => root.transform.Find(path).GetComponent<Button>().onClick.Invoke();
    static void Until(Func<bool> done) { for (int i = 0; i < 500 && !done(); i++) { EngineLoop.Frame(); Thread.Sleep(10); } Assert.True(done()); }

    [Fact]
    public void Missions_ListsProgressClaimAndDailyReset()
    {
        Boot();
        GameStatistics.addHitHeadCount(10, 1);
        var ui = Root("MissionUI");
        ui.AddComponent<MissionUIManager>().m_missionPrefab = Prefab<MissionModel>();
        ui.SetActive(true);

        var daily = MissionManager.Instance.m_dailyMissionList;
        Assert.Equal(new[] { 1, 2 }, daily.Select(m => m.id));
        Assert.Equal(MissionDataManager.EN_missionState.e_completeUnGet, daily[1].state);
        var main = ui.transform.Find("MissionScoll/Scoll2/Content").GetChild(0);
        Assert.Equal("x500", main.Find("AwardPanel/Award1/Num").GetComponent<Text>().text);

        int gold = Gold;
        main.GetComponent<MissionModel>().ClickGetAward();
        Assert.Equal(gold + 500, Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("missionIsGet3"));
        Assert.Equal(4, MissionManager.Instance.m_mainMissionList[0].id);

        ui.transform.Find("MissionScoll/Scoll1/Content").GetChild(1).GetComponent<MissionModel>().ClickGetAward();
        Assert.Equal(1, PlayerPrefs.GetInt("missionIsGet2"));
        PlayerPrefs.SetInt("FPSnowdayOfYear", 0);
        SaveManager.Instance.checkTodayDayOfYear();
        Assert.Equal(0, PlayerPrefs.GetInt("missionIsGet2"));
        Assert.False(MissionManager.Instance.IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType.e_daily));
    }

    [Fact]
    public void SignIn_CalendarOncePerDayAndCumulativeClaim()
    {
        Boot();
        EngineLoop.Assets["items/attendace/add_item"] = g => g.transform.Find("item");
        var sys = Root("attendanceSystem");
        var add = Add<AttendanceAdd>(sys, "board/rightBoard/scollAdd/allAddAward");
        add.m_awardPrefab = Prefab<AttendanceAddAward>();
        sys.transform.Find("board/leftBoard/month/scroll");
        Add<AttendanceMonth>(sys, "board/leftBoard/month").m_itemPrefab = Prefab<AttendanceItem>();
        sys.SetActive(true);
        EngineLoop.Frame();
        Assert.Equal(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month), sys.transform.Find("board/leftBoard/month/scroll").childCount);

        int gold = Gold;
        Tap(sys, "board/leftBoard/monthBtm/Button");
        Tap(sys, "board/leftBoard/monthBtm/Button");
        Assert.Equal(gold + 500, Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("attendanceMonthDays"));
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("lastDay"));
        Assert.False(sys.transform.Find("board/leftBoard/monthBtm/Button").GetComponent<Button>().interactable);

        Assert.True(sys.transform.Find("board/rightBoard/addGetAward/addGetAwardButton").gameObject.activeSelf);
        add.GetAward();
        Assert.Equal(gold + 1500, Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("awardStatus_1"));
        Assert.True(sys.transform.Find("board/rightBoard/addGetAward/addGetAwardFinish").gameObject.activeSelf);
    }

    [Fact]
    public void Activities_FetchedOpenedCountedClaimedAndReadBack()
    {
        Boot();
        var menu = Root("ActivityMenu");
        var center = menu.transform.Find("Root/ActCenter").gameObject;
        center.SetActive(false);
        Type[] modes = { typeof(ActModeOne), typeof(ActModeTwo), typeof(ActModeThree), typeof(ActModeFour), typeof(ActModeFive), typeof(ActModeSix), typeof(ActModeSeven) };
        for (int i = 0; i < modes.Length; i++)
        {
            var mode = center.transform.Find("Mode" + (i + 1)).gameObject;
            mode.SetActive(false);
            mode.AddComponent(modes[i]);
        }
        Add<UITaskItem>(center, "Mode4/ScrollRect/Grid/TaskItem");
        Add<UIActItem>(center, "ScrollRect/Grid/ActItem").gameObject.SetActive(false);
        center.AddComponent<UIActView>();
        menu.AddComponent<UIActivity>();
        menu.SetActive(true);

        menu.transform.Find("Root/Group/ActToggle").GetComponent<Toggle>().isOn = true;
        Until(() => center.activeSelf);
        var mgr = UDActMgr.Instance;
        Assert.Equal(new[] { 101, 102 }, mgr.m_openActList.Select(a => a.m_id));
        Assert.Equal(3, mgr.m_waitActList.Count);
        Assert.Single(mgr.m_openNoticeList);
        Assert.Equal(2f, (float)GlobalData.m_dropRatio);
        Assert.True(center.GetComponentsInChildren<UIActItem>()[2].transform.Find("Past").gameObject.activeSelf);

        EnergyMgr.Instance.UseEnergy(10);
        var act = mgr.m_openActList[0];
        Assert.Equal(2, (int)act.m_mission.m_tasksStates[0]);
        Assert.Equal(1, (int)act.m_mission.m_tasksStates[1]);

        var task = center.transform.Find("Mode4").GetComponentsInChildren<UITaskItem>()[0];
        task.transform.Find("GetButton").GetComponent<Button>().onClick.Invoke();
        Until(() => act.m_mission.m_tasksStates[0] == 3);
        Assert.Equal(3, PlayerPrefs.GetInt("101taskStates0"));

        mgr.ReadLocal();
        Assert.Equal(new[] { 101, 102 }, mgr.m_openActList.Select(a => a.m_id));
        Assert.Equal(3, (int)mgr.m_openActList[0].m_mission.m_tasksStates[0]);
        Assert.Equal(10, (int)mgr.m_openActList[0].m_mission.m_taskCount[0]);
    }

    [Fact]
    public void Activities_LoadedAtFirstLoginOfTheDay()
    {
        Boot();
        GlobalData.m_isAttenderShow = false;
        UDActMgr.Instance.m_openActList.Clear();
        new GameObject("MainUI").AddComponent<AttendanceManager>();
        Until(() => UDActMgr.Instance.m_openActList.Count == 2);
    }

    [Fact]
    public void OnlineRewards_ClockStatesAndClaim()
    {
        Boot();
        EngineLoop.RunSeconds(61);
        Assert.Equal((int)EN_ACTIVITYSTATE.CanGet, (int)SaveManager.Instance.OnlineStates[0]);
        Assert.Equal((int)EN_ACTIVITYSTATE.Begin, (int)SaveManager.Instance.OnlineStates[1]);

        var ui = Root("OnlineUI");
        Add<ActivityItem>(ui, "ActivityItem");
        Add<AwardItem>(ui, "ActivityItem/awardItem");
        ui.AddComponent<OnlineUI>();
        ui.SetActive(true);
        int gold = Gold;
        Tap(ui.transform.Find("scrollrect/grid").GetChild(0).gameObject, "UnGetButton");
        Assert.Equal(gold + 500, Gold);
        Assert.Equal((int)EN_ACTIVITYSTATE.GetOver, (int)SaveManager.Instance.OnlineStates[0]);
    }

    [Fact]
    public void Energy_RegenerationSpendingBuyingAndTimedWindows()
    {
        Boot();
        var energy = EnergyMgr.Instance;
        Assert.True(energy.UseEnergy(energy.getCurrentEnergy() - 1));
        Assert.False(energy.UseEnergy(2));
        EngineLoop.RunSeconds(301);
        Assert.Equal(2, energy.getCurrentEnergy());

        PlayerDataManager.GetInstance().DiamondsChange(100);
        int diamonds = Diamonds;
        EngineLoop.Assets["common/BuyEnergyBoard"] = g => g.transform.Find("board").gameObject.AddComponent<UIBuyEnergy>();
        energy.ShowBuyBoard("体 力 不 足");
        var board = UnityEngine.Object.FindObjectsOfType<UIBuyEnergy>()[0];
        Tap(board.gameObject, "BuyButton");
        Assert.Equal(diamonds - 20, Diamonds);
        Assert.Equal(32, energy.getCurrentEnergy());

        int h = DateTime.Now.Hour;
        int window = h >= 12 && h < 14 ? 0 : h >= 18 && h < 20 ? 1 : h >= 21 && h < 23 ? 2 : -1;
        for (int i = 0; i < 3; i++) Assert.Equal(i == window ? 1 : 0, energy.GetTimeOver((EN_TASKENERGY)i));
    }

    [Fact]
    public void Rank_ScoreRankRewardsNameAndWeeklyReset()
    {
        Boot();
        var rank = RankManager.Instance;
        Assert.Equal(100, rank.GetRank(0));
        Assert.Equal(1, rank.GetRank(9000));
        rank.SetPlayerScore(9000);
        Assert.Equal(9000, (int)rank.PlayerRankData.m_recodeScore);
        Assert.Equal(PowerStageState.EN_NoReceive, rank.PowerStages[1].m_state);

        var ui = Root("RankUI");
        Add<RankItem>(ui, "root/notice/grid/rankItem").m_rankIcons = new Sprite[3];
        Add<AwardItem>(ui, "root/popAward/awardItem");
        Add<AwardItem>(ui, "root/getPowerAward/awardItem");
        Add<PowerStageItem>(ui, "root/powerStage/scrollrect/grid/powerStageItem");
        Add<AwardItem>(ui, "root/powerStage/scrollrect/grid/powerStageItem/grid/awardItem");
        ui.AddComponent<RankUI>();
        ui.SetActive(true);
        Assert.Equal("9000", ui.transform.Find("root/highestScore/scoreText").GetComponent<Text>().text);

        var first = ui.transform.Find("root/notice/grid").GetChild(1);
        Tap(first.gameObject, "completeButton");
        Tap(ui, "root/popAward/getButton");
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1306));
        Assert.Equal(RankAwardState.EN_Reward, rank.RankAwards[0].m_state);

        int gold = Gold, diamonds = Diamonds;
        Tap(ui, "root/powerStageButton");
        Tap(ui.transform.Find("root/powerStage/scrollrect/grid").GetChild(1).gameObject, "getAwardButton");
        Tap(ui, "root/getPowerAward/closeButton");
        Assert.True(Gold == gold + 1000 || Diamonds == diamonds + 20);
        Assert.Equal(PowerStageState.EN_Reward, rank.PowerStages[0].m_state);

        Tap(ui, "root/name/randomButton");
        Assert.Contains("·", ui.transform.Find("root/name/nameText").GetComponent<Text>().text);
        Assert.Equal(rank.PlayerRankData.m_nikeName, WWW.UnEscapeURL(PlayerPrefs.GetString("RankData_m_nikeName")));

        rank.Reset();
        Assert.Equal(0, (int)rank.PlayerRankData.m_weekScore);
        Assert.Equal(9000, (int)rank.PlayerRankData.m_recodeScore);
        Assert.Equal(PowerStageState.EN_Nonactivated, rank.PowerStages[0].m_state);
        rank.SetPlayerScore(100);
        Assert.Equal(90, (int)rank.PlayerRankData.m_rank);
    }

    [Fact]
    public void EndlessScore_KillsHeadshotsComboSubmittedToRank()
    {
        Boot();
        var calc = new GameObject("EnemyBornManager").AddComponent<EndlessCalculation>();
        var enemy = new GameObject("enemy").AddComponent<EnemyModel>();
        enemy.enemy_ID = "1002";
        vp_GlobalEvent<EnemyModel, int, int>.Send(EventName.ENEMYDEAD_SHOW2, enemy, 1, 2);
        vp_GlobalEvent<EnemyModel, int, int>.Send(EventName.ENEMYDEAD_SHOW2, enemy, 0, 0);
        Assert.Equal(90f, (float)calc.TotalScore);
        Assert.Equal(1, (int)calc.HeadCount);
        Assert.Equal(2, (int)calc.ComboMax);
        UnityEngine.Object.Destroy(calc.gameObject);
        EngineLoop.Frame();
        Assert.Equal(90, (int)RankManager.Instance.PlayerRankData.m_weekScore);
    }

    [Fact]
    public void ModeSelect_EndlessLockedUntilLevelTen()
    {
        Boot();
        var ui = Root("SelectMode");
        ui.AddComponent<SelectModeUI>();
        ui.SetActive(true);
        var mask = ui.transform.Find("Mode/InfiniteButton/mask").gameObject;
        Assert.True(mask.activeSelf);
        Tap(ui, "Mode/SceneButton");
        Assert.Equal(EN_MODETYPE.E_Adventure, GlobalData.CurModeType);

        ui.SetActive(false);
        for (int i = 0; i < 9; i++) SaveManager.Instance.ModeGroup[0].LevelStates[i] = 2;
        SaveManager.Instance.ModeGroup[0].LevelStates[9] = 1;
        ui.SetActive(true);
        Assert.False(mask.activeSelf);
    }
}
