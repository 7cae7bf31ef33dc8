/*
 * Prepares a Bust enemy's route. On start it resets m_aiState, sets up the NavMeshAgent and
 * empties the shared m_allTarget list, then returns Running until the EnemyModel reports Loaded.
 * Once the model is loaded, it fills the list from scene objects named after the model's
 * attack_pos entries, stores the final point in m_lastTarget for IsLastPoint, and turns the
 * Animator on.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;
using UnityEngine.AI;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Bust")]
    public class PointInit : Action
    {
        private NavMeshAgent m_agent;
        private global::EnemyModel m_enemyModel;
        private SharedVec3List m_allPoints;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<global::EnemyModel>();
            m_agent = GetComponent<NavMeshAgent>();
        }

        public override void OnStart()
        {
            Owner.SetVariableValue("m_aiState", 0);
            m_agent.speed = m_enemyModel.Enemy_speed;
            m_agent.radius = 0.1f;
            m_allPoints = Owner.GetVariable("m_allTarget") as SharedVec3List;
            // Clearing the list here makes InitAllPoints rebuild it each time the task starts,
            // because InitAllPoints only fills an empty list.
            m_allPoints.Value.Clear();
        }

        public override TaskStatus OnUpdate()
        {
            if (m_enemyModel.Loaded)
            {
                InitAllPoints();
                // The Animator is switched on only after the model has loaded.
                m_enemyModel.Animator.enabled = true;
                return TaskStatus.Success;
            }
            else
                return TaskStatus.Running;
        }

        private void InitAllPoints()
        {
            if (m_allPoints.Value.Count == 0)
            {
                string[] posNameArray = m_enemyModel.attack_pos;
                for (int i = 0; i < posNameArray.Length; i++)
                {
                    // Example: an attack_pos entry of A looks up the object named blindage_A. A
                    // missing object is logged and skipped, so the list can end up shorter than
                    // attack_pos.
                    string point = string.Format("{0}{1}", "blindage_", posNameArray[i]);
                    GameObject pos = GameObject.Find(point);
                    if (pos != null)
                    {
                        Vector3 posV3 = pos.transform.position;
                        m_allPoints.Value.Add(posV3);
                    }
                    else
                    {
                        LogSystem.Logger.LogError(point + " is null");
                    }
                }

                Owner.SetVariableValue("m_lastTarget", m_allPoints.Value[m_allPoints.Value.Count - 1]);
            }

        }
    }
}
