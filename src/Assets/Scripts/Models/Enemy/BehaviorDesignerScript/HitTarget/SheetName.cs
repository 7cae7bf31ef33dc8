//读取数值的配置表：enemyAI表 或 boss_skill表
public enum SheetName
{
    EnemyAI,
    Skill,
}
