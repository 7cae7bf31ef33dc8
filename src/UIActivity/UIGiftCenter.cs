/*
 * Defines the gift record and the list entry that shows it. UIGiftItem caches its name text and
 * selection highlight in Awake, and Refresh stores the gift and shows its name. Select and
 * CancelSelect only toggle the highlight, which starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using SimpleJSON;

public class UDGift
{
    public int m_id;
    public string m_name;
    public string m_pic;
    public string m_describe;
    public string m_anglePic;
    public int m_goodsID;
}

public class UIGiftItem : MonoBehaviour
{
    public UDGift m_data;
    private Transform m_trans;
    private Text m_nameText;
    private GameObject m_selectGo;

    void Awake()
    {
        m_trans = transform;
        m_nameText = m_trans.Find("NameText").GetComponent<Text>();
        m_selectGo = m_trans.Find("Select").gameObject;
        m_selectGo.SetActive(false);
    }

    public void Refresh(UDGift gift)
    {
        m_data = gift;

        m_nameText.text = gift.m_name;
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
