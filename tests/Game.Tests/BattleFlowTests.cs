using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The battle's flow as the host runs it: waves, victory, the HUD, the animation events of the player's clips, the end
// boards and the scene's covers. Enemies are hurt the way the game's damage path does (vp_TargetEvent DAMAGE).
public class BattleFlowTests
{
    // Title, map, level 1, its start, the item choice (and the taps given there), the battle; a player who has passed
    // the first levels when asked (so the battle's buttons are unlocked).
    static void ToBattle(bool veteran = false, params string[] choose)
    {
        TestSupport.NewGame();
        Program.Boot();
        EngineLoop.LoadSceneNow("TitleScene");
        EngineLoop.RunFrames(30);
        if (veteran) for (int i = 1; i <= 8; i++) SaveManager.Instance.saveLevelStatus(i, 2);
        foreach (string tap in new[] { "EnterGame", "SceneButton", "level_1", "battleStart" }.Concat(choose).Append("itemBattleButton"))
        {
            Assert.True(Program.Tap(tap), tap);
            EngineLoop.RunFrames(30);
        }
        EngineLoop.RunFrames(120);
        Assert.Equal("PlayScene_1", EngineLoop.CurrentScene);
    }

    static void Hurt(EnemyModel e, float damage)
    {
        vp_TargetEvent<DamageInfo>.Send(e.gameObject, EventName.DAMAGE, new DamageInfo(null, DamageInfo.DamageType.PlayerExplosion, e.transform, damage));
    }

    // A bullet's hit on an object's collider, sent as the bullet sends it.
    static void Shot(GameObject target, object source, DamageInfo.DamageType type)
    {
        DamageInfo d = new DamageInfo(source, type, target.transform, 0);
        d.Hit = new Hit { hit = target.GetComponent<Collider>(), hit_pos = target.transform.position };
        vp_TargetEvent<DamageInfo>.Send(target, EventName.DAMAGE, d);
    }

    static EnemyModel Enemy(string id) { return EnemyBornManager.Instance.GetEnemy(id); }
    static Animator Police { get { return GameObject.Find("Police").GetComponent<Animator>(); } }
    static string Text(string path) { return Program.Find(path).GetComponent<Text>().text; }

    static void KillAll()
    {
        Hurt(Enemy("1"), 10000);
        Hurt(Enemy("2"), 10000);
        EngineLoop.RunSeconds(3);
        Hurt(Enemy("3"), 10000);
        EngineLoop.RunFrames(3);
    }

    // Hit by the first enemy (its attack through the player's DAMAGE receiver) until dead, then the death clip plays.
    static void Die()
    {
        PlayerData pd = Police.GetComponent<PlayerData>();
        EnemyModel a = Enemy("1");
        for (int i = 0; i < 5000 && pd.Hero_CurHP > 0; i++)
            vp_TargetEvent<DamageInfo>.Send(pd.gameObject, EventName.DAMAGE, new DamageInfo(a, DamageInfo.DamageType.EnemyHand, a.transform, 0));
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_Dead, Police.GetInteger("State"));
        Assert.Null(Object.FindObjectOfType<ReBornManager>());
        EngineLoop.RunSeconds(2);
    }

    [Fact]
    public void KillingAWaveBringsTheNextThenVictory()
    {
        ToBattle();
        Assert.True(Enemy("1").Loaded && Enemy("2").Loaded && !Enemy("3").Loaded);
        Hurt(Enemy("1"), 10000);
        EngineLoop.RunSeconds(3);
        Assert.False(Enemy("3").Loaded);
        Hurt(Enemy("2"), 10000);
        EngineLoop.RunSeconds(3);
        Assert.True(Enemy("3").Loaded);
        Assert.NotEqual((int)GameDefine.RoleActionType.E_Vectory, Police.GetInteger("State"));
        Hurt(Enemy("3"), 10000);
        EngineLoop.RunFrames(3);
        Assert.Equal((int)GameDefine.RoleActionType.E_Vectory, Police.GetInteger("State"));
    }

    [Fact]
    public void TheGrenadeLeavesTheHandAtItsClipsEvent()
    {
        ToBattle(true, "itemChooseBoard_1/buy");
        Assert.True(Program.Tap("item_2"));
        EngineLoop.RunFrames(10);
        Grenades grenade = Object.FindObjectOfType<Grenades>();
        Assert.Equal("RightHand", grenade.transform.parent.name);
        Assert.True(Program.Tap("fireButton"));
        EngineLoop.RunFrames(3);
        Assert.True(Police.GetCurrentAnimatorStateInfo(0).IsName("FireGrenadeTree"));
        Assert.Equal("RightHand", grenade.transform.parent.name);
        EngineLoop.RunSeconds(0.5f);
        Assert.NotEqual("RightHand", grenade.transform.parent.name);
        EngineLoop.RunSeconds(0.5f);
        Assert.False(Police.GetCurrentAnimatorStateInfo(0).IsName("FireGrenadeTree"));
    }

}
