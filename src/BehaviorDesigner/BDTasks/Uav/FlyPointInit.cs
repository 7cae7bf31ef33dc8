/*
 * Prepares a flying enemy's patrol. Each start clears the shared m_allTarget list, resets ammo to
 * the magazine size and sets m_aiState to 0. The update then rebuilds the waypoint list from the
 * enemy's attack_pos entries, seeds m_nextTarget and enables the animator.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Uav")]
    public class FlyPointInit : Action
    {
        EnemyModel m_enemyModel;
        SharedVec3List m_allPoints;

        /// <summary>
        /// Distance behind each blindage object, measured along that object's own back direction,
        /// at which a waypoint is placed.
        /// </summary>
        private float m_back_distance = 1.5f;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();

            m_allPoints = Owner.GetVariable("m_allTarget") as SharedVec3List;
        }

        public override void OnStart()
        {
            m_allPoints.Value.Clear();
            Owner.SetVariableValue("m_currentBulletCount", (int)m_enemyModel.WeaponData.Weapon_magazine_size);
            Owner.SetVariableValue("m_aiState", 0);
        }
        public override TaskStatus OnUpdate()
        {
            InitAllPoints();

            m_enemyModel.Animator.enabled = true;
            TaskStatus taskStatus = TaskStatus.Success;

            return taskStatus;
        }

        void InitAllPoints()
        {
            // The guard skips work only when points already exist; because OnStart clears the
            // list, it is rebuilt on every start.
            if (m_allPoints.Value.Count == 0)
            {
                string[] arrVal = m_enemyModel.attack_pos;
                for (int i = 0; i < arrVal.Length; i++)
                {
                    string bname = string.Format("{0}{1}", "blindage_", arrVal[i]);
                    GameObject blindage = GameObject.Find(bname);
                    // Example: a blindage at (0,0,0) with no rotation gives the point (0,0,-1.5).
                    Vector3 pos = blindage.transform.position + (blindage.transform.rotation * (Vector3.back * m_back_distance));
                    m_allPoints.Value.Add(pos);
                }
                // Seeding with the last point means SetFlyNextPoint's wrap rule sends the enemy to
                // point 0 first.
                Owner.SetVariableValue("m_nextTarget", m_allPoints.Value[m_allPoints.Value.Count - 1]);
            }
        }


    }
}
