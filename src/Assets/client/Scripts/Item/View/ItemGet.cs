/*
 * Fills the item source panel for one item with its icon, quality board, owned count and name,
 * then adds one prefab row for each level id in the item's items_get entry. setData stores the id
 * and redraws. When the first id is -1, the item's text description is shown instead of rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemGet : MonoBehaviour
{
    private Image m_imgQuality;
    private Image m_imgItem;
    private Text m_txtItemName;
    private Text m_txtItemNum;

    private Text m_txtItemGetDescribe;
    private int m_itemId;
    public GameObject m_itemGetPrefab;


    void Awake()
    {
        m_imgQuality = transform.Find("Panel/ImageItemColorGet").GetComponent<Image>();
        m_imgItem = transform.Find("Panel/ImageItemColorGet/ImageItemGet").GetComponent<Image>();
        m_txtItemName = transform.Find("Panel/TextItemNameGet").GetComponent<Text>();
        m_txtItemNum = transform.Find("Panel/TextItemNumGet").GetComponent<Text>();
        m_txtItemGetDescribe = transform.Find("Panel/Panel/TextItemGetDescribe").GetComponent<Text>();

        // The description starts hidden and empty; UpdateUi shows it only for items with no source
        // levels.
        m_txtItemGetDescribe.text = string.Empty;
        m_txtItemGetDescribe.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (ItemManager.instance.getCurrentItemId() > 0)
        {
        }
    }
    public void setData(int itemId)
    {
        m_itemId = itemId;
        UpdateUi();
    }

    private void UpdateUi()
    {
        m_txtItemGetDescribe.gameObject.SetActive(false);
        m_txtItemGetDescribe.text = string.Empty;
        m_imgQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, m_itemId);
        m_imgItem.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_itemId);
        m_txtItemNum.text = ItemManager.instance.getItemNumById(m_itemId).ToString();
        m_txtItemName.text = items.Instance().getById(m_itemId.ToString(), "items_name");

        GameObject panelGet = GameObject.Find("PanelItemGet");
        int[] levelIds = ItemManager.instance.getItemGetLevels(m_itemId);
        int actionIndex = 0;
        for (int i = 0; i < levelIds.Length; i++)
        {

            // -1 ends the list, so any ids after it are ignored.
            if (levelIds[i] == -1)
            {
                break;
            }
            // Rows are placed 70 units apart going down, so the third row sits at y = -140.
            GameObject itemGetProduce = Instantiate(m_itemGetPrefab, new Vector3(0, -70 * actionIndex, 0), Quaternion.identity) as GameObject;
            itemGetProduce.GetComponent<ItemSingleGet>().setlevelId(levelIds[i]);
            itemGetProduce.transform.SetParent(panelGet.transform, false);
            actionIndex++;
        }
        // Past four rows the panel grows to 70 units per row, so six rows give a height of 420.
        if (actionIndex > 4)
        {
            panelGet.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(580, actionIndex * 70);
        }
        //预留获取渠道
        if (levelIds[0] == -1)
        {
            m_txtItemGetDescribe.gameObject.SetActive(true);
            m_txtItemGetDescribe.text = items.Instance().getById(m_itemId.ToString(), "items_get_word");
        }
    }
}
