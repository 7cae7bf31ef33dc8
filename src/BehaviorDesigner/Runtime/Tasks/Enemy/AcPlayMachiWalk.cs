/*
 * Behavior tree action that switches to the walk clip, clears DownMask, and sets the NavMeshAgent
 * to a quarter of the enemy's speed, enabling the agent if needed. It sets no destination of its
 * own and succeeds at once.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcPlayMachiWalk : Action
    {
        EnemyModel m_enemyModel;
        Animator m_animator;
        NavMeshAgent m_agent;
        public AcPlayMachiWalk()
        {

        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            // The agent comes from the model's NavMeshAgent property rather than from GetComponent
            // as in AcMove and AcStop.
            m_agent = m_enemyModel.NavMeshAgent;
        }

        public override TaskStatus OnUpdate()
        {
            PlayWalk();
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }

        void PlayWalk()
        {
            m_animator.CrossFade("Base Layer.Walk", 0.5f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);
            // Quarter speed: an Enemy_speed of 4 gives an agent speed of 1.
            m_agent.speed = m_enemyModel.Enemy_speed / 4f;
            if (!m_agent.enabled)
            {
                m_agent.enabled = true;
            }
        }
    }
}
