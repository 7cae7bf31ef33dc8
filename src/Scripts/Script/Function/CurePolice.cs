/*
 * Shows a healing effect on the player when SKILLADDHP fires. Start creates the effect once at the
 * player's HitPoint, hidden and parented here. AddHp only activates it, and OnDestroy unregisters
 * the handler.
 */
using UnityEngine;

/// <summary>
/// Function : 回血技能
/// </summary>
public class CurePolice : MonoBehaviour {

    public GameObject m_curePrefeb;
    private GameObject m_cureObj;

	void Start () {
        PlayerData curData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

        vp_GlobalEvent.Register(EventName.SKILLADDHP, AddHp);

        m_cureObj = GameObject.Instantiate(m_curePrefeb,curData.HitPoint.transform.position,transform.rotation) as GameObject;
        m_cureObj.SetActive(false);
        m_cureObj.transform.parent = transform;
    }

    void AddHp()
    {
        m_cureObj.SetActive(true);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.SKILLADDHP, AddHp);
    }
 
}
