/*
 * Stores the position of enemy target 1 in m_target and succeeds, or fails and stores nothing when
 * there is no target. It also shows a warning effect where a ray from the boss's hit point,
 * pointing toward the boss's own position, meets an enemy blocker within 10 units.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class SetTargetWarn : Action
    {
        EnemyModel m_enemyModel;

        Transform m_head;
        public override void OnAwake()
        {
            m_enemyModel = transform.GetComponent<EnemyModel>();
            m_head = m_enemyModel.HitPoint.transform;
        }

        public override TaskStatus OnUpdate()
        {
            Transform trans = GameModeManager.Instance.GetEnemyTarget(1);
            if (trans != null)
            {
                Owner.SetVariableValue("m_target", trans.position);
                ShowWarn();
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
        void ShowWarn()
        {
            // The ray starts at the hit point and points toward the agent's transform position,
            // not toward the target.
            Vector3 copyDir = transform.position - m_head.position;
            Ray ray = new Ray(m_head.position, copyDir.normalized);
            RaycastHit hit;
            // With no blocker within 10 units no warning is shown, but the task still succeeds.
            bool isHit = Physics.Raycast(ray, out hit, 10, Layers.Mask.EnemyBlockers);
            if (isHit)
            {
                var hitPos = hit.point;
                Transform muzzle = GameModeManager.Instance.GetEnemyTarget(3);
                PlayEffectView.Play("warn", 2, hitPos, muzzle);
            }
        }
    }
}
