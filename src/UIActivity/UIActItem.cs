/*
 * Displays one entry in the activity list. Awake caches child objects by path and Refresh draws an
 * activity into them. While enabled, the entry redraws itself with the last activity it was given
 * whenever the player-data-change global event fires, such as after a chapter reward is claimed.
 * Select and CancelSelect only toggle the highlight, which the list view drives.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIActItem : MonoBehaviour
{
    public UDAct m_data;
    private Transform m_trans;
    private Text m_nameText;
    private GameObject m_newGo;
    private GameObject m_hotGo;
    private GameObject m_limitGo;
    private GameObject m_returnGo;
    private GameObject m_pastGo;
    private GameObject m_redGo;
    private GameObject m_selectGo;

    #region MonoBehaviour
    void Awake()
    {
        m_trans = transform;
        m_nameText = m_trans.Find("NameText").GetComponent<Text>();
        m_selectGo = m_trans.Find("Select").gameObject;
        m_newGo = m_trans.Find("New").gameObject;
        m_hotGo = m_trans.Find("Hot").gameObject;
        m_limitGo = m_trans.Find("Limit").gameObject;
        m_returnGo = m_trans.Find("Return").gameObject;
        m_pastGo = m_trans.Find("Past").gameObject;
        m_redGo = m_trans.Find("Red").gameObject;
        m_selectGo.SetActive(false);
    }

    void DataChange()
    {
        Refresh(m_data);
    }

    void OnEnable()
    {
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, DataChange);
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, DataChange);
    }
    #endregion

    public void Refresh(UDAct activity)
    {
        // Every badge is reset first because the same entry is redrawn on each data change, so
        // badges from an earlier state must not linger.
        m_newGo.SetActive(false);
        m_hotGo.SetActive(false);
        m_limitGo.SetActive(false);
        m_returnGo.SetActive(false);
        m_redGo.SetActive(false);
        m_pastGo.SetActive(false);

        m_data = activity;
        if(UDActMgr.Instance.CanOpenAct(activity))
        {
            // An open activity shows at most one badge, chosen by m_mark 1 to 4; for example,
            // m_mark 3 shows only Limit, and any other value shows none. A closed one shows only
            // Past.
            m_newGo.SetActive(m_data.m_mark == 1);
            m_hotGo.SetActive(m_data.m_mark == 2);
            m_limitGo.SetActive(m_data.m_mark == 3);
            m_returnGo.SetActive(m_data.m_mark == 4);
        }
        else
        {
            m_pastGo.SetActive(true);
        }
        
        m_nameText.text = activity.m_name;
        // The red dot depends on UDActMgr.CheckActTask, given the activity's mode.
        if(UDActMgr.CheckActTask(m_data.m_mode, m_data))
        {
            m_redGo.SetActive(true);
        }
        
    }

    public void Select()
    {
        m_selectGo.SetActive(true);
    }

    public void CancelSelect()
    {
        m_selectGo.SetActive(false);
    }
}
