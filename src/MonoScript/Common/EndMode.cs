//模式结束处理：S1 胜利，F1 人质死亡，F2 暗杀目标逃脱

public class EndModeS1
{
    public static readonly EndModeS1 Instance = new EndModeS1();
    public int TotalCount;          //需要击杀的目标总数
    public EnemyModel m_model;      //最后击杀的目标

    /// <summary>
    /// GAMESUCESS carries no arguments, so listeners can reach the target only through this
    /// instance's m_model.
    /// </summary>
    public void SetModel(EnemyModel model)
    {
        m_model = model;
        //主角播放胜利动作，结束后弹出结算
        vp_GlobalEvent.Send(EventName.GAMESUCESS);
    }
}

public class EndModeFail
{
    public EnemyModel m_model;
    public string m_message;

    /// <summary>
    /// Stores the model and message, logs the message, then sends GAMEFAIL_NODEAD; F1 and F2 add
    /// only their own Instance, so each keeps a separate model and message.
    /// </summary>
    public void SetModel(EnemyModel model, string message)
    {
        m_model = model;
        m_message = message;
        LogSystem.Logger.Log(message);
        vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
    }
}

public class EndModeF1 : EndModeFail
{
    public static readonly EndModeF1 Instance = new EndModeF1();
}

public class EndModeF2 : EndModeFail
{
    public static readonly EndModeF2 Instance = new EndModeF2();
}
