/*
 * Drives the sell dialog for the selected item: each time it is enabled it takes the selection
 * from ItemManager, resets the amount to one and redraws. changeSellNum keeps the amount within
 * the owned count and updates the price text. sell hands the amount to ItemManager, which grants
 * the gold.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemSell : MonoBehaviour
{
    private Text m_txtItemName;
    private Text m_txtNum;
    private Image m_imgQuality;
    private Image m_imgItem;
    private Text m_txtPrice;
    private Text m_txtSellNum;
    private int m_itemId;
    private ObscuredInt m_sellNum;

    void Awake()
    {
        // Texts and images are found by scene-wide object names, so these objects must exist and
        // be active when Awake runs.
        m_txtPrice = GameObject.Find("TextItemPrice").GetComponent<Text>();
        m_txtNum = GameObject.Find("TextItemNum").GetComponent<Text>();
        m_txtItemName = GameObject.Find("TextSellName").GetComponent<Text>();
        m_imgItem = GameObject.Find("ImageSellItem").GetComponent<Image>();
        m_imgQuality = GameObject.Find("ImageSellQuality").GetComponent<Image>();
        m_txtSellNum = GameObject.Find("TextSellNum").GetComponent<Text>();
        m_sellNum = 1;
    }

    void OnEnable()
    {
        m_itemId = ItemManager.instance.getCurrentItemId();
        m_sellNum = 1;
        UpdateUi();
    }

    private void UpdateUi()
    {
        // Nothing is drawn when no item is selected or before Awake has found the texts.
        if (m_itemId <= 0 || m_txtItemName == null)
        {
            return;
        }
        int price = (int)m_sellNum * items.Instance().getIntById(m_itemId + "", "items_sell");
        m_txtPrice.text = price.ToString();
        m_txtItemName.text = items.Instance().getById(m_itemId.ToString(), "items_name");
        m_txtNum.text = ItemManager.instance.getCurrentItemNum().ToString();
        m_txtSellNum.text = m_sellNum.ToString();

        m_imgItem.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_itemId);
        m_imgQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, m_itemId);
    }

    public void sell()
    {
        ItemManager.instance.sell((int)m_sellNum);
    }
    //出售数量改变
    public void changeSellNum(int opType)
    {
        // opType 0 sets the amount to all owned, 1 adds one up to the owned count, and 2 removes
        // one down to one; owning 5 at a price of 20, stepping up from 4 gives 5 and a price of
        // 100.
        switch (opType)
        {
            case 0:
                m_sellNum = ItemManager.instance.getCurrentItemNum();
                break;
            case 1:
                if ((int)m_sellNum < ItemManager.instance.getCurrentItemNum())
                {
                    m_sellNum++;
                }
                break;
            case 2:
                if ((int)m_sellNum > 1)
                {
                    m_sellNum--;
                }
                break;
        }
        m_txtSellNum.text = m_sellNum.ToString();
        int price = (int)m_sellNum * items.Instance().getIntById(m_itemId + "", "items_sell");
        m_txtPrice.text = price.ToString();
    }
}
