/*
 * Behavior tree action that starts a run toward the tree's m_nextTarget. It crossfades to the run
 * clip, clears the DownMask layer, sets the NavMeshAgent to the enemy's speed, enables the agent
 * and hands it the destination. It succeeds at once and does not wait for arrival.
 */
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcMove : Action
    {
        NavMeshAgent m_agent;
        EnemyModel m_enemyModel;
        Animator m_animator;
        SharedVector3 m_nextTarget;
        public AcMove()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
            m_animator = m_enemyModel.Animator;
            m_agent = gameObject.GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            m_animator.CrossFade("Base Layer.Run", 0.1f);
            m_animator.CrossFade("DownMask.Empty0", 0.1f);

            m_agent.speed = m_enemyModel.Enemy_speed;
            // The agent must be enabled before SetDestination because AcStop and the flash move
            // disable it, and a disabled agent cannot accept a destination.
            m_agent.enabled = true;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_agent.SetDestination(m_nextTarget.Value);
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
