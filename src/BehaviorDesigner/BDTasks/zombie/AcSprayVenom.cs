/*
 * Spits venom at the tree's m_aimTarget. It spawns the spray object at the enemy's hit point and
 * sends it a DOPATHHANDLE event with a path to the target at speed 30. The event carries the
 * spray's CreateZombieBomb.CreateBomb as the callback and the bomb data as its argument. With no
 * target it fails without spawning.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;
namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/zombie")]
    public class AcSprayVenom : Action
    {
        EnemyModel m_enemyModel;
        SharedTransform m_target;
        CreateZombieBomb.BombInfo m_bombinfo;
        PathHandle.PathHandleinfo m_pathInfo;
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            // The shared variable is cached once, but its Value is read on each update, so a
            // target changed later is still seen.
            m_target = Owner.GetVariable("m_aimTarget") as SharedTransform;
        }
        public override TaskStatus OnUpdate()
        {
            Transform targetTrans = m_target.Value;
            TaskStatus result = TaskStatus.Failure;
            if (targetTrans != null)
            {
                GameObject sprayGo = ResoucesLoading.Instance.Instantiate(ResoucesLoading.SPRAYVENOM);
                sprayGo.transform.position = m_enemyModel.HitPoint.transform.position;
                m_bombinfo.m_ID = m_enemyModel.enemyAI_ID;
                // position is a Vector3 value, so the path and the bomb aim at where the target
                // stood on this run, not where it moves afterwards.
                m_bombinfo.m_target = targetTrans.position;

                m_pathInfo.m_speed = 30;
                m_pathInfo.m_target = targetTrans.position;

                CreateZombieBomb dot = sprayGo.GetComponent<CreateZombieBomb>();

                vp_TargetEvent<PathHandle.PathHandleinfo, PathHandle.ArgCallback, object>.Send(sprayGo.gameObject,EventName.DOPATHHANDLE, m_pathInfo,dot.CreateBomb,m_bombinfo, vp_TargetEventOptions.DontRequireReceiver);
                result = TaskStatus.Success;
            }

            return result;
        }
    }
}
