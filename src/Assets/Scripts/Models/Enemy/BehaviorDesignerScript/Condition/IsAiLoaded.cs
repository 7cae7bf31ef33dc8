/*
 * Condition that mirrors the EnemyModel's Loaded flag. It succeeds while the model is loaded and
 * fails before that, so the branches behind it wait for loading.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsAiLoaded : Conditional
    {
        private EnemyModel m_model;
        public override void OnAwake()
        {
            m_model = this.GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            if (m_model.Loaded)
            {
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
