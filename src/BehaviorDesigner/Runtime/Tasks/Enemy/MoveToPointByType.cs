/*
 * Behavior tree action that sends the enemy to m_nextTarget in one of two ways chosen in the
 * inspector. Flash teleports the transform to the point and leaves the NavMeshAgent disabled. Move
 * sets the agent to the enemy's speed, enables it and sets the destination, then succeeds without
 * waiting for arrival.
 */
using UnityEngine;
using UnityEngine.AI;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class MoveToPointByType : Action
    {
        public enum MoveType
        {
            T_Flash,        //闪现
            T_Move,          //走路
        };
        NavMeshAgent m_agent;
        EnemyModel m_enemyModel;
        SharedVector3 m_nextPoint;
        [SerializeField]
        public MoveType m_moveType;
        public MoveToPointByType()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
            m_agent = gameObject.GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            switch (m_moveType)
            {
                case MoveType.T_Flash:

                    m_nextPoint = Owner.GetVariable("m_nextTarget") as SharedVector3;   
                    m_enemyModel.transform.position = m_nextPoint.Value;
                    // The agent is enabled and given a destination at the new spot, then disabled,
                    // so it does not walk anywhere after the teleport. It stays off until a later
                    // move enables it.
                    m_agent.enabled = true;
                    m_agent.SetDestination(m_nextPoint.Value);
                    m_agent.enabled = false;
                    break;
                case MoveType.T_Move:
                // Any enum value other than T_Flash falls through to walking.
                default:
                    m_agent.speed = m_enemyModel.Enemy_speed;
                    m_agent.enabled = true;
                    m_nextPoint = Owner.GetVariable("m_nextTarget") as SharedVector3;
                    m_agent.SetDestination(m_nextPoint.Value);
                    break;

            }
            TaskStatus ret = TaskStatus.Success;
            return ret;
        }
    }
}
