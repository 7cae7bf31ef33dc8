//敌人特效配置项
public class EnemyEffectItem
{
    /// <summary>
    /// Both strings stay null until assigned; there are no defaults or checks.
    /// </summary>
    public string Id;
    public string Path;
}
