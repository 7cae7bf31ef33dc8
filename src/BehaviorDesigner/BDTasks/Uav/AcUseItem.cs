/*
 * Uses the enemy's current item, identified by GetItemValue. Item id 402 just succeeds, id 403
 * heals every living, damaged enemy within m_radius, and any other id fails. The heal path scans
 * the Enemy layer with an overlap sphere, and the parent EnemyModel of each hit collider is sent a
 * random amount through the ADDENEMYHP event.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    public class AcUseItem : Action
    {
        private EnemyModel m_enemyModel;

        [SerializeField]
        private float m_radius = 100;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            int itemId = m_enemyModel.GetItemValue();
            // Any item id other than 402 or 403 falls through and leaves the result at Failure.
            TaskStatus taskStatus = TaskStatus.Failure;

            switch (itemId)
            {
                case 402:
                    taskStatus = TaskStatus.Success;
                    break;

                case 403:
                    //生命值添加
                    bool haveLifeAdd = DoCure();
                    // The task fails when no enemy in range needed healing.
                    if (!haveLifeAdd)
                    {
                        taskStatus = TaskStatus.Failure;
                    }
                    else
                    {
                        taskStatus = TaskStatus.Success;
                    }
                    break;
                default:
                    break;
            }

            return taskStatus;
        }


        /// <summary>
        /// Heals e only when its HP is above zero and its ratio to enemy_HP is below 1. The amount
        /// is drawn between the caster's item damage bounds, not e's, and the event is sent without
        /// requiring a receiver.
        /// </summary>
        private bool AddHp(EnemyModel e)
        {
            bool haveAddHp = false;

            if (e.Enemy_CurrentHp > 0 && e.Enemy_CurrentHp / e.enemy_HP < 1)
            {
                haveAddHp = true;

                float cureValue = UnityEngine.Random.Range(m_enemyModel.ItemData.Item_damage_lower, m_enemyModel.ItemData.Item_damage_upper);

                vp_TargetEvent<float>.Send(e.gameObject, EventName.ADDENEMYHP, cureValue, vp_TargetEventOptions.DontRequireReceiver);
            }
            return haveAddHp;
        }


        private bool DoCure()
        {
            bool haveAddHp = false;
            Collider[] colliders = Physics.OverlapSphere(this.transform.position, this.m_radius, 1 << Layers.Enemy);

            for (int i = 0; i < colliders.Length; i++)
            {
                EnemyModel enemy = colliders[i].GetComponentInParent<EnemyModel>();
                // AddHp is called before the || so every enemy in range is healed; with the
                // operands swapped, short-circuiting would stop healing after the first success.
                haveAddHp = AddHp(enemy) || haveAddHp;
            }

            return haveAddHp;
        }

    }

}
