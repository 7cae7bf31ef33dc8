/*
 * A trigger companion for a Cannon set in the inspector. Start picks the opposing layer as the
 * target type, and trigger exits remove the leaving object from the cannon's shared target list.
 */
using UnityEngine;

public class CannonScan : MonoBehaviour
{

    public GameObject m_CannonObj;

    private Cannon m_cannon;

    public int m_CannonTargetType;

	void Awake()
    {
        if (m_CannonObj)
        {
            m_cannon = m_CannonObj.GetComponent<Cannon>();
        }
	}

	void OnDestroy()
    {
		
	}

	void Start()
    {
        // Cannon.Awake sets CannonType before any Start runs. Layers other than Enemy and Police
        // leave the target type unchanged.
        if (m_cannon.CannonType == Layers.Enemy)
        {
            m_CannonTargetType = Layers.Police;
        }
        else if (m_cannon.CannonType == Layers.Police)
        {
            m_CannonTargetType = Layers.Enemy;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
    }

    public void OnTriggerExit(Collider other)
    {
        if (m_cannon.m_AllTargets.Count > 0)
        {
            for (int i = 0; i < m_cannon.m_AllTargets.Count; i++)
            {
                if (m_cannon.m_AllTargets[i] != null)
                {
                    // Matches by instance ID of the collider's root object, so a hit on any child
                    // collider removes the enemy's entry.
                    if (ColliderCache.Instance.GetRoot(other.gameObject).GetInstanceID() == m_cannon.m_AllTargets[i].gameObject.GetInstanceID())
                    {
                        m_cannon.m_AllTargets.RemoveAt(i);
                    }
                }
            }
        }
    }

    public void OnTriggerStay(Collider other)
    {
    }

   
}
