/*
 * Arms the axe deadline. It runs only while m_axeTime in the tree is at or below zero: it stores
 * now plus the travel time to the target chosen by m_head, then succeeds. Otherwise it fails and
 * leaves the running deadline alone.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class SetAxeTimeBegin : Action
    {
        [SerializeField]
        int m_head = 1;
        [SerializeField]
        float m_axeTime;
        [SerializeField]
        string m_skillId;
        [SerializeField]
        string m_param;
        EnemyModel m_enemyModel;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }


        public override TaskStatus OnUpdate()
        {
            SharedFloat m_axeTime = Owner.GetVariable("m_axeTime") as SharedFloat;
            if (m_axeTime.Value <= 0f)
            {
                Transform trans = GameModeManager.Instance.GetEnemyTarget(m_head);
                float m_speed = m_enemyModel.GetSkillFloatValue(m_skillId, m_param);
                // Travel time is distance divided by the skill speed; e.g. 12 units at speed 4
                // gives 3, so m_axeTime becomes Time.time + 3, and a speed of zero gives an
                // infinite deadline.
                float realtime = Vector3.Distance(transform.position, trans.position) / m_speed;
                Owner.SetVariableValue("m_axeTime", Time.time + realtime);
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }

    }
}
