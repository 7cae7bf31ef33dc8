/*
 * Behavior tree action that blends the enemy into the base-layer idle clip over 0.5 seconds,
 * clears the DownMask layer over 0.1 seconds and succeeds at once. It leaves the NavMeshAgent
 * untouched.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayIdle : Action
    {
        EnemyModel m_enemyModel;
        Animator m_animator;
        public AcPlayIdle()
        {

        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
        }

        public override TaskStatus OnUpdate()
        {
            PlayIdle();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void PlayIdle()
        {
            m_animator.CrossFade("Base Layer.Idle", 0.5f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
        }
    }
}
