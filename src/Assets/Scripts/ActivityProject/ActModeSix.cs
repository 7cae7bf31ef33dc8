//任务列表活动, 同模板四
public class ActModeSix : ActModeFour
{
    public override void Awake()
    {
        base.Awake();
        // Set after base Awake, which has just set mode 4.
        m_modeID = 6;
    }
}
