/*
 * Holds static effect tables that map an effect id to a Resources path. Each table is built the
 * first time its property is read and reused afterwards. EnemyEffctSheet feeds EffectOnEnemy and
 * BossEffctSheet feeds EffectOnBoss. EffectSheet is a flat id-to-path dictionary that repeats the
 * boss paths for "dust", "shield" and "warn".
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 敌人特效表
/// </summary>
internal static class EnemyEffectSheet
{
    private static IList<EnemyEffectItem> m_enemyeffectSheet;
    private static IList<EnemyEffectItem> m_bosseffectSheet;

    /// <summary>
    /// 敌人特效表
    /// </summary>
    public static IList<EnemyEffectItem> EnemyEffctSheet
    {
        get
        {
            // Built once; later reads return the same list, so items a caller adds stay visible to
            // every other reader.
            if (m_enemyeffectSheet == null)
            {
                m_enemyeffectSheet = new List<EnemyEffectItem>();
                // "wudi" is the id that EffectOnEnemy toggles.
                m_enemyeffectSheet.Add(new EnemyEffectItem { Id = "wudi", Path = "effect/ef_Wudi" });
            }

            return m_enemyeffectSheet;
        }
    }

    public static IList<EnemyEffectItem> BossEffctSheet
    {
        get
        {
            if (m_bosseffectSheet == null)
            {
                m_bosseffectSheet = new List<EnemyEffectItem>();
                m_bosseffectSheet.Add(new EnemyEffectItem { Id = "dust", Path = "effect/ef_King_shieldatk555" });
                m_bosseffectSheet.Add(new EnemyEffectItem { Id = "shield", Path = "effect/ef_King_Down_idle" });
                // "warn" is the id that EffectOnBoss aims and hides after 2 s.
                m_bosseffectSheet.Add(new EnemyEffectItem { Id = "warn", Path = "effect/ef_King_Axe_Warn" });
            }
            return m_bosseffectSheet;
        }
    }

    private static IDictionary<string, string> m_effectSheet;
    public static IDictionary<string, string> EffectSheet
    {
        get
        {
            if (m_effectSheet == null)
            {
                // Keys must be unique, because a repeated key would throw on Add during the first
                // read.
                m_effectSheet = new Dictionary<string, string>();
                m_effectSheet.Add("shieldatk", "effect/ef_King_shieldatk");
                m_effectSheet.Add("shieldatkwarn", "effect/ef_shoulei_yujing_lvse");
                m_effectSheet.Add("cowboyranshaoping", "effect/ef_Cowboy_ranshaoping");
                m_effectSheet.Add("warn", "effect/ef_King_Axe_Warn");
                m_effectSheet.Add("cowboyzadi", "effect/ef_cowboy_zadiyanwu");

                m_effectSheet.Add("zombiehit02", "effect/ef_M_zombie_sheild@hit02");

                m_effectSheet.Add("dust", "effect/ef_King_shieldatk555");
                m_effectSheet.Add("shield", "effect/ef_King_Down_idle");
            }
            return m_effectSheet;
        }
    }
}
