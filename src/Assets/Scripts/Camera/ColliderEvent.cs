/*
 * Records which physics callback last fired on this object in m_ColliderType. m_EventHandleObj
 * isn't read in this code.
 */
using UnityEngine;
/// <summary>
/// 碰撞器事件
/// </summary>
public class ColliderEvent : MonoBehaviour
{
    //事件
    public enum ColliderEventType : int
    {
        /// <summary>
        /// T_None stays the value until the first physics callback arrives.
        /// </summary>
        T_None = 0,
        T_TrigEnter,
        T_TrigStay,
        T_TrigExit,
        T_CollEnter,
        T_CollStay,
        T_CollExit
    }

    /// <summary>
    /// Each callback overwrites the value. Stay callbacks repeat every physics step, so while
    /// contact lasts the value settles on a Stay type.
    /// </summary>
    public ColliderEventType m_ColliderType;

    public GameObject m_EventHandleObj;

    void Awake()
    {

    }
    public void OnTriggerEnter(Collider other)
    {
        m_ColliderType = ColliderEventType.T_TrigEnter;
    }

    public void OnTriggerExit(Collider other)
    {
        m_ColliderType = ColliderEventType.T_TrigExit;
    }

    public void OnTriggerStay(Collider other)
    {
        m_ColliderType = ColliderEventType.T_TrigStay;
    }

    public void OnCollisionEnter(Collision collisionInfo)
    {
        m_ColliderType = ColliderEventType.T_CollEnter;
    }

    public void OnCollisionExit(Collision collisionInfo)
    {
        m_ColliderType = ColliderEventType.T_CollExit;
    }

    public void OnCollisionStay(Collision collisionInfo)
    {
        m_ColliderType = ColliderEventType.T_CollStay;
    }
}
