using System;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Enemy and role AI as the program runs it: a battle started from the title as the host starts it, whose enemies the
// level's data spawns with the trees AIBehaviorTreeCache loads from the host's asset table.
public class AiTests
{
    PlayerData m_player;

    // The level chosen on the map and started with its items, the first wave spawned.
    void Battle(int level)
    {
        TestSupport.NewGame();
        Program.Boot();
        EngineLoop.LoadSceneNow("TitleScene");
        EngineLoop.RunFrames(30);
        foreach (string tap in new[] { "EnterGame", "SceneButton", "level_" + level, "battleStart", "itemBattleButton" })
        {
            Assert.True(Program.Tap(tap), tap);
            EngineLoop.RunFrames(30);
        }
        Assert.StartsWith("PlayScene_", EngineLoop.CurrentScene);
        m_player = Object.FindObjectOfType<PlayerData>();
        Assert.True(Within(10, () => Object.FindObjectsOfType<EnemyModel>().Any(e => e.Loaded)));
    }

    static EnemyModel Enemy(int type) { return Object.FindObjectsOfType<EnemyModel>().First(e => e.Loaded && e.enemy_type == type); }

    // Runs frames until the condition holds (at most the seconds given).
    static bool Within(float seconds, Func<bool> holds)
    {
        for (float t = 0; t < seconds && !holds(); t += EngineLoop.DeltaTime) EngineLoop.Frame();
        return holds();
    }

    static T V<T>(EnemyModel e, string name) { return (T)e.BehaviorTree.GetVariable(name).GetValue(); }

    static bool Plays(EnemyModel e, int layer, params string[] states) { return states.Any(s => e.Animator.GetCurrentAnimatorStateInfo(layer).IsName(s)); }

    static bool Near(Vector3 a, Vector3 b, float d = 0.6f) { return Vector3.Distance(a, b) <= d; }

    // The player's bullet in an enemy's body.
    void Shoot(EnemyModel e)
    {
        var d = new DamageInfo(m_player, DamageInfo.DamageType.PlayerBullet, m_player.transform, 0f);
        d.Hit = new Hit { hit = e.BodyPoint[0].GetComponent<Collider>(), hit_pos = e.BodyPoint[0].transform.position };
        vp_TargetEvent<DamageInfo>.Send(e.gameObject, EventName.DAMAGE, d);
    }

    [Fact]
    public void GunnerTakesCoverShootsThePlayerReloadsAndChangesCover()
    {
        Battle(1);
        EnemyModel e = Enemy(1);
        int hp = m_player.Hero_CurHP;
        Assert.True(Within(10, () => V<int>(e, "m_aiState") > 1));
        Vector3 cover = e.transform.position;
        Assert.Contains(V<List<Vector3>>(e, "m_allTarget"), p => Near(p, cover));
        Assert.True(Within(15, () => m_player.Hero_CurHP < hp));
        Assert.True(Within(15, () => Plays(e, 2, "StandReload", "CrouchReload")));
        Assert.True(Within(10, () => !Near(e.transform.position, cover) && V<int>(e, "m_aiState") > 1));
        Assert.Contains(V<List<Vector3>>(e, "m_allTarget"), p => Near(p, e.transform.position));
    }

    [Fact]
    public void ShotGunnerFlinchesGoesOnAndDiesOfEnoughShots()
    {
        Battle(1);
        EnemyModel e = Enemy(1);
        Assert.True(Within(10, () => V<int>(e, "m_aiState") == 3));
        Shoot(e);
        EngineLoop.Frame();
        Assert.True(Plays(e, 2, "heavy6", "light5"));
        Assert.True(Within(3, () => V<int>(e, "m_aiState") == 3 || V<int>(e, "m_aiState") == 7));
        while (e.Enemy_CurrentHp > 0) Shoot(e);
        Assert.True(Plays(e, 0, "die"));
        Vector3 at = e.transform.position;
        EngineLoop.RunSeconds(3);
        Assert.False(e.Animator.gameObject.activeSelf);
        Assert.Equal(at, e.transform.position);
    }

    [Fact]
    public void MedicHealsTheWounded()
    {
        Battle(1);
        EnemyModel medic = Enemy(2), wounded = Enemy(1);
        Assert.True(Within(10, () => V<int>(medic, "m_aiState") > 1 && V<int>(wounded, "m_aiState") > 1));
        Shoot(wounded);
        float hp = wounded.Enemy_CurrentHp;
        Assert.True(hp < wounded.enemy_HP);
        Assert.True(Within(15, () => wounded.Enemy_CurrentHp > hp));
    }

    [Fact]
    public void RoleRunsFromCoverToCover()
    {
        Battle(1);
        GameObject role = GameObject.Find("role");
        PathManager path = role.GetComponent<PathManager>();
        Assert.True(Within(15, () => Near(role.transform.position, path.GetMovePoint(1), 1)));
        Assert.True(Within(15, () => Near(role.transform.position, path.GetMovePoint(2), 1)));
        Assert.True(Within(3, () => role.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("StandingAim")));
    }
}
