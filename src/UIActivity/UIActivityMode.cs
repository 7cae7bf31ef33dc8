/*
 * Base for activity mode panels; its Awake caches the object's GameObject and Transform.
 */
using UnityEngine;

public class UIActMode : MonoBehaviour
{
    public int m_modeID;
    public Transform m_trans;
    public GameObject m_go;

    public virtual void Awake()
    {
        m_go = gameObject;
        m_trans = transform;
    }
}
