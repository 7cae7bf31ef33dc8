/*
 * Casts the inspector integer m_status (default 1) to E_ENEMY_STATE and sets it as the enemy
 * state, always succeeding. The cast is unchecked, so an integer with no enum member is stored as
 * is.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;

    [TaskCategory("Enemy")]
    class SetActorStatus : Action
    {
        [SerializeField]
        int m_status = 1;

        EnemyModel m_enemy;

        public override void OnAwake()
        {
            m_enemy = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            m_enemy.State = (EnemyModel.E_ENEMY_STATE)m_status;
            return TaskStatus.Success;
        }
    }
}
