using UnityEngine;
using Xunit;
public class MenuTests_Scratch
{
    static void Log(string s) => System.IO.File.AppendAllText("/tmp/probe.txt", s + "\n");
    [Fact]
    public void Probe()
    {
        TestSupport.NewGame();
        TitleMain.m_isInit = true;
        new GameObject("Title").AddComponent<TitleMain>();
        EngineLoop.RunFrames(2); Log("out=" + System.Console.Out.GetType());
        for (int i = 1; i <= 7; i++) Log("part " + i + " " + WeaponDataManager.instance.IsPartUp(1101, i) + " cfg " + WeaponDataManager.instance.GetPartConfigID(1101, i));
        for (int t = 0; t < 4; t++) Log("type " + t + " " + WeaponDataManager.instance.IsWeaponTypeUp(t));
        Log("items3001 " + ItemManager.instance.getItemNumById(3001));
    }
}
