/*
 * Behaviour-tree action that copies onto the enemy the rotation of a scene object named
 * "blindage_" plus the last entry of the enemy's attack_pos, then returns Success on every update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
	[TaskCategory("Enemy/Bust")]
	public class FixRotation : Action
	{
        private EnemyModel m_enemyModel;
		
		public override void OnAwake()
		{
            m_enemyModel = GetComponent<EnemyModel>();
		}
		
		public override TaskStatus OnUpdate()
		{
			// For example, a last attack_pos entry of 3 gives the name "blindage_3";
			// GameObject.Find then looks for an active object with exactly that name.
			string boomName = string.Format("{0}{1}","blindage_",m_enemyModel.attack_pos[m_enemyModel.attack_pos.Length - 1]);
			GameObject boom = GameObject.Find(boomName);
	        if (!m_enemyModel.transform.rotation.Equals(boom.transform.rotation))
	        {
	            m_enemyModel.transform.rotation = boom.transform.rotation;
	        }
			return TaskStatus.Success;
		}
	}
}
