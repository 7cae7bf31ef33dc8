//奖励领取状态
public enum EN_AWARDSTATE
{
    e_UnComplete = 0,   //未达成
    e_Complete,         //达成未领取
    e_GetAward,         //已领取
    e_Null,             //无奖励
}
