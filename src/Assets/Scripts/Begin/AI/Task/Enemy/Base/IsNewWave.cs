/*
 * Condition that fires once for each new enemy wave. The tree's m_wave variable remembers the last
 * wave seen, and on each update it is compared with EnemyBornManager.LastWave.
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
    [TaskCategory("Enemy")]
    public class IsNewWave : Conditional
    {
        private SharedInt m_wave = 0;
        public override void OnAwake()
        {
            m_wave = Owner.GetVariable("m_wave") as SharedInt;
            // Recording the current wave at wake-up keeps the first check from treating the wave
            // that is already running as new.
            Owner.SetVariableValue("m_wave", global::EnemyBornManager.LastWave);
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            // Example: a stored 2 and a LastWave of 3 give Success and store 3, so the next update
            // fails until LastWave rises again.
            if (m_wave.Value < global::EnemyBornManager.LastWave)
            {
                Owner.SetVariableValue("m_wave", global::EnemyBornManager.LastWave);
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
