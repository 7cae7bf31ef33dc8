//在线奖励状态
public enum EN_ACTIVITYSTATE
{
    UnBegin = 0,    //未开始
    Begin,          //计时中
    CanGet,         //可领取
    GetOver,        //已领取
}
