/*
 * Behavior tree action that announces a melee hit. It sends HAND_ATTACK to listeners on this
 * GameObject, broadcasts SHOW_ZOMBIE_ATTACK globally with the model and the attack id read from
 * m_attactId, and then succeeds.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcHandAttack : Action
    {
        private EnemyModel m_enemyModel;

        public AcHandAttack()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = gameObject.GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret = TaskStatus.Success;
            SharedInt m_attactId = Owner.GetVariable("m_attactId") as SharedInt;
            // DontRequireReceiver lets the event go out even when nothing on the object listens
            // for it.
            vp_TargetEvent<object>.Send(gameObject, EventName.HAND_ATTACK, m_enemyModel, vp_TargetEventOptions.DontRequireReceiver);
            vp_GlobalEvent<EnemyModel, int>.Send(EventName.SHOW_ZOMBIE_ATTACK, m_enemyModel, m_attactId.Value);
            return ret;
        }
    }
}
