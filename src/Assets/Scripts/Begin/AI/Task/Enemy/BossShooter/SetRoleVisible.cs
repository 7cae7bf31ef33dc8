/*
 * Hides or shows the enemy by moving it 1000 units along the world up axis. The move happens only
 * when a scene object named m007_sqs that has a SkinnedMeshRenderer is found, and the task
 * succeeds either way.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using Time = UnityEngine.Time;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class SetRoleVisible : Action
    {
        
        private global::EnemyModel m_enemyModel;

        [SerializeField]
        public bool IsShowRole = false;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<global::EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            // GameObject.Find searches active objects by name on every update; an inactive or
            // missing object means no move is made.
            GameObject model = GameObject.Find("m007_sqs");
            if (model)
            {
                SkinnedMeshRenderer sm = model.GetComponent<SkinnedMeshRenderer>();
                if (sm)
                {
                    if (IsShowRole)
                    {
                        m_enemyModel.gameObject.transform.position += Vector3.up * 1000.0f;
                    }
                    else
                    {
                        m_enemyModel.gameObject.transform.position -= Vector3.up * 1000.0f;
                    }
                }
            }
            return TaskStatus.Success;
        }
    }
}
