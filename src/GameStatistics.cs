/// <summary>
/// Keeps per-run battle counters in static fields that any caller can add to and that MissionInfo
/// reads when checking objectives. Kill and headshot additions also add to the player's lifetime
/// totals, save them, add to daily data and report to UDActMgr. Grenade and healing-item additions
/// report to UDActMgr only, and crate and RPG counts stay in memory. ResetData clears the counters
/// between runs.
/// </summary>
public class GameStatistics
{
    static bool m_killAllEnemy = false;
    static int m_killEnemyCount = 0;
    static int m_maxCommboCount = 0;
    static int m_hitHeadCount = 0;
    static int m_grenadeHitHeadCount = 0;
    static int m_snipeHitHeadCount = 0;
    static int m_addHPHitHeadCount = 0;
    static int m_rpgHitHeadCount = 0;
    static int m_MACHI_HitHeadCount = 0;
    static int m_crateCount = 0;
    static int m_hpPercent = 0;
    static int m_costTime = 0;
    static int m_grenadeCount = 0;
    static int m_hpItemCount = 0;
    static int m_rpgCount = 0;
    static bool m_only_weapon = false;

    public static void addKillEnemyCount(int enemyCount)
    {
        // The check uses the total from before this call's addition. So GUIDE_START with 15 goes
        // out on every call made once more than 10 kills are already counted: at 10 kills, adding
        // 5 sends nothing, and the next call sends it.
        if(m_killEnemyCount > 10){
            vp_GlobalEvent<int>.Send("GUIDE_START",15);
        }
        m_killEnemyCount += enemyCount;
        // 统计
        PlayerDataManager.GetInstance().P_gameData.m_KillNum += enemyCount;
        SaveManager.Instance.SaveGameData(PlayerDataManager.GetInstance().P_gameData);

        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, enemyCount);

        UDActMgr.Instance.StatisticsData(EN_CDTYPE.KillEnemy, enemyCount);
    }

    public static int GetKillEnemyCount()
    {
        return m_killEnemyCount;
    }

    public static void setOnlyUseWeapon(bool isOnly)
    {
        m_only_weapon = isOnly;
    }

    public static bool getIsOnlyWeapon()
    {
        return m_only_weapon;
    }

    public static void SetKillAllEnemy()
    {
        m_killAllEnemy = true;
    }

    public static bool GetKillAllEnemy()
    {
        return m_killAllEnemy;
    }

    public static void setMaxCommboCount(int commboCount)
    {
        // Keeps only the highest combo seen this run and saves it through SaveManager each time it
        // rises. After ResetData, any combo above 0 is saved again.
        if (commboCount > m_maxCommboCount)
        {
            m_maxCommboCount = commboCount;
            SaveManager.saveCommboNum(m_maxCommboCount);
        }
    }

    public static int GettMaxCommboCount()
    {
        return m_maxCommboCount;
    }

    public static void addCrateCount(int crateCount)
    {
        m_crateCount += crateCount;
    }

    public static int GetCrateCount()
    {
        return m_crateCount;
    }

    public static void addHitHeadCount(int hitEnemyCount, int enemyType)
    {
        m_hitHeadCount += hitEnemyCount;
        // Every headshot counts toward the total. The enemy types below also feed their own
        // counter, and any other type adds to the total only.
        if(enemyType == (int)EnemyModel.E_ENEMY_TYPE.CURE)
        {
            m_addHPHitHeadCount += hitEnemyCount;
        }
        else if (enemyType == (int)EnemyModel.E_ENEMY_TYPE.SNIPE)
        {
            m_snipeHitHeadCount += hitEnemyCount;
        }
        else if (enemyType == (int)EnemyModel.E_ENEMY_TYPE.GRENADE)
        {
            m_grenadeHitHeadCount += hitEnemyCount;
        }
        else if (enemyType == (int)EnemyModel.E_ENEMY_TYPE.RPG)
        {
            m_rpgHitHeadCount += hitEnemyCount;
        }
        else if (enemyType == (int)EnemyModel.E_ENEMY_TYPE.MACHI)
        {
            m_MACHI_HitHeadCount += hitEnemyCount;
        }
        // 统计
        PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += hitEnemyCount;
        SaveManager.Instance.SaveGameData(PlayerDataManager.GetInstance().P_gameData);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot,hitEnemyCount);

        UDActMgr.Instance.StatisticsData(EN_CDTYPE.HeadShoot, hitEnemyCount);
    }

    public static int GetHitHeadCount()
    {
        return GetHitHeadCount(3);
    }

    /// <summary>
    /// Maps a mission type code to a headshot counter, using the same codes MissionInfo uses for
    /// headshot objectives: 3 total, 5 GRENADE, 6 SNIPE, 13 CURE, 14 RPG, 16 MACHI. Any other code
    /// gives 0.
    /// </summary>
    public static int GetHitHeadCount(int missionType)
    {
        if (missionType == 3)
        {
            return m_hitHeadCount;
        }
        else if(missionType == 5)
        {
            return m_grenadeHitHeadCount;
        }
        else if(missionType == 6)
        {
            return m_snipeHitHeadCount;
        }
        else if(missionType == 13)
        {
            return m_addHPHitHeadCount;
        }
        else if(missionType == 14)
        {
            return m_rpgHitHeadCount;
        }
        else if (missionType == 16)
        {
            return m_MACHI_HitHeadCount;
        }
        return 0;
    }

    public static void setHpPercent(int hpPercent)
    {
        m_hpPercent = hpPercent;
    }

    public static int GetHpPercent()
    {
        return m_hpPercent;
    }

    /// <summary>
    /// MissionInfo reads a cost time of 0 as never set, so a time objective cannot pass until this
    /// is called with a nonzero value.
    /// </summary>
    public static void setCostTime(int time)
    {
        m_costTime = time;
    }

    public static int GetCostTime()
    {
        return m_costTime;
    }

    public static void addGreanadeCount(int grenadeCount)
    {
        m_grenadeCount += grenadeCount;

        UDActMgr.Instance.StatisticsData(EN_CDTYPE.Grenade, grenadeCount);
    }

    public static int GetGreanadeCount()
    {
        return m_grenadeCount;
    }

    public static void addHpItemCount(int hpItemCount)
    {
        m_hpItemCount += hpItemCount;

        UDActMgr.Instance.StatisticsData(EN_CDTYPE.CureBag, hpItemCount);
    }

    public static int GetHpItemCount()
    {
        return m_hpItemCount;
    }

    public static void addRPGCount(int rpgCount)
    {
        m_rpgCount += rpgCount;
    }

    public static int GetRPGCount()
    {
        return m_rpgCount;
    }

    /// <summary>
    /// Clears every counter and flag except m_only_weapon, which keeps its value until
    /// setOnlyUseWeapon is called again.
    /// </summary>
    public static void ResetData()
    {
        m_killAllEnemy = false;
        m_killEnemyCount = 0;
        m_maxCommboCount = 0;
        m_hitHeadCount = 0;
        m_grenadeHitHeadCount = 0;
        m_snipeHitHeadCount = 0;
        m_addHPHitHeadCount = 0;
        m_rpgHitHeadCount = 0;
        m_MACHI_HitHeadCount = 0;
        m_crateCount = 0;
        m_hpPercent = 0;
        m_costTime = 0;
        m_grenadeCount = 0;
        m_hpItemCount = 0;
        m_rpgCount = 0;
    }
}
