/*
 * Boss action that starts a jump along a three-point DOTween path, to m_to when m_bToTar is set or
 * to m_from otherwise. It returns Success at once while the tween keeps running. The tween's
 * duration is the current skill's param_3 value, and the arc height scales with m_high.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using DG.Tweening;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/KingShield")]
    class JumpToTarget : Action
    {
        [SerializeField]
        private bool m_bToTar;
        [SerializeField]
        private float m_high;
        private EnemyModel m_enemyModel;
        public override void OnStart()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            Vector3 pos = Vector3.zero;
            if(m_bToTar)
            {
                pos = (Owner.GetVariable("m_to") as SharedVector3).Value;
            }
            else
            {
                pos = (Owner.GetVariable("m_from") as SharedVector3).Value;
            }
            string skillId = (this.Owner.GetVariable("m_curSkillId") as SharedString).Value;
            float time = m_enemyModel.GetSkillFloatValue(skillId, "param_3");
            // The apex height grows with distance. A 10-unit jump with m_high = 0.3 peaks 3 units
            // above the start height, halfway along X and Z.
            float h = Vector3.Distance(this.transform.position, pos);
            float m = h * m_high;
            Vector3[] path = new Vector3[3];
            path[0]  = this.transform.position;
            path[1] = new Vector3((this.transform.position.x + pos.x) / 2, this.transform.position.y + m, (this.transform.position.z + pos.z) / 2);
            path[2] = pos;
            string aniName = "Base Layer.jump2";
            // The jump animation is cross-faded only when it is not already the current state on
            // layer 0, so repeated calls do not restart it.
            if (!IsPlayAnimation(aniName))
            {
                m_enemyModel.Animator.CrossFade(aniName, 0.1f);
            }
            // PathType.Linear joins the three points with straight segments, so the path is two
            // lines meeting at the apex.
            transform.DOPath(path, time, PathType.Linear, PathMode.Full3D);
            return TaskStatus.Success;
        }
        /// <summary>
        /// Determines whether [is play animation] [the specified name].
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns><c>true</c> if [is play animation] [the specified name]; otherwise, <c>false</c>.</returns>
        private bool IsPlayAnimation(string name)
        {
            var info = m_enemyModel.Animator.GetCurrentAnimatorStateInfo(0);
            int hash = Animator.StringToHash(name);
            if (info.nameHash == hash)
            {
                return true;
            }
            return false;
        }
    }
}
