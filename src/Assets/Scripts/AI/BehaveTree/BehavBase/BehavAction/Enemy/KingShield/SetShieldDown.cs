/*
 * Schedules the shield-slam hit. OnStart reads the radius (param_5) and damage (param_6) from the
 * current skill. OnUpdate starts an m_delay timer and succeeds at once. When the timer fires,
 * DoDamage hits the Police layer around the boss, ends a tutorial step when m_guidspecial is 2,
 * and shakes the camera if anything was hit.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class SetShieldDown : Action
    {
        [SerializeField]
        float m_delay;
        EnemyModel m_enemy;
        float m_radius;
        float m_damage;
        SharedInt m_guidspecial;

        public override void OnStart()
        {
            m_enemy = GetComponent<EnemyModel>();
            var skillid = (Owner.GetVariable("m_curSkillId") as SharedString).Value;
            m_radius = m_enemy.GetSkillFloatValue(skillid, "param_5");
            m_damage = m_enemy.GetSkillFloatValue(skillid, "param_6");
            m_guidspecial = Owner.GetVariable("m_guidspecial") as SharedInt;
        }
         
        public override TaskStatus OnUpdate()
        {
            TimerUtil.In(m_delay, DoDamage);
            return TaskStatus.Success;
        }

        void DoDamage()
        {
            DamageInfo.DamageType type = DamageInfo.DamageType.EnemyAxe;
            var info = new DamageInfo(m_enemy, type, transform,m_damage);
            // A mask with only the Police layer bit set, so nothing on other layers can be
            // damaged.
            int mask = 1 << Layers.Police;
            BattleUtil.AttackOneScope(info, m_radius, mask, 0.01f);
            // The tutorial step is marked done whether or not the hit landed.
            if (m_guidspecial.Value == 2)
            {
                vp_GlobalEvent.Send(EventName.LEVEL1_GUID_OVER);
                SaveManager.Instance.SetGuidSpecial("guid_boss_1_1_1");
            }
            // Read after AttackOneScope has run with this info; the shake uses strength 2 at the
            // boss position.
            if (info.Hit != null)
            {
                vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 2, transform.position);
            }
        }
    }
}
