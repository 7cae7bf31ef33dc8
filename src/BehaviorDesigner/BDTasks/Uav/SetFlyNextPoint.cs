/*
 * Advances the flying enemy to the next waypoint of the shared m_allTarget list, cycling back to
 * the start. The new point is written to m_nextTarget and to the enemy model's NextTarget.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    public class SetFlyNextPoint : Action
    {

       SharedVec3List m_allTarget;
        SharedVector3 m_nextTarget;
        EnemyModel m_enemyModel;

        public override void OnAwake()
        {

            m_allTarget = Owner.GetVariable("m_allTarget")as SharedVec3List;
            m_nextTarget = Owner.GetVariable("m_nextTarget") as SharedVector3;
            m_enemyModel = GetComponent<EnemyModel>();

        }
        
        public override TaskStatus OnUpdate()
        {
            GetNextPoint();

            return TaskStatus.Success;
        }



        void GetNextPoint()
        {
            // IndexOf uses exact Vector3 equality, so a current target that is not exactly a list
            // entry gives -1 and restarts at point 0.
            int index = m_allTarget.Value.IndexOf(m_nextTarget.Value);

            if (index == -1)
            {
                index = 0;
            }
            else
            {
                // Example: with 3 points, index 2 wraps to 0 and index 0 moves to 1. The list must
                // not be empty, or the lookup below throws.
                index = index >= (m_allTarget.Value.Count - 1) ? 0 : (index + 1);
            }
          
            
            m_nextTarget.Value = m_allTarget.Value[index];
            
            Owner.SetVariableValue("m_nextTarget", m_nextTarget.Value);

            m_enemyModel.NextTarget = m_nextTarget.Value;
        }
    }

}
