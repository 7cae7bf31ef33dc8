/*
 * Creates an effect from the ID held in the shared m_effectID on this task's transform. It then
 * shows or hides that effect according to m_IsShow and succeeds on the same update.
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
    [TaskCategory("Enemy/BossShooter")]
    public class ShowEffect : Action
    {
        private global::CommomEffect m_effect;

        [SerializeField]
        public bool m_IsShow;

        [SerializeField]
        public BehaviorDesigner.Runtime.SharedInt m_effectID;

        public override void OnAwake()
        {
            // One CommomEffect instance is built for each task and reused on every update.
            m_effect = new global::CommomEffect();
        }

        public override TaskStatus OnUpdate()
        {
            m_effect.CreateEffect(transform, m_effectID.Value);
            m_effect.ShowEffect(m_IsShow, 0f);
            return TaskStatus.Success;
        }
    }
}
