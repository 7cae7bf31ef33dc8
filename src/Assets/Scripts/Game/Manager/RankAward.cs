//排行榜名次奖励
public struct ST_RANKAWARD
{
    public int m_rank;
    /// <summary>
    /// Stores one of the RankAwardState values as a plain int, 0 to 3.
    /// </summary>
    public int m_state;     //RankAwardState
    public int m_rewardID;
}

//无尽积分阶段奖励
public struct ST_POWERSTAGE
{
    public int m_id;
    public int m_point;
    /// <summary>
    /// Stores a PowerStageState value, 0 to 2.
    /// </summary>
    public int m_state;     //PowerStageState
    public int m_rewardID;
}

//奖励状态（存档为整数）
public static class RankAwardState
{
    public const int EN_Nonactivated = 0;   //未达成
    public const int EN_NoReceive = 1;      //可领取
    public const int EN_Reward = 2;         //已领取
    /// <summary>
    /// Extra to PowerStageState, which stops at 2.
    /// </summary>
    public const int EN_InValid = 3;        //无奖励
}

public static class PowerStageState
{
    public const int EN_Nonactivated = 0;
    public const int EN_NoReceive = 1;
    public const int EN_Reward = 2;
}
