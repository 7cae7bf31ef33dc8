/*
 * Drives enemy and role AI through the running game: each test reaches a battle by the title and
 * map taps, then runs engine frames and checks enemies' behavior-tree variables, animator states,
 * positions, hit points and the end boards. Battle sets up the level and waits for enemies; Within
 * polls a condition frame by frame; V reads a tree variable; Shoot delivers a player bullet
 * through the DAMAGE event. Tests share m_player, which only Battle sets, so each test calls
 * Battle first.
 */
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
    /// <summary>
    /// Null until Battle runs; Shoot uses it as the bullet's source and the tests read its hit
    /// points.
    /// </summary>
    PlayerData m_player;

    // The level chosen on the map (by a player who has passed the ones before it) and started with its items, its
    // first wave spawned.
    void Battle(int level)
    {
        // Inside the setup callback, every level below the chosen one gets status 2; for level 6
        // that is levels 1 through 5.
        TestSupport.Play(() => { for (int n = 1; n < level; n++) SaveManager.Instance.saveLevelStatus(n, 2); }, "EnterGame", "SceneButton");
        Object.FindObjectOfType<LevelManager>().gotoLevel(level);
        EngineLoop.RunFrames(30);
        TestSupport.Tap("battleStart", "itemBattleButton");
        // The level number in GlobalData and the scene name confirm that the chosen level, not
        // another, was started.
        Assert.Equal(level, (int)GlobalData.levelNum);
        Assert.StartsWith("PlayScene_", EngineLoop.CurrentScene);
        m_player = Object.FindObjectOfType<PlayerData>();
        // The Enemy lookup ignores enemies that are not yet Loaded, so at least one must be before
        // the tests search by type.
        Assert.True(Within(10, () => Object.FindObjectsOfType<EnemyModel>().Any(e => e.Loaded)));
    }

    /// <summary>
    /// First throws when no loaded enemy has the type, so a missing enemy fails the test here
    /// instead of giving null.
    /// </summary>
    static EnemyModel Enemy(int type) { return Object.FindObjectsOfType<EnemyModel>().First(e => e.Loaded && e.enemy_type == type); }

    // Runs frames until the condition holds (at most the seconds given).
    static bool Within(float seconds, Func<bool> holds)
    {
        // Time advances one DeltaTime per frame, so a limit of 10 with a step of 0.02 allows at
        // most 500 frames; a condition already true runs no frame.
        for (float t = 0; t < seconds && !holds(); t += EngineLoop.DeltaTime) EngineLoop.Frame();
        // Checked once more so a condition that turned true on the last frame still counts.
        return holds();
    }

    /// <summary>
    /// The cast must match the type the tree variable actually stores, such as int for m_aiState or
    /// List&lt;Vector3&gt; for m_allTarget.
    /// </summary>
    static T V<T>(EnemyModel e, string name) { return (T)e.BehaviorTree.GetVariable(name).GetValue(); }

    /// <summary>
    /// The tests read reload and flinch clips on layer 2 and the death clip on layer 0.
    /// </summary>
    static bool Plays(EnemyModel e, int layer, params string[] states) { return states.Any(s => e.Animator.GetCurrentAnimatorStateInfo(layer).IsName(s)); }

    static bool Near(Vector3 a, Vector3 b, float d = 0.6f) { return Vector3.Distance(a, b) <= d; }

    // The player's bullet in an enemy's body.
    void Shoot(EnemyModel e)
    {
        var d = new DamageInfo(m_player, DamageInfo.DamageType.PlayerBullet, m_player.transform, 0f);
        // The hit names the collider of the enemy's first body point, as a bullet striking the
        // body would.
        d.Hit = new Hit { hit = e.BodyPoint[0].GetComponent<Collider>(), hit_pos = e.BodyPoint[0].transform.position };
        // The tests read hit points right after this call with no frame between, so the damage
        // takes effect during the send.
        vp_TargetEvent<DamageInfo>.Send(e.gameObject, EventName.DAMAGE, d);
    }

    [Fact]
    public void GunnerTakesCoverShootsThePlayerReloadsAndChangesCover()
    {
        Battle(6);
        EnemyModel e = Enemy(1);
        int hp = m_player.Hero_CurHP;
        Assert.True(Within(10, () => V<int>(e, "m_aiState") > 1));
        Vector3 cover = e.transform.position;
        // The spot where it settled must be one of the cover points its tree holds.
        Assert.Contains(V<List<Vector3>>(e, "m_allTarget"), p => Near(p, cover));
        Assert.True(Within(15, () => m_player.Hero_CurHP < hp));
        Assert.True(Within(15, () => Plays(e, 2, "StandReload", "CrouchReload")));
        // Leaving that cover and settling again with a state above 1 counts as changing cover.
        Assert.True(Within(10, () => !Near(e.transform.position, cover) && V<int>(e, "m_aiState") > 1));
        Assert.Contains(V<List<Vector3>>(e, "m_allTarget"), p => Near(p, e.transform.position));
    }

    [Fact]
    public void ShotGunnerFlinchesGoesOnAndDiesOfEnoughShots()
    {
        Battle(6);
        EnemyModel e = Enemy(1);
        Assert.True(Within(10, () => V<int>(e, "m_aiState") == 3));
        Shoot(e);
        EngineLoop.Frame();
        // One frame after the hit, layer 2 plays one of the hit-reaction clips.
        Assert.True(Plays(e, 2, "heavy6", "light5"));
        // Within 3 seconds the tree is back in state 3 or has gone to state 7.
        Assert.True(Within(3, () => V<int>(e, "m_aiState") == 3 || V<int>(e, "m_aiState") == 7));
        while (e.Enemy_CurrentHp > 0) Shoot(e);
        // No frame runs after the last shot, so the death clip starts within the damage call
        // itself.
        Assert.True(Plays(e, 0, "die"));
        Vector3 at = e.transform.position;
        EngineLoop.RunSeconds(3);
        Assert.False(e.Animator.gameObject.activeSelf);
        // The body stays where it fell while its animator object is hidden.
        Assert.Equal(at, e.transform.position);
    }

    [Fact]
    public void MedicHealsTheWounded()
    {
        Battle(6);
        // The medic may spawn later than the gunner, so it is waited for before Enemy looks it up.
        Assert.True(Within(3, () => Object.FindObjectsOfType<EnemyModel>().Any(e => e.Loaded && e.enemy_type == 2)));
        EnemyModel medic = Enemy(2), wounded = Enemy(1);
        Assert.True(Within(10, () => V<int>(medic, "m_aiState") > 1 && V<int>(wounded, "m_aiState") > 1));
        Shoot(wounded);
        float hp = wounded.Enemy_CurrentHp;
        // Confirms the shot hurt, so a later rise in hit points can only come from healing.
        Assert.True(hp < wounded.enemy_HP);
        Assert.True(Within(15, () => wounded.Enemy_CurrentHp > hp));
    }

    // The player shoots every enemy of the wave but those of the type it watches.
    void ShootAllBut(EnemyModel keep)
    {
        // The enemies are copied into a list before shooting so kills during the loop cannot
        // disturb it; each gets at most 100 shots so a survivor cannot hang the test.
        foreach (EnemyModel e in EnemyBornManager.Instance.GetActiveEnemys().Select(t => t.GetComponent<EnemyModel>()).Where(e => e.enemy_type != keep.enemy_type).ToList())
            for (int i = 0; i < 100 && e.Enemy_CurrentHp > 0; i++) Shoot(e);
    }

    static bool FailBoardShown() { return Object.FindObjectOfType<FailBoardManager>() != null; }

    [Fact]
    public void DroneFliesFromCoverToCoverHealsTheWoundedAndFallsWhenShot()
    {
        Battle(9);
        EnemyModel drone = Enemy(17), wounded = Enemy(1);
        Vector3 from = drone.transform.position;
        Assert.True(Within(10, () => V<int>(drone, "m_aiState") == 2));
        // A tolerance of 1 rather than the default 0.6 for the flying drone.
        Assert.Contains(V<List<Vector3>>(drone, "m_allTarget"), p => Near(p, drone.transform.position, 1));
        Shoot(wounded);
        float hp = wounded.Enemy_CurrentHp;
        Assert.True(Within(10, () => wounded.Enemy_CurrentHp > hp));
        var log = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Console.SetOut(log);
        // Console output during the drone's fall goes to the log; the finally restores the console
        // even if a shot throws.
        try { while (drone.Enemy_CurrentHp > 0) Shoot(drone); EngineLoop.RunSeconds(3); }
        finally { Console.SetOut(console); }
        Assert.DoesNotContain("BehaviorUtil", log.ToString());
        Assert.False(drone.Animator.gameObject.activeSelf);
    }

    [Fact]
    public void BombPlanterPlantsATimedBombAtItsLastPointThatFailsTheMission()
    {
        Battle(7);
        EnemyModel e = Enemy(7);
        Assert.True(Within(20, () => Object.FindObjectOfType<BombModel>() != null));
        // The planter stands at the last of its target points when the bomb appears.
        Assert.True(Near(e.transform.position, V<List<Vector3>>(e, "m_allTarget").Last()));
        Assert.False(FailBoardShown());
        // Item_power is taken as the bomb's seconds, plus 3 of slack for the board to open.
        Assert.True(Within(e.Item_power + 3, FailBoardShown));
    }

    [Fact]
    public void BombPlanterShotBeforeItsBombGoesOffLeavesNoBomb()
    {
        Battle(7);
        EnemyModel e = Enemy(7);
        Assert.True(Within(20, () => Object.FindObjectOfType<BombModel>() != null));
        while (e.Enemy_CurrentHp > 0) Shoot(e);
        // Runs past the time the bomb would have gone off.
        EngineLoop.RunSeconds(e.Item_power + 3);
        Assert.Null(Object.FindObjectOfType<BombModel>());
        Assert.False(FailBoardShown());
    }

    [Fact]
    public void EscapeeRunsItsWaypointsAndFailsTheMissionWhenItEscapes()
    {
        Battle(3);
        EnemyModel e = Enemy(9);
        List<Vector3> points = V<List<Vector3>>(e, "m_allTarget");
        // Each waypoint must be reached in order, each within 10 seconds.
        foreach (Vector3 p in points) Assert.True(Within(10, () => Near(e.transform.position, p)));
        Assert.True(Within(2, FailBoardShown));
    }

    [Fact]
    public void KidnapperTakesItsHostageWithACountdownOverIt()
    {
        Battle(12);
        EnemyModel kidnapper = Enemy(12), hostage = EnemyBornManager.Instance.GetPeople("1");
        Vector3 at = hostage.transform.position;
        Assert.True(Within(15, () => Object.FindObjectOfType<CountDownView>() != null));
        // The kidnapper stands one unit behind the hostage, opposite its facing.
        Assert.True(Near(kidnapper.transform.position, at - hostage.transform.forward));
        Assert.Equal(at, hostage.transform.position);
        // The countdown floats within one unit of the hostage's hit point.
        Assert.True(Near(Object.FindObjectOfType<CountDownView>().transform.position, hostage.HitPoint.transform.position, 1));
    }

    static bool SuccessBoardShown() { return GameObject.Find("resultSucess").transform.Find("resultSucessImage").gameObject.activeSelf; }

    [Fact]
    public void AssassinationTargetShotWinsTheLevel()
    {
        Battle(3);
        EnemyModel target = Enemy(9);
        while (target.Enemy_CurrentHp > 0) Shoot(target);
        // Polling ShootAllBut each frame also shoots enemies of later waves until the board opens.
        Assert.True(Within(30, () => { ShootAllBut(target); return SuccessBoardShown(); }));
        Assert.False(FailBoardShown());
    }

    [Fact]
    public void KidnapperShotFreesItsHostageAndTheLevelIsWon()
    {
        Battle(12);
        EnemyModel kidnapper = Enemy(12), hostage = EnemyBornManager.Instance.GetPeople("1");
        Assert.True(Within(15, () => Object.FindObjectOfType<CountDownView>() != null));
        while (kidnapper.Enemy_CurrentHp > 0) Shoot(kidnapper);
        EngineLoop.RunFrames(2);
        // Once its kidnapper is down, the hostage's tree is in state 3.
        Assert.Equal(3, V<int>(hostage, "m_aiState"));
        Assert.Null(Object.FindObjectOfType<CountDownView>());
        Assert.True(Within(30, () => { ShootAllBut(hostage); return SuccessBoardShown(); }));
        Assert.False(FailBoardShown());
        // A freed hostage ends the level at full hit points.
        Assert.Equal(hostage.enemy_HP, hostage.Enemy_CurrentHp);
    }

    [Fact]
    public void KidnapperExecutesItsHostageWhenTheCountdownEndsAndTheLevelFails()
    {
        Battle(12);
        EnemyModel kidnapper = Enemy(12), hostage = EnemyBornManager.Instance.GetPeople("1");
        Assert.True(Within(15, () => Object.FindObjectOfType<CountDownView>() != null));
        Assert.False(FailBoardShown());
        // The execution comes within the kidnapper's Item_power seconds plus 2.
        Assert.True(Within(kidnapper.Item_power + 2, FailBoardShown));
        Assert.Equal(0f, hostage.Enemy_CurrentHp);
    }

    [Fact]
    public void KingShieldChoosesItsSkillsAndItsAxeHurtsThePlayer()
    {
        Battle(9);
        EnemyModel king = Enemy(13);
        ShootAllBut(king);
        var skills = new HashSet<string>();
        GameObject axe = BattleUIManager.Instance.BossUIMgr.transform.Find("Axe").gameObject;
        int hp = m_player.Hero_CurHP;
        // The current skill id is recorded on every frame until the axe object shows.
        Assert.True(Within(30, () => { skills.Add(V<string>(king, "m_curSkillId")); return axe.activeSelf; }));
        Assert.True(m_player.Hero_CurHP < hp);
        // More than three distinct skill ids must turn up within 30 seconds.
        Assert.True(Within(30, () => { skills.Add(V<string>(king, "m_curSkillId")); return skills.Count > 3; }));
    }

    [Fact]
    public void CowBoysFireBombBurnsThePlayer()
    {
        Battle(9);
        EnemyModel cowboy = Enemy(15);
        ShootAllBut(cowboy);
        // A fire bomb must land within 2 units of the player's body point.
        Assert.True(Within(30, () => Object.FindObjectsOfType<FireBomb>().Any(b => Near(b.transform.position, m_player.BodyPoint.transform.position, 2))));
        int hp = m_player.Hero_CurHP;
        Assert.True(Within(2, () => m_player.Hero_CurHP < hp));
    }

    [Fact]
    public void ZombiesWalkToThePlayerAndClawIt()
    {
        Battle(17);
        EnemyModel e = Enemy(19);
        int hp = m_player.Hero_CurHP;
        GameObject claw = Program.Find("ZombieAttack");
        Assert.True(Within(20, () => claw.activeSelf && m_player.Hero_CurHP < hp));
        // The zombie clawed from within 4 units of the player.
        Assert.True(Vector3.Distance(e.transform.position, m_player.transform.position) < 4);
    }

    [Fact]
    public void RoleRunsFromCoverToCover()
    {
        Battle(1);
        GameObject role = GameObject.Find("role");
        PathManager path = role.GetComponent<PathManager>();
        // The role reaches its path's move point 1, then point 2, each within one unit.
        Assert.True(Within(15, () => Near(role.transform.position, path.GetMovePoint(1), 1)));
        Assert.True(Within(15, () => Near(role.transform.position, path.GetMovePoint(2), 1)));
        // Once settled, the role aims standing on layer 0.
        Assert.True(Within(3, () => role.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("StandingAim")));
    }
}
