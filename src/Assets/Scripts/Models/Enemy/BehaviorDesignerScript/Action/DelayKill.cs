/*
 * Kidnapper-side behavior-tree action that links this enemy with its hostage. It looks up the
 * hostage through the kidnap ID registered for this enemy, turns to face it, sets the hostage's
 * m_aiState to 2 and sends the hostage a WHOKIDNAP event carrying this enemy. It then spawns a
 * countdown just above the hostage's hit point, keyed by this enemy's name. When that countdown
 * reports time over, SendPeopleDead sends ENEMYDEAD to the hostage. The task succeeds only when
 * the kidnap ID is positive and the hostage is found.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Kidnap")]
    public class DelayKill : Action
    {
        int m_kidnapID;
        public EnemyModel m_peopleTrans;
        private EnemyModel m_enemyModel;
        private CountDownView m_view;
        //初始化  
        public override void OnAwake()
        {
            m_peopleTrans = null;
            m_view = null;
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // The kidnap ID is read again on every tick; zero or a negative value means no hostage
            // is assigned, so the task fails.
            m_kidnapID = GameModeManager.Instance.GetKidnapId(m_enemyModel.ID);
            if (m_kidnapID > 0)
            {
                m_peopleTrans = EnemyBornManager.Instance.GetPeople(m_kidnapID.ToString());
                if (m_peopleTrans != null)
                {
                    this.transform.LookAt(m_peopleTrans.transform);
                    m_peopleTrans.BehaviorTree.SetVariableValue("m_aiState", 2);
                    vp_TargetEvent<EnemyModel, int>.Send(m_peopleTrans, EventName.WHOKIDNAP, m_enemyModel, 2, vp_TargetEventOptions.DontRequireReceiver);
                    m_view = CountDownCtrl.Instance.Create(m_enemyModel.Item_power, m_peopleTrans.HitPoint.transform.position + Vector3.up * 0.5f, m_enemyModel.name);
                    // SendPeopleDead removes this subscription after it runs.
                    m_view.m_onTimeover += SendPeopleDead;
                    return TaskStatus.Success;
                }
                return TaskStatus.Failure;
            }
            return TaskStatus.Failure;
        }
        private void SendPeopleDead()
        {
            vp_TargetEvent<EnemyModel>.Send(m_peopleTrans, EventName.ENEMYDEAD, m_peopleTrans, vp_TargetEventOptions.DontRequireReceiver);
            m_view.m_onTimeover -= SendPeopleDead;
        }
    }
}
