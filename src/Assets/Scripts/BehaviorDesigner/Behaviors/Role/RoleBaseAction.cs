/*
 * Base class for Behavior Designer action tasks that run on an enemy role. OnAwake caches the
 * BaseEnemy, NavMeshAgent and PathManager on the task's object. OnUpdate calls the overridable
 * PlayAction only when a BaseEnemy was found, and otherwise reports Success. Subclasses put their
 * per-tick logic in PlayAction and can use the cached agent through the two helpers.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Player {
    public class RoleBaseAction : Action {

        protected Transform m_RoleTransform;
        protected BaseEnemy m_RoleBehave;
        protected TaskStatus m_State;

        protected NavMeshAgent m_NavAgent;

        protected PathManager m_Pathmanager;

        public override void OnAwake() {
            this.m_RoleBehave = transform.GetComponent<BaseEnemy>();

            m_State = TaskStatus.Success;

            m_NavAgent = this.GetComponent<NavMeshAgent>();

            m_Pathmanager = this.GetComponent<PathManager>();
        }

        public override TaskStatus OnUpdate() {
            m_State = TaskStatus.Success;
            if (m_RoleBehave) {
                m_State = PlayAction();
            }


            return m_State;
        }

        public virtual TaskStatus PlayAction() {
            return TaskStatus.Success;
        }


        /// <summary>
        /// Requires the NavMeshAgent cached in OnAwake, so the task's object must carry one.
        /// </summary>
        public void SetNavAgendEnable(bool _value) {
            this.m_NavAgent.enabled = _value;
        }

        public void SetMoveSpeef(float _value) {
            this.m_NavAgent.speed = _value;
        }
    }
}
