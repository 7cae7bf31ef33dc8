/*
 * Returns the CowBoy tree's shared variables to their starting values and succeeds in one update.
 * Timers, bullet counts, state and targets therefore do not carry over into the next cycle.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;

using UnityEngine;
using Time = UnityEngine.Time;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;
using LogSystem;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/CowBoy")]
    internal class ResetCowBoyData : Action
    {
        public override TaskStatus OnUpdate()
        {
            Owner.SetVariableValue("m_nextTarget", Vector3.zero);
            Owner.SetVariableValue("m_aiState", 0);
            // Zeroed timers let SetCannonAiTimeBegin and SetCannonAttackTimeBegin start new
            // deadlines, because they only start when the stored value is zero or below.
            Owner.SetVariableValue("m_aiTime", 0.0f);
            Owner.SetVariableValue("m_lastTarget", Vector3.zero);
            Owner.SetVariableValue("m_TimeCount", 0.0f);
            Owner.SetVariableValue("m_aniTime", 0.0f);
            Owner.SetVariableValue("m_currentBulletCount", 0);
            Owner.SetVariableValue("m_sheetTime", 0.0f);
            Owner.SetVariableValue("m_rpg_target", Vector3.zero);
            Owner.SetVariableValue("m_flyTim", 0.0f);
            return TaskStatus.Success;
        }
    }
}
