using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BlastTests
{
    // The game started as the host starts it (a saved game written first, when given), driven by taps a second apart.
    static void Play(System.Action saved, params string[] taps)
    {
        TestSupport.NewGame();
        Program.Boot();
        EngineLoop.LoadSceneNow("TitleScene");
        EngineLoop.RunFrames(30);
        if (saved != null) saved();
        foreach (string tap in taps)
        {
            Assert.True(Program.Tap(tap), tap);
            EngineLoop.RunFrames(30);
        }
    }

    // A player past the guide and the first levels, with three of each item given, as the saved game holds one.
    static void Veteran(params int[] items)
    {
        SaveManager.Instance.loadGuide(1);
        SaveManager.Instance.saveGuide(1, GlobalData.ENTERENCE_GUIDE_END + 1);
        for (int l = 1; l <= 8; l++) SaveManager.Instance.saveLevelStatus(l, 2);
        foreach (int id in items) ItemManager.instance.AddItem(id, 3);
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

    // The player's RPG in level 4 (no cannon there), aimed at one enemy, taken by its button and fired by the fire
    // button: the blast hurts that enemy and the one 4 m from it, within the RPG's range.
    [Fact]
    public void RpgBlastHurtsTheEnemiesWithinItsRange()
    {
        EnemyModel[] e = Level(4, () => Veteran(402));
        AimAt(e[1].BodyPoint[0].transform.position);
        Program.Tap("item_1");
        EngineLoop.RunSeconds(1);
        Program.Tap("fireButton");
        EngineLoop.RunSeconds(2);
        Assert.Equal(2, ItemManager.instance.getItemNumById(402));
        Assert.Equal(0f, e[0].Enemy_CurrentHp);
        Assert.Equal(0f, e[1].Enemy_CurrentHp);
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

    // Level 1's cannon: its tree takes the enemy nearest the cannon, turns the turret's barrel (its down axis) to it
    // and fires until it dies, then does the same with the next.
    [Fact]
    public void CannonFiresAtTheNearestEnemyUntilItDiesThenTheNext()
    {
        EnemyModel[] e = Level(1, () => Veteran());
        Cannon cannon = GameObject.Find("cannon1").GetComponent<Cannon>();
        Transform barrel = cannon.m_Turrettransform;
        foreach (EnemyModel target in new[] { e[1], e[0] })
        {
            Assert.Same(target.transform, cannon.m_scanTarget);
            Assert.True(Vector3.Distance(barrel.rotation * Vector3.down, (target.transform.position - barrel.position).normalized) < 0.01f);
            for (int i = 0; i < 150 * 30 && target.Enemy_CurrentHp > 0; i++) EngineLoop.RunFrames(1);
            Assert.Equal(0f, target.Enemy_CurrentHp);
            EngineLoop.RunFrames(2);
        }
    }

    // A zombie's blast, made as AcZombieExplosion makes it (the pool's ZombieBomb, ZOMBIEEXPLOSION_CREATE): it hurts
    // the player within its range at once and each second after, for its time.
    [Fact]
    public void ZombieBlastHurtsEachSecondForItsTime()
    {
        Level(1);
        PlayerData pd = GameObject.Find("Police").GetComponent<PlayerData>();
        ItemUseData item = new ItemUseData();
        item.Item_ID = "2101";
        item.Item_range = 3;
        item.Item_damage_lower = item.Item_damage_upper = 50;
        item.Shot_time = 2;
        GameObject bomb = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYZOMBIEBOMB, pd.transform.position, Quaternion.identity);
        vp_TargetEvent<Vector3, DamageInfo.DamageType, ItemUseData>.Send(bomb, EventName.ZOMBIEEXPLOSION_CREATE, pd.transform.position, DamageInfo.DamageType.ZombieExplosion, item);
        int[] hp = new int[4];
        for (int i = 0; i < 4; i++)
        {
            EngineLoop.RunFrames(2);
            hp[i] = pd.Hero_CurHP;
            EngineLoop.RunSeconds(1);
        }
        Assert.True(hp[0] < pd.HeroData1.hero_total_HP);
        Assert.True(hp[1] < hp[0]);
        Assert.Equal(hp[2], hp[3]);
    }

    // The endless battle (a player with the golden AK and big skills): a headshot kill and a skill kill count into
    // the score the HUD shows; when the player falls and gives up the revive, the endless board shows the score, the
    // headshots and the best combo, and the week's rank keeps the score.
    [Fact]
    public void EndlessBattleScoresKillsThenShowsTheBoardAndSendsTheWeekScore()
    {
        Play(() =>
        {
            Veteran(901);
            GameDefine.P_WeaponData[] weapons = PlayerDataManager.GetInstance().P_weaponData;
            weapons[0].m_weaponID = 1106001;
            SaveManager.Instance.SaveWeaponData(weapons);
        }, "EnterGame", "InfiniteButton", "firstBattleButton");
        EngineLoop.RunSeconds(8);
        EnemyModel a = EnemyBornManager.Instance.GetEnemy("1"), b = EnemyBornManager.Instance.GetEnemy("2");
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
        Assert.Equal("最 多 连 续 击 杀 : 2", board.Find("endCounts/comboMax").GetComponent<Text>().text);
        Assert.Equal(score, (int)SaveManager.Instance.LoadRankData().m_weekScore);
    }
}
