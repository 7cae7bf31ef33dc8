/*
 * Copies the position of the enemy target chosen by m_head (default 2) into m_rpg_target, or fails
 * when there is none. The stored value is a snapshot and does not follow the target.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAiRpgTarget : Action
    {
        [SerializeField]
        int m_head = 2;

        public override TaskStatus OnUpdate()
        {
            Transform trans = GameModeManager.Instance.GetEnemyTarget(m_head);
            // Unity's bool conversion also treats a destroyed Transform as missing.
            if (trans)
            {
                Owner.SetVariableValue("m_rpg_target", trans.position);
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }

}
