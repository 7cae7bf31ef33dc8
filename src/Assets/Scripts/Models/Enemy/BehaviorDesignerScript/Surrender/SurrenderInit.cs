/*
 * Hostage-side action that follows its kidnapper's events. OnAwake subscribes to WHOKIDNAP on this
 * enemy, and OnStart takes the kidnapper from the KidnapGO variable. When WHOKIDNAP arrives with
 * state 2, it records the sender, listens for that kidnapper's ENEMYDEAD and copies 2 into
 * m_aiState. ENEMYDEAD then sets m_aiState to 3, closes the countdown keyed by the kidnapper's
 * name and removes both subscriptions.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Surrender")]
    public class SurrenderInit : Action
    {
        private EnemyModel m_kidnapModel;
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = this.GetComponent<EnemyModel>();
            m_kidnapModel = null;
            vp_TargetEvent<EnemyModel, int>.Register(m_enemyModel, EventName.WHOKIDNAP, OnKidNap);
        }
        public override void OnStart()
        {
            SharedGameObject kidanpGo = Owner.GetVariable("KidnapGO") as SharedGameObject;
            m_kidnapModel = kidanpGo.Value.GetComponent<EnemyModel>();
        }
        private void OnKidNap(EnemyModel model, int state)
        {
            // Any other state is ignored, and the WHOKIDNAP subscription stays in place.
            if (state == 2)
            {
                m_kidnapModel = model;
                vp_TargetEvent.Register(m_kidnapModel, EventName.ENEMYDEAD, OnEnemyDead);
                this.Owner.SetVariableValue("m_aiState", state);
                vp_TargetEvent<EnemyModel, int>.Unregister(m_enemyModel, EventName.WHOKIDNAP, OnKidNap);
            }
        }
        private void OnEnemyDead()
        {
            this.Owner.SetVariableValue("m_aiState", 3);
            CountDownCtrl.Instance.Close(m_kidnapModel.name);
            vp_TargetEvent.Unregister(m_kidnapModel, EventName.ENEMYDEAD, OnEnemyDead);
            vp_TargetEvent<EnemyModel, int>.Unregister(m_enemyModel, EventName.WHOKIDNAP, OnKidNap);
        }
    }
}
