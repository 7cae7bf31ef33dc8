/*
 * Answers the global "PlayerGun" query with this GameObject when m_tag equals 1, and with null
 * otherwise.
 */
using UnityEngine;

public class PlayerGun : MonoBehaviour
{

    public float m_tag;

	// Use this for initialization
	void Awake ()
	{
	    vp_GlobalEventReturn<GameObject>.Register("PlayerGun", GetPlayerGun);
	}

    void OnDestroy()
    {
        vp_GlobalEventReturn<GameObject>.Unregister("PlayerGun", GetPlayerGun);
    }

    GameObject GetPlayerGun()
    {
        if (this.m_tag == 1)
        {
            return gameObject;
            
        }
        return null;
    }
}
