/*
 * Heals its enemy when the ADDENEMYHP event is sent to this GameObject. It also shows a cure
 * effect, spawned at start as an inactive child placed at the enemy's HitPoint.
 */
using UnityEngine;

public class CureEnemy : MonoBehaviour {
    public GameObject m_curePrefeb = null;

    private GameObject m_cureObj;
    private EnemyModel m_enemyModel;



    void Start () {
        vp_TargetEvent<float>.Register(gameObject, EventName.ADDENEMYHP, AddHp);
        m_enemyModel = this.gameObject.GetComponent<EnemyModel>();

        m_cureObj = (GameObject)Instantiate(m_curePrefeb, m_enemyModel.HitPoint.transform.position, this.transform.rotation);
        m_cureObj.transform.parent = transform;
        m_cureObj.SetActive(false);


          
    }


    void AddHp(float hpp)
    {
        // hpp is a fraction of max HP, capped at the maximum: with enemy_HP 200, current 150 and
        // hpp 0.5, the result 150+100=250 is clamped to 200.
        m_enemyModel.Enemy_CurrentHp = Mathf.Min(m_enemyModel.enemy_HP, m_enemyModel.Enemy_CurrentHp + m_enemyModel.enemy_HP*hpp);
        m_cureObj.SetActive(true);
    }


    void OnDestroy()
    {
        vp_TargetEvent<float>.Unregister(gameObject, EventName.ADDENEMYHP, AddHp);
    }
}
