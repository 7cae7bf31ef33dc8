/*
 * Puts the boss tree's shared variables back to zero, identity or the zero vector, and always
 * succeeds. The zeroed timers matter because SetAxeTimeBegin and SetFlyTimeBegin only arm a new
 * deadline when their variable is at or below zero. The zeroed m_target makes SendFovToCam look up
 * a fresh point.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class ResetKingData : Action
    {
        public override TaskStatus OnUpdate()
        {
            Owner.SetVariableValue("m_aiState", 0);
            Owner.SetVariableValue("m_aiTime", 0f);
            Owner.SetVariableValue("m_TimeCount", 0f);
            Owner.SetVariableValue("m_inviccbleTime", 0f);
            Owner.SetVariableValue("m_axeTime", 0f);
            Owner.SetVariableValue("m_target", Vector3.zero);
            Owner.SetVariableValue("m_camRot", Quaternion.identity);
            Owner.SetVariableValue("m_to", Vector3.zero);
            Owner.SetVariableValue("m_from", Vector3.zero);
            Owner.SetVariableValue("m_flyTim", 0f);
            Owner.SetVariableValue("m_sheetTime", 0f);
            Owner.SetVariableValue("m_guidspecial", 0);
            return TaskStatus.Success;
        }
    }
}
