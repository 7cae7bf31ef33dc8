/*
 * Deals area damage around the task's transform after a configurable delay. OnUpdate schedules
 * DoDamage and succeeds at once. When DoDamage runs, it builds a DamageInfo from the shared damage
 * value, applies it within the shared radius to objects on the Police layer, and shakes the camera
 * if anything was hit.
 */
using System;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class SetRangeDamage : Action
    {
        [SerializeField]
        float m_delay = 0;
        EnemyModel m_enemy;
        public SharedFloat m_sharedRadius;
        public SharedFloat m_sharedDamage;
        [SerializeField]
        bool m_beShakeCam = true;

        public override void OnStart()
        {
            m_enemy = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {

            // The task reports Success immediately; the damage happens only when the timer fires,
            // and even with m_delay 0 it is still routed through TimerUtil.
            TimerUtil.In(m_delay, DoDamage);

            return TaskStatus.Success;
        }

        void DoDamage()
        {

            DamageInfo.DamageType type = DamageInfo.DamageType.EnemyAxe;

            // m_sharedDamage and m_sharedRadius are read when DoDamage runs rather than when it
            // was scheduled, so changes made during the delay take effect.
            DamageInfo range = new DamageInfo(m_enemy, type, this.transform, m_sharedDamage.Value);

            // The mask has only the Police layer bit set.
            int layers = 1 << Layers.Police;
            BattleUtil.AttackOneScope(range, m_sharedRadius.Value, layers, 0.01f);
            if (range.Hit != null)
            {
                if (m_beShakeCam)
                {
                    vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 2, this.transform.position);
                }
            }

        }
    }

}
