/*
 * Keeps the running score for an endless run. Each enemy-death event adds that enemy's points,
 * multiplied by a headshot bonus, plus a combo term. It also counts headshots and tracks the
 * highest combo. A SETSCORE event can overwrite the total at any time. Both events are registered
 * in Awake and removed in OnDestroy, which then passes the total, truncated to an int, to
 * RankManager. Instance points to whichever component awoke last.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class EndlessCalculation:MonoBehaviour {

    private static EndlessCalculation m_instance;
    private ObscuredFloat m_totalScore;
    private ObscuredFloat m_killScore;
    private ObscuredInt m_headCount;
    private ObscuredInt m_comboMax;

    public static EndlessCalculation Instance
    {
        get
        {
            return m_instance;
        }
    }
    public ObscuredFloat TotalScore
    {
        get
        {
            return m_totalScore;
        }
    }

    public ObscuredInt HeadCount
    {
        get
        {
            return m_headCount;
        }
    }
    public ObscuredInt ComboMax
    {
        get
        {
            return m_comboMax;
        }
    }

    void Awake()
    {
        m_instance = this;
        m_totalScore = 0;
        m_killScore = 0;
        vp_GlobalEvent<EnemyModel, int, int>.Register(EventName.ENEMYDEAD_SHOW2, EventEnemyDead);
        vp_GlobalEvent<int>.Register(EventName.SETSCORE, SetScore);
    }
    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SETSCORE, SetScore);
        vp_GlobalEvent<EnemyModel, int, int>.Unregister(EventName.ENEMYDEAD_SHOW2, EventEnemyDead);

        if (VipManage.GetInstance().GetIsBuyVip())
        {
            // VIP buyers get a 10% bonus before truncation, e.g. 1000 becomes 1100 and 1234.5 is
            // sent as 1357.
            m_totalScore = m_totalScore + m_totalScore * 0.1f;

        }
        RankManager.Instance.SetPlayerScore((ObscuredInt)(int)m_totalScore);
    }

    private void SetScore(int score)
    {
        m_totalScore = score;
    }

    private void EventEnemyDead(EnemyModel model, int head, int count)
    {
        // Overwritten on every kill with that enemy's point value; it is not a running sum.
        m_killScore = enemy.Instance().getIntById(model.enemy_ID, "enemy_points");
        ObscuredFloat headScorebouns = 1;
        if (head == 1)
        {
            m_headCount++;
            headScorebouns = 1.5f;
        }
        // Keeps the highest combo count seen, not the latest one.
        m_comboMax = Mathf.Max(m_comboMax, count);

        //总得分加怪物分数：排行榜得分
        //整局游戏中杀敌分数为
        //怪物分数 x 爆头加成(150%)
        //+连击次数x 20
        ObscuredFloat totalKilled = m_killScore * headScorebouns + 20 * count;
        vp_GlobalEvent<EnemyModel, int, float>.Send(EventName.SCORE_SHOW, model, head, totalKilled);
        // Example: an enemy worth 100, a headshot and combo 3 give 100*1.5 + 20*3 = 210. The int
        // cast drops fractions before adding, so a 33-point headshot with no combo adds 49, not
        // 49.5.
        m_totalScore = m_totalScore + (int)totalKilled;

    }

}
