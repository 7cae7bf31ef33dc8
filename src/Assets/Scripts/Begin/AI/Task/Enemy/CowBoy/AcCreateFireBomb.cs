/*
 * Spawns a fire bomb in the enemy's hand and sets it up from the current skill, ready for
 * AcFireFireBomb to throw. The hand transform is found by name once at wake-up. The bomb object is
 * stored on EnemyModel.m_FireBomb so the throw task can reach it. Its damage and lifetime come
 * from the skill values named by the inspector fields. All the work happens in OnStart, and the
 * update only reports Success.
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
    [TaskCategory("Enemy/CowBoy")]
    public class AcCreateFireBomb : Action
    {
        private global::EnemyModel m_enemyModel;

        private global::FireBomb m_FireBomb;

        [SerializeField]
        private string m_param = "param_4";

        [SerializeField]
        private string m_hangName = "Bip001 R Hand";

        /// <summary>
        /// Names the skill value that holds the item ID. The float is turned into a string for
        /// LoadDataById, so 1001 becomes "1001".
        /// </summary>
        [SerializeField]
        private string m_itemParam;

        private Transform m_rhand;

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<global::EnemyModel>();
            m_rhand = GetHangPoint(transform);
        }

        public override void OnStart()
        {
            m_enemyModel.m_FireBomb = global::ResoucesLoading.Instance.Instantiate(global::ResoucesLoading.ENEMYFIREBOMB, m_rhand.position, Quaternion.identity);
            m_enemyModel.m_FireBomb.transform.forward = m_enemyModel.transform.forward;
            m_FireBomb = m_enemyModel.m_FireBomb.GetComponent<global::FireBomb>();
            if (m_FireBomb == null)
            {
                m_FireBomb = m_enemyModel.m_FireBomb.AddComponent<global::FireBomb>();
            }

            global::ItemUseData itemData = new global::ItemUseData();
            SharedString id = Owner.GetVariable("m_curSkillId") as SharedString;
            float itemID = m_enemyModel.GetSkillFloatValue(id.Value, m_itemParam);
            itemData.LoadDataById(itemID.ToString());
            // Both damage bounds are scaled by the enemy's Item_power. Example: a lower of 10 and
            // an upper of 20 with a power of 1.5 become 15 and 30.
            itemData.Item_damage_lower = itemData.Item_damage_lower * m_enemyModel.Item_power;
            itemData.Item_damage_upper = itemData.Item_damage_upper * m_enemyModel.Item_power;
            float life = m_enemyModel.GetSkillFloatValue(id.Value, m_param);
            m_FireBomb.initFireBomb(m_rhand.gameObject, global::DamageInfo.DamageType.EnemyFireGround, itemData, life);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }


        /// <summary>
        /// Depth-first search for the first descendant named m_hangName. Each child is tested
        /// before its own subtree is searched, the root itself is never tested, and null is
        /// returned when nothing matches.
        /// </summary>
        private Transform GetHangPoint(Transform root)
        {
            //deep-first search

            int count = root.childCount;
            for (var i = 0; i < count; i++)
            {
                Transform child = root.GetChild(i);
                if (string.Equals(m_hangName, child.name))
                {
                    return child;
                }
                else
                {
                    Transform result = GetHangPoint(child);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
            return null;
        }
    }
}
