/*
 * Plays a named Animator state on the enemy by cross-fading into it on each update of the task.
 * The Animator is read once in OnAwake from the EnemyModel on the same object, so that model must
 * already hold its Animator when the tree wakes.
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
    [TaskCategory("Enemy")]
    public class CrossFadeAnimByName : Action
    {
        public string m_AnimName;
        /// <summary>
        /// Passed to Animator.CrossFade as the normalized transition duration, which is a fraction
        /// of the state's length rather than seconds.
        /// </summary>
        public float m_TransitionTime;
        private global::EnemyModel m_enemyModel;
        private Animator m_animator;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<global::EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }

        public override TaskStatus OnUpdate()
        {
            m_animator.CrossFade(m_AnimName, m_TransitionTime);
            return base.OnUpdate();
        }
    }
}
