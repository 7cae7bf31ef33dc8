/*
 * Controls the boss panel: it supplies the BossKingBlood bar lazily, shows or hides the panel, and
 * flashes the Axe child for two seconds.
 */
using UnityEngine;

public class BossUIMgr : MonoBehaviour
{
    Transform m_tranAxe;

    BossKingBlood m_kingBlood;

    public BossKingBlood KingBlood
    {
        get
        {
            if (m_kingBlood == null)
            {
                var bossTf = transform.Find("BossBlood");
                m_kingBlood = bossTf.GetComponent<BossKingBlood>();
                if (m_kingBlood == null)
                {
                    m_kingBlood = bossTf.gameObject.AddComponent<BossKingBlood>();
                }
            }

            return m_kingBlood;
        }
    }

    private void Awake()
    {
        // Unity runs Awake only after the panel is first active, so SetAxeEff needs the panel
        // shown at least once.
        m_tranAxe = transform.Find("Axe");
    }

    // 屠夫特效
    public void SetAxeEff()
    {
        var temp = m_tranAxe.gameObject.activeSelf;
        // A timer starts only while the axe is hidden, so repeated calls within the two seconds
        // queue no extra hides.
        if (temp == false)
        {
            m_tranAxe.gameObject.SetActive(true);
            TimerUtil.In(2f, DestroyAxe);
        }
    }

    private void DestroyAxe()
    {
        var temp = m_tranAxe.gameObject.activeSelf;
        if (temp == true)
        {
            m_tranAxe.gameObject.SetActive(false);
        }
    }

    // 显示
    public void SetVisible(bool visual)
    {
        gameObject.SetActive(visual);
    }
}
