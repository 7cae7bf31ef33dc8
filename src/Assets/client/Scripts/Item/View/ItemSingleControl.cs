/*
 * One tile in the item grid, showing an item's icon, quality board and count. A click makes its
 * item the selection in ItemManager, which unmarks the previously selected tile. Setting a count
 * of zero or less destroys the tile.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;



public class ItemSingleControl : MonoBehaviour, IPointerClickHandler
{
    private int m_itemId;
    private Image m_imageQuality;
    private Text m_txtItemNum;
    private Image m_imageItem;
    private Image m_imgSelected;
    private int m_itemNum = 1;
    void Awake()
    {
        m_imgSelected = transform.Find("ImageSelected").GetComponent<Image>();
        m_imgSelected.enabled = false;
        m_txtItemNum = transform.Find("Image/Text").GetComponent<Text>();
        m_txtItemNum.text = string.Empty;
    }

    public void setItemId(int id)
    {
        m_itemId = id;
        // Image references are fetched here instead of in Awake, so setItemId must run before
        // updateShow.
        m_imageItem = transform.Find("ImageItem").GetComponent<Image>();
        m_imageItem.color = new Color(255f, 255f, 255f, 255f);
        m_imageQuality = transform.GetComponent<Image>();
        m_itemNum = ItemManager.instance.getItemNumById(m_itemId);
        updateShow();
    }

    public void setSelected(bool isSelected)
    {
        m_imgSelected.enabled = isSelected;
    }

    public void setItemNum(int num)
    {
        m_itemNum = num;
        m_txtItemNum.text = m_itemNum.ToString();
        if (num <= 0)
        {
            // The sell flow relies on this to remove a sold-out tile.
            Destroy(gameObject);
        }
    }

    public void updateShow()
    {
        m_imageItem.sprite =IconManager.Instance.GetSpriteOfItemByItemId(m_itemId);
        m_imageQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem,m_itemId);
        m_txtItemNum.text = m_itemNum.ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A tile without an item id ignores clicks.
        if (m_itemId <= 0)
        {
            return;
        }
        ItemManager.instance.setCurrentItemId(m_itemId);
        m_imgSelected.enabled = true;
    }

}
