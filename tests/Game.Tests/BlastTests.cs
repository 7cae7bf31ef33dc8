using UnityEngine;
using Xunit;

public class BlastTests
{
    // The game started as the host starts it, driven by taps: title, then the given buttons, a second apart.
    static void Play(params string[] taps)
    {
        TestSupport.NewGame();
        Program.Boot();
        EngineLoop.LoadSceneNow("TitleScene");
        EngineLoop.RunFrames(30);
        foreach (string tap in taps)
        {
            Assert.True(Program.Tap(tap), tap);
            EngineLoop.RunFrames(30);
        }
    }

    // Level 1 from the map, its first wave spawned at the spawn points.
    static EnemyModel[] Level1()
    {
        Play("EnterGame", "SceneButton", "level_1", "battleStart", "itemBattleButton");
        EngineLoop.RunFrames(120);
        return new[] { EnemyBornManager.Instance.GetEnemy("1"), EnemyBornManager.Instance.GetEnemy("2") };
    }

    // The player's view turned to a point, as dragging the aim does.
    static void AimAt(Vector3 p)
    {
        Transform root = GameObject.Find("CameraRoot").transform;
        root.rotation = Quaternion.LookRotation(p - Camera.main.transform.position);
    }

    // The player's RPG, aimed at one enemy and fired as its action states do (RoleController.RPGAim, RPGFire):
    // the blast hurts that enemy and the one 4 m from it, within the RPG's range.
    [Fact]
    public void RpgBlastHurtsTheEnemiesWithinItsRange()
    {
        EnemyModel[] e = Level1();
        AimAt(e[0].BodyPoint[0].transform.position);
        RoleController role = GameObject.Find("Police").GetComponent<RoleController>();
        role.RPGAim();
        EngineLoop.RunFrames(3);
        role.RPGFire();
        EngineLoop.RunFrames(30);
        Assert.Equal(0f, e[0].Enemy_CurrentHp);
        Assert.Equal(0f, e[1].Enemy_CurrentHp);
    }

    // The big skill (as its button sends it): six bombs fall before the player, each blast reaching the item's range.
    [Fact]
    public void BigSkillBombsHurtTheEnemies()
    {
        EnemyModel[] e = Level1();
        vp_GlobalEvent.Send(EventName.RELEASSKILL);
        EngineLoop.RunFrames(20);
        Assert.Equal(0f, e[0].Enemy_CurrentHp);
        Assert.Equal(0f, e[1].Enemy_CurrentHp);
    }

    // Level 1's cannon: its tree takes the enemy nearest the cannon, turns the turret's barrel (its down axis) to it
    // and fires the cannon's gun.
    [Fact]
    public void CannonTakesTheNearestEnemyTurnsToItAndFires()
    {
        EnemyModel[] e = Level1();
        Cannon cannon = GameObject.Find("cannon1").GetComponent<Cannon>();
        Assert.Same(e[1].transform, cannon.m_scanTarget);
        Transform barrel = cannon.m_Turrettransform;
        Assert.True(Vector3.Distance(barrel.rotation * Vector3.down, (e[1].transform.position - barrel.position).normalized) < 0.01f);
        Assert.Contains(ResoucesLoading.Instance.GetComponentsInChildren<Transform>(true), t => t.name == "PlayerGunBullet");
    }

    // A zombie's blast, made as AcZombieExplosion makes it (the pool's ZombieBomb, ZOMBIEEXPLOSION_CREATE): it hurts
    // the player within its range at once and each second after, for its time.
    [Fact]
    public void ZombieBlastHurtsEachSecondForItsTime()
    {
        Level1();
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
}
