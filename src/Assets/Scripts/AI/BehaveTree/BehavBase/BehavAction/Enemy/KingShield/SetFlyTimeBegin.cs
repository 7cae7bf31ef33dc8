/*
 * Arms the fly timer. OnStart reads the duration from the current skill's table value named by
 * m_param, re-reading it on each task start. OnUpdate stores now plus that duration in m_flyTim
 * and succeeds only while the timer is at or below zero. Otherwise it fails, so a running timer is
 * never restarted.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class SetFlyTimeBegin : Action
    {
        [SerializeField]
        string m_param;
        EnemyModel m_enemyModel;
        float m_flyTime;

        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            string skillid = (Owner.GetVariable("m_curSkillId") as SharedString).Value;
            m_flyTime = m_enemyModel.GetSkillFloatValue(skillid, m_param);
        }
         
        public override TaskStatus OnUpdate()
        {
            SharedFloat m_flyTim = Owner.GetVariable("m_flyTim") as SharedFloat;
            if (m_flyTim.Value <= 0f)
            {
                Owner.SetVariableValue("m_flyTim", Time.time + m_flyTime);
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
