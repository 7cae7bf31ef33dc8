/*
 * Returns the boss shooter tree's shared variables to their starting values in a single update and
 * always succeeds. A new cycle of the tree therefore starts without targets, counters or timers
 * left over from the previous one.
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
    [TaskCategory("Enemy/BossShooter")]
    internal class ResetBossShooterData : Action
    {
        public override TaskStatus OnUpdate()
        {
            Owner.SetVariableValue("m_nextTarget", Vector3.zero);
            Owner.SetVariableValue("m_lastTarget", Vector3.zero);
            Owner.SetVariableValue("m_preTarget", Vector3.zero);
            Owner.SetVariableValue("m_currentBulletCount", 0);
            Owner.SetVariableValue("m_actionRandom", 0.0f);
            Owner.SetVariableValue("m_changeRandom", 0.0f);
            Owner.SetVariableValue("m_lastOtherTime", 0.0f);

            // m_aiState goes back to 0, the same value PointInit writes when it starts.
            Owner.SetVariableValue("m_aiState", 0);
            Owner.SetVariableValue("m_ActType", 0);
            Owner.SetVariableValue("m_TimeCount", 0.0f);
            Owner.SetVariableValue("m_ActTimes", 0);
            // Targets are cleared to Vector3.zero. AcFireFireBomb treats a zero m_rpg_target as
            // having no target, so nothing is thrown until a new target is written.
            Owner.SetVariableValue("m_rpg_target", Vector3.zero);

            Owner.SetVariableValue("m_r_aim", 0.0f);
            Owner.SetVariableValue("m_ActRandParam", 0.0f);
            Owner.SetVariableValue("m_RandomAction", 0.0f);
            Owner.SetVariableValue("m_RandomMin", 0.0f);
            Owner.SetVariableValue("m_RandomMax", 0.0f);
            Owner.SetVariableValue("m_AimTime", 0.0f);
            Owner.SetVariableValue("m_TimeCountParam", 0.0f);
            Owner.SetVariableValue("m_EnterState", 0);
            // The attack-move flag is reset to false along with the numeric values.
            Owner.SetVariableValue("m_AttackMove", false);
            return TaskStatus.Success;
        }
    }
}
