/*
 * Plays a warning effect on the enemy target root and records a crack path in the tree. m_from is
 * the boss position. m_to lies ahead of the target along its forward axis, at the current skill's
 * param_4 distance. With no target root it fails and writes nothing.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class SetCrackWarn : Action
    {
        [SerializeField]
        string m_effId;
        [SerializeField]
        float m_delay;
        EnemyModel m_enemyModel;
        GameObject m_warnObj;
        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            Transform trans = GameModeManager.Instance.GetEnemyTargetRoot();
            if (trans != null)
            {
                PlayEffectView.Play(m_effId, m_delay, trans, Quaternion.identity);
                string skillid = (Owner.GetVariable("m_curSkillId") as SharedString).Value;
                float m_range = m_enemyModel.GetSkillFloatValue(skillid, "param_4");
                // e.g. a target at (0, 0, 10) facing +z with range 5 gives m_to (0, 0, 15).
                Vector3 targetPos = trans.position + trans.forward * m_range;
                Owner.SetVariableValue("m_to", targetPos);
                Owner.SetVariableValue("m_from", transform.position);
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
