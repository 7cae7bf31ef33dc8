/*
 * Arms the AI timer. Only while m_aiTime in the tree is at or below zero, it stores now plus a
 * duration and succeeds; otherwise it fails. The duration is random between two AI table values
 * named by m_lowtime and m_uppertime. When m_lowtime is null or empty, the fixed inspector
 * m_aiTime is used instead.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy")]
    public class SetAiTimeBegin : Action
    {
        [SerializeField]
        public float m_aiTime;
        [SerializeField]
        string m_lowtime;
        [SerializeField]
        string m_uppertime;

        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus result;
            SharedFloat m_aiTim = Owner.GetVariable("m_aiTime") as SharedFloat;
            if (m_aiTim.Value <= 0f)
            {
                // Only m_lowtime is checked, so a set m_lowtime still looks up m_uppertime too.
                // E.g. with low 2 and upper 5, a roll of 3.4 stores Time.time + 3.4.
                if (m_lowtime != null && !m_lowtime.Equals(string.Empty))
                {
                    var low_time = m_enemyModel.GetAiFloatValue(m_lowtime);
                    var upper_time = m_enemyModel.GetAiFloatValue(m_uppertime);
                    var time = Random.Range(low_time, upper_time);
                    Owner.SetVariableValue("m_aiTime", Time.time + time);
                }
                else
                {
                    var time = m_aiTime;
                    Owner.SetVariableValue("m_aiTime", Time.time + time);
                }
                result = TaskStatus.Success;
            }
            else
            {
                result = TaskStatus.Failure;
            }
            return result;
        }
    }
}
