/*
 * Starts the attack pacing timer in m_aniTime. If the stored value is zero or below, it stores
 * Time.time plus one shot interval taken from the weapon's fire rate and succeeds; otherwise it
 * fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using Time = UnityEngine.Time;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Cannon")]
    public class SetCannonAttackTimeBegin : Action
    {
        private global::Cannon m_canonModel;

        public override void OnAwake()
        {
            m_canonModel = GetComponent<global::Cannon>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat m_doActTimer = Owner.GetVariable("m_aniTime") as SharedFloat;
            if (m_doActTimer.Value <= 0)
            {
                // The interval is the reciprocal of Weapon_fire_rate. Example: a rate of 4 gives
                // 0.25, so at Time.time 10 the deadline is 10.25.
                float bianli = 1f / (float)m_canonModel.WeaponData.Weapon_fire_rate;
                Owner.SetVariableValue("m_aniTime", Time.time + bianli);
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
