/*
 * Announces a zombie melee attack for the configured hand after m_delay seconds, sending the enemy
 * and the hand through SHOW_ZOMBIE_ATTACK. The task itself succeeds immediately.
 */
using System;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/ZombieShield")]

    internal class SetZombieAttack : Action
    {
        [SerializeField]
        Hand m_hand;

        [SerializeField]
        float m_delay = 0;

        /// <summary>
        /// The hand is sent as its int value: None 0, RightHand 1, LeftHand 2, Max 3.
        /// </summary>
        enum Hand
        {
            None,
            RightHand,
            LeftHand,
            Max,
        }


        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TimerUtil.In(m_delay,DoTask);
            return TaskStatus.Success;
        }

        private void DoTask()
        {
            vp_GlobalEvent<EnemyModel, int>.Send(EventName.SHOW_ZOMBIE_ATTACK, m_enemyModel, (int)m_hand);
        }
    }

}
