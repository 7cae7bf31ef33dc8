/*
 * Plants a timed bomb on the enemy. It opens a countdown view keyed by the enemy's name, spawns
 * the Bomb prefab at the first body point, and connects the countdown's start and timeout
 * callbacks to the bomb's flash and explosion. If the enemy dies first, the ENEMYDEAD event hides
 * the bomb and closes the countdown.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Enemy;
using UnityEngine;
using Time = UnityEngine.Time;
using TaskStatus = BehaviorDesigner.Runtime.Tasks.TaskStatus;
using Tasks = BehaviorDesigner.Runtime.Tasks;
using LogSystem;


namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Bust")]
    public class PlantBomb : Action
    {
        private global::EnemyModel m_model;
        private global::BombModel m_bombModel;
        private GameObject m_tempGo;
        private global::CountDownView m_view;

        public override void OnAwake()
        {
            m_model = GetComponent<global::EnemyModel>();
        }

        /// <summary>
        /// Handler for the enemy's death event. It unregisters itself, so it runs at most once per
        /// registration.
        /// </summary>
        private void Close(global::EnemyModel model)
        {
            m_bombModel.gameObject.SetActive(false);
            global::CountDownCtrl.Instance.Close(m_model.name);
            vp_TargetEvent<global::EnemyModel>.Unregister(m_model, EventName.ENEMYDEAD, Close);
        }

        public override TaskStatus OnUpdate()
        {
            m_view = global::CountDownCtrl.Instance.Create(m_model.Item_power, m_model.HitPoint.transform.position, m_model.name);
            m_tempGo = Resources.Load<GameObject>("actor/common/Bomb");
            m_tempGo = GameObject.Instantiate(m_tempGo) as GameObject;
            m_tempGo.transform.position = m_model.BodyPoint[0].transform.position;
            m_bombModel = m_tempGo.GetComponent<global::BombModel>();
            m_bombModel.SetModel(m_model);

            m_view.m_onTimeStart += m_bombModel.OpenFlash;
            m_view.m_onTimeover += m_bombModel.OpenExplode;
            // The registration is tied to this enemy only, so the deaths of other enemies do not
            // touch this bomb.
            vp_TargetEvent<global::EnemyModel>.Register(m_model, EventName.ENEMYDEAD, Close);

            return TaskStatus.Success;
        }
    }
}
