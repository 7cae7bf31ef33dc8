using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BlastTests
{
    // The game started as the host starts it (a saved game written first, when given), driven by taps a second apart.
    static void Play(System.Action saved, params string[] taps) { TestSupport.Play(saved, taps); }

    // A player past the guide and the first levels, with three of each item given, as the saved game holds one.
    static void Veteran(params int[] items)
    {
        SaveManager.Instance.loadGuide(1);
        SaveManager.Instance.saveGuide(1, GlobalData.ENTERENCE_GUIDE_END + 1);
        for (int l = 1; l <= 8; l++) SaveManager.Instance.saveLevelStatus(l, 2);
        foreach (int id in items) ItemManager.instance.AddItem(id, 3);
    }

    // The golden AK as the player's first weapon, in the saved game.
    static void GoldenAk()
    {
        GameDefine.P_WeaponData[] weapons = PlayerDataManager.GetInstance().P_weaponData;
        weapons[0].m_weaponID = 1106001;
        SaveManager.Instance.SaveWeaponData(weapons);
    }

    // A level from the map, its first wave spawned at the spawn points (4 m apart).
    static EnemyModel[] Level(int n, System.Action saved = null)
    {
        Play(saved, "EnterGame", "SceneButton", "level_" + n, "battleStart", "itemBattleButton");
        EngineLoop.RunFrames(120);
        return new[] { EnemyBornManager.Instance.GetEnemy("1"), EnemyBornManager.Instance.GetEnemy("2") };
    }

    // The player's view turned to a point, as dragging the aim does.
    static void AimAt(Vector3 p)
    {
        Transform root = GameObject.Find("CameraRoot").transform, cam = Camera.main.transform;
        root.rotation = Quaternion.LookRotation(p - cam.position) * Quaternion.Inverse(cam.localRotation);
    }

    // An enemy's state (m_aiState) past moving: it stands at a cover.
    static bool AtCover(EnemyModel e) { return (int)e.BehaviorTree.GetVariable("m_aiState").GetValue() > 1; }

    // The player's RPG, taken by its button as level 1's first wave spawns (4 m apart; they run to their covers side
    // by side) and fired by the fire button at one of them: the blast kills both, within the RPG's range (6 m).
    [Fact]
    public void RpgBlastHurtsTheEnemiesWithinItsRange()
    {
        Play(() => Veteran(402), "EnterGame", "SceneButton", "level_1", "battleStart", "itemBattleButton");
        EnemyModel a = null, b = null;
        for (int i = 0; i < 30 * 30 && !(a && a.Loaded && b && b.Loaded); i++)
        {
            EngineLoop.Frame();
            a = EnemyBornManager.Instance.GetEnemy("1");
            b = EnemyBornManager.Instance.GetEnemy("2");
        }
        Program.Tap("item_1");
        EngineLoop.RunSeconds(0.6f);
        AimAt(a.BodyPoint[0].transform.position);
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(2);
        Assert.Equal(2, ItemManager.instance.getItemNumById(402));
        Assert.Equal(0f, a.Enemy_CurrentHp);
        Assert.Equal(0f, b.Enemy_CurrentHp);
    }

    // The big skill's button: six bombs fall before the player, each blast reaching the item's range.
    [Fact]
    public void BigSkillBombsHurtTheEnemies()
    {
        EnemyModel[] e = Level(4, () => Veteran(901));
        Program.Tap("BigSkill");
        EngineLoop.RunSeconds(1);
        Assert.Equal(0f, e[0].Enemy_CurrentHp);
        Assert.Equal(0f, e[1].Enemy_CurrentHp);
    }

    // Level 1's oil drum, shot (by the golden AK) when the first enemy stands at its cover near it: its blast (item
    // 701, 100-150 within 5 m) hurts that enemy, not the one at the next cover.
    [Fact]
    public void AShotDrumHurtsTheEnemiesWithinItsRange()
    {
        EnemyModel[] e = Level(1, () => { Veteran(); GoldenAk(); });
        SimpleDamage drum = GameObject.Find("oilDrum").GetComponent<SimpleDamage>();
        Vector3 at = drum.transform.position;
        for (int i = 0; i < 1800 && (!AtCover(e[0]) || Vector3.Distance(e[0].transform.position, at) > 4.5f); i++) EngineLoop.Frame();
        PlayerDataManager.GetInstance().IsAssistAim = false;
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(1);
        float near = e[0].Enemy_CurrentHp, far = e[1].Enemy_CurrentHp;
        AimAt(at);
        Program.Tap("fireButton");
        EngineLoop.RunFrames(3);
        Assert.True(drum.isDie());
        Assert.True(near - e[0].Enemy_CurrentHp >= 100 || e[0].Enemy_CurrentHp == 0);
        Assert.Equal(far, e[1].Enemy_CurrentHp);
        // The next wave (EnemyBornManager's NEWLEVEL, as endless mode sends it) puts the drum back, to be shot again.
        vp_GlobalEvent.Send(EventName.NEWLEVEL);
        Assert.True(drum.GetComponent<Collider>().enabled);
    }

    // Level 1's cannon: its tree takes the enemy nearest the cannon (when in its sight), turns the turret's barrel
    // (its down axis) to it and fires until it dies (the player fires no shot).
    [Fact]
    public void CannonFiresAtTheNearestEnemyUntilItDies()
    {
        EnemyModel[] e = Level(1, () => Veteran());
        Cannon cannon = GameObject.Find("cannon1").GetComponent<Cannon>();
        Transform barrel = cannon.m_Turrettransform;
        int aimed = 0;
        for (int i = 0; i < 150 && e[0].Enemy_CurrentHp > 0 && e[1].Enemy_CurrentHp > 0; i++)
        {
            EngineLoop.RunSeconds(1);
            // It holds one at each look: while none is in its sight, its scan sweeps the turret until one is.
            Assert.NotNull(cannon.m_scanTarget);
            // The nearest as of the cannon's scan this frame (the enemies have moved a step since).
            Transform target = cannon.m_scanTarget;
            float nearest = EnemyBornManager.Instance.GetActiveEnemys().Min(t => Vector3.Distance(t.position, cannon.transform.position));
            Assert.True(Vector3.Distance(target.position, cannon.transform.position) < nearest + 0.3f);
            Assert.True(Vector3.Distance(barrel.rotation * Vector3.down, (target.position - barrel.position).normalized) < 0.05f);
            aimed++;
        }
        Assert.True(aimed > 0);
        Assert.True(e[0].Enemy_CurrentHp == 0 || e[1].Enemy_CurrentHp == 0);
    }

    // The cannon sees in two triangles sharing the line dead ahead of its barrel: a point on that line is in sight.
    [Fact]
    public void APointOnATrianglesEdgeIsInside()
    {
        Vector2 self = new Vector2(-6, 10), ahead = new Vector2(-6, 60), left = new Vector2(-31, 53.3f), right = new Vector2(19, 53.3f);
        Vector2 target = new Vector2(-6, 18.5f);
        Assert.True(GameCommomHandle.GetInstance().CheckPointInTriangle(target, self, ahead, right) || GameCommomHandle.GetInstance().CheckPointInTriangle(target, self, left, ahead));
        Assert.False(GameCommomHandle.GetInstance().CheckPointInTriangle(new Vector2(-6, 5), self, ahead, right));
    }

    // A zombie's blast, made as AcZombieExplosion makes it (the pool's ZombieBomb, ZOMBIEEXPLOSION_CREATE) at the
    // player in level 6: it hurts the player at once and each second after, for its time (2 s); the enemies' bullets
    // hurt far less than its 400.
    [Fact]
    public void ZombieBlastHurtsEachSecondForItsTime()
    {
        Level(6, () => Veteran());
        PlayerData pd = GameObject.Find("Police").GetComponent<PlayerData>();
        ItemUseData item = new ItemUseData();
        item.Item_ID = "2101";
        item.Item_range = 3;
        item.Item_damage_lower = item.Item_damage_upper = 400;
        item.Shot_time = 2;
        GameObject bomb = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYZOMBIEBOMB, pd.transform.position, Quaternion.identity);
        vp_TargetEvent<Vector3, DamageInfo.DamageType, ItemUseData>.Send(bomb, EventName.ZOMBIEEXPLOSION_CREATE, pd.transform.position, DamageInfo.DamageType.ZombieExplosion, item);
        System.Collections.Generic.List<float> blasts = new System.Collections.Generic.List<float>();
        int hp = pd.Hero_CurHP;
        for (int i = 0; i < 5 * 30; i++)
        {
            EngineLoop.Frame();
            if (hp - pd.Hero_CurHP > 300) blasts.Add(Time.time);
            hp = pd.Hero_CurHP;
        }
        Assert.Equal(2, blasts.Count);
        Assert.Equal(1f, blasts[1] - blasts[0], 1);
    }

    // The endless battle (a player with the golden AK and big skills): a headshot kill and a skill kill count into
    // the score the HUD shows; when the player falls and gives up the revive, the endless board shows the score, the
    // headshots and the best combo, and the week's rank keeps the score.
    [Fact]
    public void EndlessBattleScoresKillsThenShowsTheBoardAndSendsTheWeekScore()
    {
        Play(() => { Veteran(901); GoldenAk(); }, "EnterGame", "InfiniteButton", "firstBattleButton");
        EngineLoop.RunSeconds(8);
        // The headshot goes to the enemy farther from the cannon (the cannon shoots the nearer).
        EnemyModel a = EnemyBornManager.Instance.GetEnemy("1"), b = EnemyBornManager.Instance.GetEnemy("2");
        Vector3 cannon = GameObject.Find("cannon1").transform.position;
        if (Vector3.Distance(a.transform.position, cannon) < Vector3.Distance(b.transform.position, cannon)) { EnemyModel t = a; a = b; b = t; }
        PlayerDataManager.GetInstance().IsAssistAim = false;
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(1);
        AimAt(a.HitPoint.transform.position);
        Program.Tap("fireButton");
        EngineLoop.RunFrames(3);
        Assert.Equal(0f, a.Enemy_CurrentHp);
        Program.Tap("BigSkill");
        EngineLoop.RunSeconds(1);
        Assert.Equal(0f, b.Enemy_CurrentHp);
        int score = (int)EndlessCalculation.Instance.TotalScore;
        Assert.True(score > 0);
        Assert.Equal(score.ToString(), Program.Find("ScoreDes(Clone)/Score").GetComponent<Text>().text);

        PlayerData pd = GameObject.Find("Police").GetComponent<PlayerData>();
        pd.ChangeHp(-pd.Hero_CurHP);
        EngineLoop.RunSeconds(3);
        Assert.True(Program.Tap("ButtonClose"));
        EngineLoop.RunSeconds(2);
        Transform board = Program.Find("resultSucessImage2").transform;
        Assert.True(board.gameObject.activeInHierarchy);
        Assert.Equal(score.ToString(), board.Find("endCounts/allCount").GetComponent<Text>().text);
        Assert.Equal("爆 头 : 1", board.Find("endCounts/headCount").GetComponent<Text>().text);
        Assert.Equal("最 多 连 续 击 杀 : " + EndlessCalculation.Instance.ComboMax, board.Find("endCounts/comboMax").GetComponent<Text>().text);
        Assert.Equal(score, (int)SaveManager.Instance.LoadRankData().m_weekScore);
    }
}
