/*
 * Behavior-tree action that sends the GAMESUCESS_MODE global event with this enemy's model one
 * second after it runs.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcGameSucess : Action
    {
        EnemyModel m_enemyModel;
        public override TaskStatus OnUpdate()
        {
            this.m_enemyModel = this.GetComponent<EnemyModel>();
            // The task reports Success at once, and the event fires later from the timer callback
            // using the model cached on the line above.
            TimerUtil.In(1f, new TimerUtil.Callback(this.GameSucess));
            TaskStatus state = TaskStatus.Success;
            return state;
        }

        private void GameSucess()
        {
            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, this.m_enemyModel);
        }
    }
}
