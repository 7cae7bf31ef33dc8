/*
 * Behavior-tree action that heals every wounded, living enemy within m_radius of this one. The
 * heal amount is a random value in the model's item damage range, sent to each enemy as an
 * ADDENEMYHP event. The task reports Success if at least one enemy was healed and Failure
 * otherwise.
 */
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcCureEnemys : Action
    {
        EnemyModel m_enemyModel;
        bool m_cureOther;
        [SerializeField]
        private float m_radius = 100f;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus state;
            bool bSuc = DoCure();
            if (bSuc == false)
                state = TaskStatus.Failure;
            else
                state = TaskStatus.Success;
            return state;
        }

        bool AddHp(EnemyModel e)
        {
            bool bSuc = false;
            // Only living enemies below full health qualify; 40 of 100 HP gives 0.4 and is healed,
            // while 0 HP or 100 of 100 is skipped.
            if (e.Enemy_CurrentHp > 0f && e.Enemy_CurrentHp / e.enemy_HP < 1f)
            {
                bSuc = true;
                // Each healed enemy gets its own random amount between the healer's item damage
                // lower and upper bounds.
                float cure = UnityEngine.Random.Range((float)m_enemyModel.ItemData.Item_damage_lower, (float)m_enemyModel.ItemData.Item_damage_upper);
                vp_TargetEvent<float>.Send(e.gameObject, EventName.ADDENEMYHP, cure, vp_TargetEventOptions.DontRequireReceiver);
            }
            return bSuc;
        }

        bool DoCure()
        {
            bool bSuc = false;
            // Only colliders on the Enemy layer are gathered, and the caster itself can be among
            // them.
            Collider[] enemyCol = Physics.OverlapSphere(transform.position, m_radius, 1 << Layers.Enemy);
            for (int i = 0; i < enemyCol.Length; i++)
            {
                EnemyModel enemyModel = enemyCol[i].GetComponentInParent<EnemyModel>();
                // AddHp is placed before the OR so it runs for every collider instead of stopping
                // once one heal has succeeded.
                bSuc = AddHp(enemyModel) || bSuc;
            }
            return bSuc;
        }
    }
}
