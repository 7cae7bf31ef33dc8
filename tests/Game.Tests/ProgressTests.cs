/*
 * Drives the game through its own startup and UI taps to check progression: missions, daily
 * sign-in, activities, online rewards, energy, the level display and the rank screen. Each fact
 * begins with TestSupport.NewGame, then Start or Restart runs the title scene and taps its way to
 * the menu. Restart keeps PlayerPrefs, so a fact can check what a relaunch still sees. Until polls
 * frames for results that arrive later, and Gold, Diamonds and Energy read the live singletons.
 * Facts that move the clock change TZ and put it back in finally.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Progress as a player reaches it: the program started as the host starts it, the host's objects tapped.
public class ProgressTests
{
    // The title, its start tapped, on to the menu (the activities fetched from the server stand-in at the day's first login).
    static void Start()
    {
        // Waiting for the activity list matters because facts read UDActMgr right after Start, and
        // the list fills only after frames have run.
        TestSupport.Start(null, "EnterGame");
        Until(() => EngineLoop.CurrentScene == "MenuScene" && UDActMgr.Instance.m_waitActList.Count > 0);
    }

    // The program closed and started again on the data it saved.
    static void Restart()
    {
        // The engine and statics are reset but PlayerPrefs are kept, so Start runs the title again
        // on the saved data.
        TestSupport.Restart();
        Start();
    }

    static void Tap(string path) { TestSupport.Tap(path); }

    // Frames until the server stand-in has answered.
    static void Until(Func<bool> done)
    {
        // At most 500 frames with a 10 ms sleep each, about five seconds plus frame time. The
        // final assert fails the fact instead of letting it hang.
        for (int i = 0; i < 500 && !done(); i++) { EngineLoop.Frame(); Thread.Sleep(10); }
        Assert.True(done());
    }

    static Transform At(string path) => Program.Find(path).transform;
    static string Text(string path) => At(path).GetComponent<Text>().text;
    /// <summary>
    /// activeInHierarchy counts a child as hidden when any ancestor is inactive, not only when the
    /// child itself is.
    /// </summary>
    static bool Shown(Transform t, string path) => t.Find(path).gameObject.activeInHierarchy;
    static int Gold => PlayerDataManager.GetInstance().GoldMoney;
    static int Diamonds => PlayerDataManager.GetInstance().Diamonds;
    static int Energy => EnergyMgr.Instance.getCurrentEnergy();

    // The device clock's zone set so that the local time is at the given hour.
    static void LocalHour(int hour)
    {
        // The double modulo keeps the C# remainder non-negative. Example: UTC hour 20 and target 9
        // give (-11 % 24 + 24) % 24 = 13, so the zone is Etc/GMT-13, which is UTC+13 because Etc
        // names invert the sign.
        int offset = ((hour - DateTime.UtcNow.Hour) % 24 + 24) % 24;
        // Offsets above 14 are folded to negative ones. Example: UTC hour 18 and target 9 give 15,
        // which becomes -9, and Etc/GMT+9 is UTC-9, so local time is 9.
        if (offset > 14) offset -= 24;
        Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
        // TimeZoneInfo caches the local zone; clearing it makes DateTime.Now read the new TZ.
        TimeZoneInfo.ClearCachedData();
    }

    /// <summary>
    /// Single throws unless exactly one row carries that description, so the mission descriptions
    /// must be unique.
    /// </summary>
    static Transform MissionRow(string describe) =>
        At("MissionScoll/Scoll1/Content").Cast<Transform>().Single(r => r.Find("Describe").GetComponent<Text>().text == describe);

    [Fact]
    public void Missions_FreeEnergyOfferedInItsWindowOnlyClaimedByItsButtonAndAgainNextDay()
    {
        // Kept so finally can restore it. If it was unset this is null, and setting null removes
        // the variable again.
        string zone = Environment.GetEnvironmentVariable("TZ");
        try
        {
            TestSupport.NewGame();
            LocalHour(9);
            Start();
            Tap("Imagefuc4");
            Transform noon = MissionRow("12:00-14:00领取体力");
            // At local hour 9 the noon claim is outside its window: State1 is hidden and State2 is
            // shown.
            Assert.False(Shown(noon, "StatePanel/State1"));
            Assert.True(Shown(noon, "StatePanel/State2"));

            LocalHour(13);
            // The relaunch rebuilds the mission list at local hour 13, inside the noon window but
            // outside the evening one.
            Restart();
            Tap("Imagefuc4");
            noon = MissionRow("12:00-14:00领取体力");
            Assert.True(Shown(noon, "StatePanel/State1"));
            Assert.Equal("x30", noon.Find("AwardPanel/Award1/Num").GetComponent<Text>().text);
            Assert.False(Shown(MissionRow("18:00-20:00领取体力"), "StatePanel/State1"));
            int energy = Energy;
            // After this claim, no State1 is found at this path and the noon row shows State3, so
            // this tap hit the noon row's button.
            Tap("Scoll1/Content/missionRow(Clone)/StatePanel/State1");
            Assert.Equal(energy + 30, Energy);
            Assert.StartsWith(energy + 30 + " /", Text("Energy/TextVit"));
            Assert.True(Shown(MissionRow("12:00-14:00领取体力"), "StatePanel/State3"));
            Assert.Null(Program.Find("Scoll1/Content/missionRow(Clone)/StatePanel/State1"));

            // The next day the daily claims are open again.
            PlayerPrefs.SetInt("FPSnowdayOfYear", 0);
            // With the saved day-of-year set to 0, the relaunch sees a different day, so the daily
            // claims open again.
            Restart();
            Tap("Imagefuc4");
            Assert.True(Shown(MissionRow("12:00-14:00领取体力"), "StatePanel/State1"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void SignIn_OncePerDayThenTheCumulativeAwardByItsButton()
    {
        TestSupport.NewGame();
        SaveManager.saveVIPPresent();
        Start();
        Transform sys = GameObject.Find("attendanceSystem").transform;
        // The board has one entry per day of the current month, for example 30 entries in a 30-day
        // month.
        Assert.Equal(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month), sys.Find("board/leftBoard/month/scroll").childCount);
        Assert.False(Shown(sys, "board/rightBoard/addGetAward/addGetAwardButton"));

        int gold = Gold;
        Tap("monthBtm/Button");
        // The second tap on the same day adds nothing. Gold rises by 500 only once and the month
        // count stays at 1.
        Tap("monthBtm/Button");
        Assert.Equal(gold + 500, Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("attendanceMonthDays"));
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("lastDay"));

        Tap("addGetAward/addGetAwardButton");
        // The cumulative award adds 1000 more, 1500 above the starting gold in all, and the top
        // bar text follows at once.
        Assert.Equal(gold + 1500, Gold);
        Assert.Equal((gold + 1500).ToString(), Text("TextGold"));
        Assert.Equal(1, PlayerPrefs.GetInt("awardStatus_1"));
        Assert.True(Shown(sys, "board/rightBoard/addGetAward/addGetAwardFinish"));
        Tap("board/closeButton");
        Assert.Null(Program.Find("attendanceSystem"));
    }

    [Fact]
    public void Missions_MainLineShownByItsTabClaimedAndTheAwardPopClosed()
    {
        TestSupport.NewGame();
        // Set in the saved callback, after the title frames and before the menu loads, so the
        // main-line mission reads ten head shots.
        TestSupport.Start(() => PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum = 10, "EnterGame");   // as the battles' boards count them
        int gold = Gold;
        Tap("Imagefuc4");
        Tap("BottomBoard/Mission2");
        Tap("Scoll2/Content/missionRow(Clone)/StatePanel/State1");
        Assert.Equal(gold + 500, Gold);
        Assert.Equal("x500", Text("AwardPop/AwardPanel/Award1/Num"));
        Tap("AwardPop/closeButton");
        Assert.Null(Program.Find("AwardPop"));
    }

    [Fact]
    public void Activities_FetchedAtLoginCountedByABattleAndTheTaskClaimGivesItsRewards()
    {
        TestSupport.NewGame();
        Start();
        var mgr = UDActMgr.Instance;
        // Two activities, ids 101 and 102, are open with one notice, and the drop ratio the login
        // set is 2.
        Assert.Equal(new[] { 101, 102 }, mgr.m_openActList.Select(a => a.m_id));
        Assert.Single(mgr.m_openNoticeList);
        Assert.Equal(2f, (float)GlobalData.m_dropRatio);

        // A battle's energy counts for the task "spend 5 energy".
        foreach (string tap in new[] { "SceneButton", "level_1", "battleStart", "itemBattleButton" }) Tap(tap);
        Until(() => EngineLoop.CurrentScene == "PlayScene_1");
        // The first task of activity 101 moves to state 2 after the battle spends energy. It is 3
        // after the claim and a relaunch.
        Assert.Equal(2, (int)mgr.m_openActList[0].m_mission.m_tasksStates[0]);

        Restart();
        int gold = Gold;
        Tap("PresentCenter");
        Tap("ActToggle");
        Until(() => Program.Find("TaskItem(Clone)/GetButton") != null);
        Assert.True(Shown(At("ActCenter/ScrollRect/Grid").GetChild(3), "Past"));
        Transform task = At("TaskItem(Clone)/GetButton").parent;
        Assert.Equal("X1000", task.Find("RewardItem_1/Text").GetComponent<Text>().text);
        // Tapped twice before the server's answer: rewarded once.
        Program.Tap("TaskItem(Clone)/GetButton");
        // The first tap gets no frames before this second one, so both land before the reply. Gold
        // must still rise by exactly 1000.
        Tap("TaskItem(Clone)/GetButton");
        Until(() => EngineLoop.RequestsInFlight == 0 && Shown(task, "GotButton"));
        // One more frame after the requests end lets the top bar text catch up with the gold.
        EngineLoop.Frame();
        Assert.Equal(gold + 1000, Gold);
        Assert.Equal((gold + 1000).ToString(), Text("TextGold"));

        Restart();
        // The reward was saved, so a relaunch still shows it.
        Assert.Equal((gold + 1000).ToString(), Text("TextGold"));
        Assert.Equal(3, (int)UDActMgr.Instance.m_openActList[0].m_mission.m_tasksStates[0]);
    }

    [Fact]
    public void OnlineReward_ClaimedByItsButtonAfterAMinute()
    {
        TestSupport.NewGame();
        Start();
        EngineLoop.RunSeconds(61);
        // After 61 seconds the first online reward can be claimed and the second is still running.
        Assert.Equal((int)EN_ACTIVITYSTATE.CanGet, (int)SaveManager.Instance.OnlineStates[0]);
        Assert.Equal((int)EN_ACTIVITYSTATE.Begin, (int)SaveManager.Instance.OnlineStates[1]);
        Tap("OnlineTimeButton");
        int gold = Gold;
        Tap("UnGetButton");
        Assert.Equal(gold + 500, Gold);
        Assert.Equal((int)EN_ACTIVITYSTATE.GetOver, (int)SaveManager.Instance.OnlineStates[0]);
        Assert.Null(Program.Find("UnGetButton"));
    }

    [Fact]
    public void Energy_SpentByABattleRegainedOverTimeAndBoughtWithTheTopBarPlus()
    {
        TestSupport.NewGame();
        Start();
        // A new game has 30 energy. The battle costs 5 (leaving 25), and 301 seconds regain one
        // point, giving 26.
        Assert.Equal(30, Energy);
        foreach (string tap in new[] { "SceneButton", "level_1", "battleStart", "itemBattleButton" }) Tap(tap);
        Assert.Equal(25, Energy);
        EngineLoop.LoadSceneNow("MenuScene");
        EngineLoop.RunSeconds(301);
        Assert.Equal(26, Energy);

        Restart();
        int diamonds = Diamonds;
        Tap("Energy/AddButton");
        Tap("BuyButton");
        Assert.Equal(diamonds - 20, Diamonds);
        // The 26 kept across the relaunch plus the 30 bought for 20 diamonds make 56.
        Assert.Equal(56, Energy);
        Assert.StartsWith("56 /", Text("Energy/TextVit"));
    }

    // The program's focus at its start asks the time: what ten minutes away regained (one every 5 minutes) is added.
    [Fact]
    public void Energy_RegainedWhileTheProgramWasClosed()
    {
        TestSupport.NewGame();
        Start();
        foreach (string tap in new[] { "SceneButton", "level_1", "battleStart", "itemBattleButton" }) Tap(tap);
        Assert.Equal(25, Energy);
        // Closed, and started again ten minutes later (the saved time of the last connection moved back by them).
        TestSupport.Restart();
        DateTime last = DateTime.Parse(PlayerPrefs.GetString("EnergyData_lastConnetTime"));
        // Moved back between Restart and Start, so the startup sees ten minutes gone. At one point
        // per five minutes, 25 becomes 27.
        PlayerPrefs.SetString("EnergyData_lastConnetTime", last.AddMinutes(-10).ToString("yyyy-MM-dd HH:mm:ss"));
        Start();
        Assert.Equal(27, Energy);
    }

    [Fact]
    public void TopBar_ShowsTheNewLevelRightAfterExperienceIsAdded()
    {
        TestSupport.NewGame();
        Start();
        Assert.Equal("1", Text("TextLvl"));
        PlayerDataManager.GetInstance().AddExp(PlayerDataManager.GetInstance().m_playerData.hero_MaxEXP);
        // No frame runs between adding the experience and reading the text, so the top bar must
        // update at once when exactly hero_MaxEXP is added at level 1.
        Assert.Equal("2", Text("TextLvl"));
    }

    [Fact]
    public void Rank_OpensAtLevelTenHighScoreRewardsClaimedByTheirButtonsAndANewName()
    {
        TestSupport.NewGame();
        Start();
        Assert.NotNull(Program.Find("InfiniteButton/mask"));
        // Nine levels passed in earlier runs: the endless mode opens with the tenth.
        for (int n = 0; n < 10; n++) PlayerPrefs.SetInt("Mode0LevelStates" + n, n < 9 ? 2 : 1);
        // The first nine level states are saved as 2 and the tenth as 1, and the relaunch builds
        // the menu without the endless mode's mask.
        Restart();
        Assert.Null(Program.Find("InfiniteButton/mask"));
        RankManager.Instance.SetPlayerScore(9000);   // as an endless battle's board submits it
        Tap("InfiniteButton");
        Assert.Equal("9000", Text("highestScore/scoreText"));

        Tap("completeButton");
        Tap("popAward/getButton");
        // The first rank award gives gun 1306, and the award moves to EN_Reward.
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1306));
        Assert.Equal(RankAwardState.EN_Reward, RankManager.Instance.RankAwards[0].m_state);

        int gold = Gold, diamonds = Diamonds;
        Tap("powerStageButton");
        Tap("getAwardButton");
        Tap("getPowerAward/closeButton");
        // This passes whichever currency the first power stage pays.
        Assert.True(Gold > gold || Diamonds > diamonds);
        Assert.Equal(PowerStageState.EN_Reward, RankManager.Instance.PowerStages[0].m_state);

        Tap("name/randomButton");
        Assert.Contains("·", Text("name/nameText"));
        // The saved nickname is stored URL-escaped, so it is unescaped before being compared with
        // the live name.
        Assert.Equal(RankManager.Instance.PlayerRankData.m_nikeName, WWW.UnEscapeURL(PlayerPrefs.GetString("RankData_m_nikeName")));
    }
}
