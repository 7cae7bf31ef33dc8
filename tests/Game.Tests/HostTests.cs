using UnityEngine;
using Xunit;

public class HostTests
{
    // The host's boot and scene table: the title's start tap leads through loading to the menu.
    static void ToMenu()
    {
        TestSupport.Play(null, "EnterGame");
    }

    [Fact]
    public void TitleStartReachesTheMenu()
    {
        ToMenu();
        Assert.Equal("MenuScene", EngineLoop.CurrentScene);
        Assert.True(Object.FindObjectOfType<MainUiControl>().isActiveAndEnabled);
        Assert.Equal(GameObject.Find("MainCanvas"), MainFunc.m_currentMenu);
    }

    // A line names one of same-named copies by its number: the shop's fourth gun (the FRF2) bought before the first.
    [Fact]
    public void ALineNamesTheNthOfSameNamedCopies()
    {
        ToMenu();
        string pack = "scoll1/content/goodCell(Clone)/buy";
        // Three diamond packs pay for the FRF2. "#4" taps the fourth of the same-named buy
        // buttons, and the first gun (1102) stays unbought.
        TestSupport.Tap("Imagefuc5", "bottmBg/Button1", pack, pack, pack, "bottmBg/Button3", "scoll3/content/goodCell(Clone)/buy#4");
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1203));
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1102));
    }

    [Fact]
    public void LevelMapStartBattleSpawnsTheFirstWaveAtTheFirstCover()
    {
        ToMenu();
        TestSupport.Tap("SceneButton", "level_1", "battleStart", "itemBattleButton");
        EngineLoop.RunFrames(120);
        Assert.Equal("PlayScene_1", EngineLoop.CurrentScene);
        Assert.Equal(2, EnemyBornManager.Instance.GetActiveEnemys().Count);
        Vector3 cover = GameObject.Find("barrier/cover1").transform.position;
        Assert.True(Vector3.Distance(GameObject.Find("Player").transform.position, cover) < 1.5f);
    }

    // Every level the map offers (both difficulties), to a player who has passed them all (as the victory board
    // saves them) and has energy: the map opens it (LevelManager.gotoLevel, as the bag's where-to-get does), its
    // battle scene loads and its first wave spawns, with nothing thrown.
    [Fact]
    public void EveryLevelOnTheMapLoadsItsBattleAndSpawnsItsFirstWave()
    {
        ToMenu();
        // Every level passed, and 900 energy for the battles.
        for (int n = 1; n <= SaveManager.Instance.m_maxLevelCount; n++) SaveManager.Instance.saveLevelStatus(n, 2);
        EnergyMgr.Instance.AddEnergy(900);
        System.IO.TextWriter console = System.Console.Out;
        for (int n = 1; n <= SaveManager.Instance.m_maxLevelCount; n++)
        {
            var log = new System.IO.StringWriter();
            // Each level's console output is caught, to find a logged exception. The finally puts
            // the console back even when a tap or assert throws.
            System.Console.SetOut(log);
            try
            {
                foreach (string tap in new[] { "SceneButton", "", "battleStart", "itemBattleButton" })
                {
                    // The empty entry is where the level is opened through gotoLevel rather than
                    // by a tap.
                    if (tap == "") Object.FindObjectOfType<LevelManager>().gotoLevel(n);
                    else Assert.True(Program.Tap(tap), tap);
                    EngineLoop.RunFrames(30);
                }
                EngineLoop.RunFrames(90);
            }
            finally { System.Console.SetOut(console); }
            // Scene name and level number are compared as one string, so a failure shows both.
            Assert.Equal(GlobalData.PRE_BATTLESCENE_NAME + level.Instance().getById(n + "", "playscene") + " " + n, EngineLoop.CurrentScene + " " + (int)GlobalData.levelNum);
            Assert.True(EnemyBornManager.Instance.GetActiveEnemys().Count > 0, "level " + n);
            Assert.DoesNotContain("Exception", log.ToString());
            EngineLoop.LoadSceneNow("MenuScene");
            EngineLoop.RunFrames(30);
        }
    }
}
