using UnityEngine;
using Xunit;

public class HostTests
{
    // The host's boot and scene table: the title's start tap leads through loading to the menu.
    static void ToMenu()
    {
        TestSupport.NewGame();
        Program.Boot();
        EngineLoop.LoadSceneNow("TitleScene");
        EngineLoop.RunFrames(30);
        Assert.True(Program.Tap("EnterGame"));
        EngineLoop.RunFrames(30);
    }

    [Fact]
    public void TitleStartReachesTheMenu()
    {
        ToMenu();
        Assert.Equal("MenuScene", EngineLoop.CurrentScene);
        Assert.True(Object.FindObjectOfType<MainUiControl>().isActiveAndEnabled);
        Assert.Equal(GameObject.Find("MainCanvas"), MainFunc.m_currentMenu);
    }

    [Fact]
    public void LevelMapStartBattleSpawnsTheFirstWaveAtTheFirstCover()
    {
        ToMenu();
        foreach (string tap in new[] { "SceneButton", "level_1", "battleStart", "itemBattleButton" })
        {
            Assert.True(Program.Tap(tap), tap);
            EngineLoop.RunFrames(30);
        }
        EngineLoop.RunFrames(120);
        Assert.Equal("PlayScene_1", EngineLoop.CurrentScene);
        Assert.Equal(2, EnemyBornManager.Instance.GetActiveEnemys().Count);
        Vector3 cover = GameObject.Find("barrier/cover1").transform.position;
        Assert.True(Vector3.Distance(GameObject.Find("Player").transform.position, cover) < 1.5f);
    }
}
