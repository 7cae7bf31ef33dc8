/*
 * Behavior-tree action that ties a loaded kidnapper to its hostage. It sets the hostage's
 * m_aiState to 1 and its KidnapGO to this GameObject, and stores the hostage's GameObject in this
 * tree's SurrenderGo.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Kidnap")]
    public class kidnapInit : Action
    {
        private EnemyModel m_enemyModel;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            // Until the model reports Loaded, the task fails without touching the hostage.
            if(m_enemyModel.Loaded)
            {
                int kidnapID = GameModeManager.Instance.GetKidnapId(m_enemyModel.ID);
                if (kidnapID > 0)
                {
                    EnemyModel surrenderMdl = EnemyBornManager.Instance.GetPeople(kidnapID.ToString());
                    if (surrenderMdl != null)
                    {
                        surrenderMdl.BehaviorTree.SetVariableValue("m_aiState", 1);
                        // SurrenderInit on the hostage reads KidnapGO in its OnStart to find this
                        // kidnapper.
                        surrenderMdl.BehaviorTree.SetVariableValue("KidnapGO", gameObject);
                        Owner.SetVariableValue("SurrenderGo", surrenderMdl.gameObject);
                        return TaskStatus.Success;
                    }
                }
            }

            return TaskStatus.Failure;
        }
    }
}
