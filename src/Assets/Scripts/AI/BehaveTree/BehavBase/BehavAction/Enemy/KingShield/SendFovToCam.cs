/*
 * Sends a camera-feature begin event carrying the boss's target point, or an end event, only on
 * the first update of this task object, since ret is set and not cleared here. OnStart must run
 * first: when m_target is still the zero vector it takes the position of the blindage named after
 * the first attack position and writes it back to the tree.
 */
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskCategory("Enemy/KingShield")]
    class SendFovToCam : Action
    {
        [SerializeField]
        bool m_fovTo;

        SharedVector3 m_tar;
        bool ret;
        EnemyModel m_enemy;

        public override void OnAwake()
        {
            m_enemy = GetComponent<EnemyModel>();
        }

        public override void OnStart()
        {
            m_tar = Owner.GetVariable("m_target") as SharedVector3;
            // The zero vector serves as "no target yet"; SetAxeEnd and ResetKingData clear
            // m_target to it.
            if (m_tar.Value == Vector3.zero)
            {
                var blindagePoint = EnemyBornManager.Instance.Blindage.Find("blindage_" + m_enemy.attack_pos[0]);
                // With no matching blindage, m_target stays zero and a begin event would carry the
                // zero vector.
                if (blindagePoint == null)
                    return;
                m_tar = blindagePoint.transform.position;
                // Written back so other tasks reading m_target see the same point.
                Owner.SetVariableValue("m_target", m_tar.Value);
            }
        }
         

        public override TaskStatus OnUpdate()
        {
            if (!ret)
            {
                if (m_fovTo)
                {
                    vp_GlobalEvent<Vector3>.Send(EventName.CAMERA_FEATURE_BEGIN, m_tar.Value);
                }
                else
                {
                    vp_GlobalEvent.Send(EventName.CAMERA_FEATURE_END);
                }
                ret = true;
            }
            return TaskStatus.Success;
        }
    }



}
