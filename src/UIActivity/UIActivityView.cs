/*
 * Builds the activity list and shows the detail panel for the selected activity. Each enable
 * destroys the previous entries and clones the ActItem template under the grid for every open
 * activity. It then clones one for each waiting activity not already open and selects the first
 * entry. Selecting an entry, at start or by click, calls RefreshDes, which hides all seven mode
 * panels and activates and refreshes only the one numbered by the activity's m_mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIActView : MonoBehaviour
{
    /// <summary>
    /// Only clones are listed; the template is never added, so it survives each rebuild.
    /// </summary>
    private List<UIActItem> m_actList;
    private UIActItem m_curAct;
    private Transform m_trans;
    private GameObject m_actPrefab;
    private Transform m_grid;

    private Text m_desNameText;
    
    private ActModeOne m_actModeOne;
    private ActModeTwo m_actModeTwo;
    private ActModeThree m_actModeThree;
    private ActModeFour m_actModeFour;
    private ActModeFive m_actModeFive;
    private ActModeSix m_actModeSix;
    private ActModeSeven m_actModeSeven;

    #region MonoBehaviour
    void Awake()
    {
        m_trans = transform;
        m_actPrefab = m_trans.Find("ScrollRect/Grid/ActItem").gameObject;
        m_grid = m_trans.Find("ScrollRect/Grid");
        m_desNameText = m_trans.Find("DesNameText").GetComponent<Text>();
        m_actModeOne = m_trans.Find("Mode1").GetComponent<ActModeOne>();
        m_actModeTwo = m_trans.Find("Mode2").GetComponent<ActModeTwo>();
        m_actModeThree = m_trans.Find("Mode3").GetComponent<ActModeThree>();
        m_actModeFour = m_trans.Find("Mode4").GetComponent<ActModeFour>();
        m_actModeFive = m_trans.Find("Mode5").GetComponent<ActModeFive>();
        m_actModeSix = m_trans.Find("Mode6").GetComponent<ActModeSix>();
        m_actModeSeven = m_trans.Find("Mode7").GetComponent<ActModeSeven>();
        m_actList = new List<UIActItem>();
    }

    void Refresh()
    {
        // Destroy takes effect at frame end, but entries leave the list at once, so the rebuild
        // below starts from an empty list.
        while (m_actList.Count > 0)
        {
            var go = m_actList[0].gameObject;
            Destroy(go);
            m_actList.RemoveAt(0);
        }

        for(int i = 0;i < UDActMgr.Instance.m_openActList.Count;i++)
        {
            CreateActItem(UDActMgr.Instance.m_openActList[i]);
        }

        for(int i = 0;i < UDActMgr.Instance.m_waitActList.Count;i++)
        {
            // Contains compares UDAct references, so an activity held in both lists gets one
            // entry; for example, open [A, B] and waiting [B, C] give A, B, C.
            if(!UDActMgr.Instance.m_openActList.Contains(UDActMgr.Instance.m_waitActList[i]))
            {
                CreateActItem(UDActMgr.Instance.m_waitActList[i]);
            }
            
        }

        if(m_actList.Count > 0)
        {
            m_curAct = m_actList[0];
            RefreshDes(m_curAct);
            m_curAct.Select();
        }
        else if(m_curAct == null && m_actList.Count < 0)
        {
            m_curAct = null;
        }
    }

    void OnEnable()
    {
        Refresh();
    }

    void OnDisable()
    {
        if(m_curAct != null)
        { 
            m_curAct.CancelSelect();
        }
    }
    #endregion
    void CreateActItem(UDAct data)
    {
        GameObject newObj = GameObject.Instantiate<GameObject>(m_actPrefab);
        newObj.transform.SetParent(m_grid);
        // SetParent keeps the world transform by default, so local position and scale are reset to
        // sit in the grid.
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one;
        newObj.SetActive(true);
        UIActItem item = newObj.GetComponent<UIActItem>();
        // Refresh comes after SetActive(true), so the clone's Awake, which caches the child
        // references Refresh uses, has run even if the template is inactive.
        item.Refresh(data);
        m_actList.Add(item);
        // The Button is added at runtime; its handler works out the clicked entry itself instead
        // of receiving it.
        Button btn = newObj.AddComponent<Button>();
        btn.onClick.AddListener(OnClickActItem);
    }

    void OnClickActItem()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_curAct.CancelSelect();
        // A clicked Button becomes the EventSystem's selected object, which identifies the entry;
        // without a UIActItem there, m_curAct becomes null and RefreshDes does nothing.
        m_curAct = EventSystem.current.currentSelectedGameObject.GetComponent<UIActItem>();
        if(m_curAct != null)
        {
            m_curAct.Select();
        }
        RefreshDes(m_curAct);
    }

    void RefreshDes(UIActItem act)
    {
        if (act == null)
            return;
        
        m_desNameText.text = act.m_data.m_name;
        m_actModeOne.gameObject.SetActive(false);
        m_actModeTwo.gameObject.SetActive(false);
        m_actModeThree.gameObject.SetActive(false);
        m_actModeFour.gameObject.SetActive(false);
        m_actModeFive.gameObject.SetActive(false);
        m_actModeSix.gameObject.SetActive(false);
        m_actModeSeven.gameObject.SetActive(false);
        // Modes outside 1 to 7 leave every panel hidden; for example, m_mode 5 activates Mode5 and
        // refreshes it with this activity.
        switch(act.m_data.m_mode)
        {
            case 1:
                m_actModeOne.gameObject.SetActive(true);
                m_actModeOne.Refresh(act.m_data);
                break;
            case 2:
                m_actModeTwo.gameObject.SetActive(true);
                m_actModeTwo.Refresh(act.m_data);
                break;
            case 3:
                m_actModeThree.gameObject.SetActive(true);
                m_actModeThree.Refresh(act.m_data);
                break;
            case 4:
                m_actModeFour.gameObject.SetActive(true);
                m_actModeFour.Refresh(act.m_data);
                break;
            case 5:
                m_actModeFive.gameObject.SetActive(true);
                m_actModeFive.Refresh(act.m_data);
                break;
            case 6:
                m_actModeSix.gameObject.SetActive(true);
                m_actModeSix.Refresh(act.m_data);
                break;
            case 7:
                m_actModeSeven.gameObject.SetActive(true);
                m_actModeSeven.Refresh(act.m_data);
                break;
        }
    }
}
