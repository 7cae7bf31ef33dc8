/*
 * Drives the item bag screen. Awake registers the global events, caches the widgets, sizes the
 * scroll panel and fills a 6 by 6 grid of empty slot prefabs. On each enable it selects tab 0 and
 * refreshes the detail panel. Switching tabs destroys the item cells of all four ItemManager
 * dictionaries and rebuilds cells for the chosen category, or for all four laid end to end. It
 * then makes the first shown item current. UpdateUi fills the name, description, count, price and
 * icons from the items table for the current item, or clears them when no item is current. The buy
 * and use buttons route through itemGo using coded target ids.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ItemUiControl : MonoBehaviour
{
    GameObject m_itemGetUi;
    GameObject m_itemSellUi;
    public GameObject m_itemPrefab;
    Text m_txtItemName, m_txtItemNum, m_txtItemDes, m_txtItemPrice;
    Image m_imgItemQuality, m_imgItem, m_imgTypeSelected;
    Button m_btnBuy, m_btnUse, m_btnGet, m_btnSell;


    int m_curShowType;
    GameObject[] m_objTypeBtn;
    RectTransform m_panelItems;
    int m_quility;
    /// <summary>
    /// The column count of the grid, also used as the row count for the empty background: 6 * 6 =
    /// 36 slots.
    /// </summary>
    int m_numc = 6;
   
    void Awake()
    {

        vp_GlobalEvent.Register(EventName.ITEMSHOWGET, showGet);
		vp_GlobalEvent.Register(EventName.ITEMSHOWSELL, showSell);
		vp_GlobalEvent.Register(EventName.ITEMUPDATEUI,UpdateUi);
		vp_GlobalEvent.Register(EventName.ITEMSELLUPDATE,showByTyep);

        Transform thisTransform = transform;
        m_itemGetUi = thisTransform.Find("ItemGetUi").gameObject;
        m_itemGetUi.SetActive(false);
		m_itemSellUi = thisTransform.Find ("ItemSellUi").gameObject;
		m_itemSellUi.SetActive(false);
        
        m_btnBuy = thisTransform.Find("Panel/Panel/ButtonItemBuy").GetComponent<Button>();
		m_btnBuy.gameObject.SetActive(false);
        m_btnUse = thisTransform.Find("Panel/Panel/ButtonItemUse").GetComponent<Button>();
        m_btnSell = thisTransform.Find("Panel/Panel/ButtonSellShow").GetComponent<Button>();
        m_btnGet = thisTransform.Find("Panel/Panel/ButtonItemGet").GetComponent<Button>();

        m_txtItemName = thisTransform.Find("Panel/Panel/PanelItemDes/TextItemName1").GetComponent<Text>();
        m_txtItemDes = thisTransform.Find("Panel/Panel/PanelItemDes/TextItemDes1").GetComponent<Text>();
        m_txtItemPrice = thisTransform.Find("Panel/Panel/PanelPrice/TextItemPrice1").GetComponent<Text>();
        m_txtItemNum = thisTransform.Find("Panel/Panel/PanelItemDes/TextItemNum1").GetComponent<Text>();
        m_imgItem = thisTransform.Find("Panel/Panel/PanelItemDes/ImageItemQuality1/ImageItem1").GetComponent<Image>();
        // Alpha 0 hides the icon until an item is shown.
        m_imgItem.color = new Color(255,255,255,0);
        m_imgItemQuality = thisTransform.Find("Panel/Panel/PanelItemDes/ImageItemQuality1").GetComponent<Image>();
		
        m_imgTypeSelected = thisTransform.Find("Panel/PanelItemBtm/itemTypeSelected").GetComponent<Image>();
		m_objTypeBtn = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            m_objTypeBtn[i] = thisTransform.Find("Panel/PanelItemBtm/itemBtn" + (i + 1)).gameObject;
        }
		m_panelItems = thisTransform.Find("Panel/Panel/ScrollItems/PanelEmpty") as RectTransform;
        // Height 100 per row for 6 rows, giving 600.
        m_panelItems.sizeDelta = new Vector2(550, 100 * m_numc);
		m_panelItems.anchoredPosition = new Vector3(0,-100*m_numc,0);
        AddEemptyItems();
    }
    private void showAllItem()
    {
        // Categories are placed back to back, each starting at the slot after the previous one
        // ends. With 4 tactic and 3 weapon items, the weapons take slots 4 to 6 and the medals
        // start at slot 7.
        showItem(ItemManager.instance.m_dicTacticItems);
        int length = ItemManager.instance.m_dicTacticItems.Count;
        showItem(ItemManager.instance.m_dicWeaponItems, length);
        length += ItemManager.instance.m_dicWeaponItems.Count;
        showItem(ItemManager.instance.m_dicWarMedal, length);
        length += ItemManager.instance.m_dicWarMedal.Count;
        showItem(ItemManager.instance.m_dicSpecialClip,  length,true);
    }
    /// <summary>
    /// Places one cell at slot index_x: column index_x % 6, with x stepping by 92, and row index_y,
    /// with y stepping by -100. It then advances the slot and recomputes the row. For example, slot
    /// 7 lands at (92, -100), and the next row becomes 8 / 6 = 1.
    /// </summary>
    private GameObject CreateOne(ref int index_x, ref int index_y)
    {
        GameObject boardItem = (GameObject)Instantiate(m_itemPrefab,
            new Vector3((index_x % m_numc) * 92, -index_y * 100, 0),
            Quaternion.identity);
        // With worldPositionStays false, the position given to Instantiate becomes the cell's
        // local position inside the panel.
        boardItem.transform.SetParent(m_panelItems.transform, false);
        index_x = index_x + 1;
        index_y = index_x / m_numc;
        return boardItem;
    }
    /// <summary>
    /// Each ItemMember keeps a reference to its cell. destoryItems uses it to remove the cell
    /// later, and UpdateUi uses it to mark the selection.
    /// </summary>
    private void showItem(SortedDictionary<int,ItemMember> mDic, int start_x = 0, bool isShowEmpty = false)
    {
        int index_x = start_x;
        int index_y = start_x / m_numc;
        foreach (var de in mDic)
        {
            GameObject boardItem = CreateOne(ref index_x, ref index_y);
            boardItem.GetComponent<ItemSingleControl>().setItemId(de.Value.getId());
            de.Value.setControl(boardItem);
        }
    }
    /// <summary>
    /// These 36 cells are not stored anywhere. destoryAll therefore never removes them, and they
    /// stay behind the item cells.
    /// </summary>
    private void AddEemptyItems()
    {
        int index_x = 0;
        int index_y = 0 / m_numc;
        for (int i = 0; i < m_numc * m_numc; i++)
        {
            CreateOne(ref index_x, ref index_y);
        }
    }
    private void destoryAll()
    {
        destoryItems(ItemManager.instance.m_dicTacticItems);
        destoryItems(ItemManager.instance.m_dicWeaponItems);
        destoryItems(ItemManager.instance.m_dicWarMedal);
        destoryItems(ItemManager.instance.m_dicSpecialClip);
    }
    /// <summary>
    /// Destroys each item's cell and clears its reference. The ItemMember entries themselves stay
    /// in the dictionary.
    /// </summary>
    private void destoryItems(SortedDictionary<int, ItemMember> mDic)
    {
        foreach(var de in mDic)
        {
            Destroy(de.Value.getConrtol());
            de.Value.setControl(null);
        }
    }
    void OnEnable()
    {
        // The back handler is registered on every enable and removed in OnDisable, so it is active
        // only while the screen is shown.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromItem);
        changeShowType(0);
        UpdateUi();
    }
   
    public void showGet()
    {
        m_itemGetUi.SetActive(true);
        m_itemGetUi.GetComponent<ItemGet>().setData(ItemManager.instance.getCurrentItemId());
        
    }
	private void showSell()
	{
		m_itemSellUi.SetActive(true);
	}
    public void changeShowType(int type)
    {
        m_curShowType = type;
        // Moves the highlight onto the chosen tab button, 4 units higher.
        m_imgTypeSelected.transform.localPosition = m_objTypeBtn[type].transform.localPosition + new Vector3(0, 4, 0);

        showByTyep();

    }
    private void showByTyep()
    {
        // Removes the cells of every category, not just the one on screen, so a tab switch leaves
        // no stale cells behind.
        destoryAll();
        SortedDictionary<int, ItemMember> tDic = null;
        switch (m_curShowType)
        {
            case 0:
                showAllItem();
                
                // On the all tab, the current item comes from the first non-empty category, in the
                // order tactic, weapon, medal, special clip.
                if (ItemManager.instance.m_dicTacticItems.Count > 0)
                {
                    tDic = ItemManager.instance.m_dicTacticItems;
                }
                else if (ItemManager.instance.m_dicWeaponItems.Count > 0)
                {
                    tDic = ItemManager.instance.m_dicWeaponItems;
                }
                else if (ItemManager.instance.m_dicWarMedal.Count > 0)
                {
                    tDic = ItemManager.instance.m_dicWarMedal;
                }
                else
                {
                    tDic = ItemManager.instance.m_dicSpecialClip;
                }
                break;
            case 1:
                showItem(ItemManager.instance.m_dicTacticItems, 0, true);
                tDic = ItemManager.instance.m_dicTacticItems;
                break;
            case 2:
                showItem(ItemManager.instance.m_dicWeaponItems, 0, true);
                tDic = ItemManager.instance.m_dicWeaponItems;
                break;
            case 3:
                showItem(ItemManager.instance.m_dicWarMedal, 0,true);
                tDic = ItemManager.instance.m_dicWarMedal;
                break;
            case 4:
				 showItem(ItemManager.instance.m_dicSpecialClip,0,true);
                tDic = ItemManager.instance.m_dicSpecialClip;
                break;
        }

        // SortedDictionary enumerates in ascending key order, so this selects the entry with the
        // smallest key and stops.
        foreach (var v in tDic)
        {
            ItemManager.instance.setCurrentItemId(v.Value.getId());
            break;
        }
        // An empty category sets the id to 0, which UpdateUi treats as no selection.
        if (tDic.Count == 0)
        {
            ItemManager.instance.setCurrentItemId(0);
        }
    }
    public void buyGoto()
    {
        // The items_buy column holds a coded target; a negative value means there is nowhere to
        // go.
        string temNum = ItemManager.instance.getCurrentItemId().ToString();
        int  id = items.Instance().getIntById(temNum, "items_buy");
        if (id < 0)
            return;
        itemGo(id);


    }
    public void useGoto()
    {
        string temNum = ItemManager.instance.getCurrentItemId().ToString();
        int id = items.Instance().getIntById(temNum, "items_use");
        if (id < 0)
            return;
        itemGo(id);

    }
    public void itemGo(int goId)
    {
        // The tens digit picks the screen and the units digit picks the entry. For example, 51
        // gives type 5 and id 1, which opens the shop with good type 1. Type 1 opens the weapon
        // screen with arguments 0, 0.
        int type = goId / 10;
        int id = goId % 10;
        switch(type)
        {
            case 1:
                MainFunc.gotoWeapon(type - 1, 0);
                break;

            case 5:
                MainFunc.gotoShop( (GameDefine.EN_GoodType)id);
                break;
        }
    }
    void OnDisable()
    {
        m_itemGetUi.SetActive(false);

        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFromItem);
    }
    private void uiInit()
    {
        m_txtItemDes.text = string.Empty;
        m_txtItemName.text = string.Empty;
        m_txtItemNum.text = string.Empty;
        m_txtItemPrice.text = string.Empty;
        m_imgItem.color = new Color(255, 255, 255, 0);
        m_imgItemQuality.sprite = IconManager.Instance.GetSpriteByImgName("contianer_bag_normal");
        m_btnBuy.interactable = false;
        m_btnUse.interactable = false;
        m_btnSell.interactable = false;
        m_btnGet.interactable = false;

    }

    private void UpdateUi()
    {
        // An id of 0 or less means nothing is selected: the panel is cleared and all four buttons
        // are disabled.
        if(ItemManager.instance.getCurrentItemId()<=0)
        {
            uiInit();
            return;
        }
        m_btnBuy.interactable = true;
        m_btnUse.interactable = true;
        m_btnSell.interactable = true;
        m_btnGet.interactable = true;
        string lotNum = ItemManager.instance.getCurrentItemId().ToString();

        m_quility = items.Instance().getIntById(lotNum, "items_value");
        m_txtItemDes.text = items.Instance().getById(lotNum, "items_describe");
        m_txtItemName.text = items.Instance().getById(lotNum, "items_name");
        m_txtItemName.color = GetColor(m_quility);
        m_txtItemNum.text = ItemManager.instance.getCurrentItemNum().ToString();
        m_txtItemNum.color = GetColor(m_quility);
		
        m_txtItemPrice.text = items.Instance().getById(lotNum, "items_sell");
        m_imgItem.sprite = IconManager.Instance.GetSpriteOfItemByItemId(ItemManager.instance.getCurrentItemId());
        m_imgItem.color = new Color(255, 255, 255,255);
        m_imgItemQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, ItemManager.instance.getCurrentItemId());
		// Marks the current item's cell as selected. This relies on showByTyep having built a cell
		// for that item.
		ItemManager.instance.m_curItem.getConrtol().GetComponent<ItemSingleControl>().setSelected(true);
		int use = items.Instance().getIntById(lotNum,"items_use");
		int buy = items.Instance().getIntById(lotNum,"items_buy");
		// All four buttons were enabled above. A negative table value then turns off use or buy
		// for this item.
		if(use < 0)
		{
			m_btnUse.interactable = false;
		}
		if(buy < 0)
		{
            m_btnBuy.interactable = false;
		}
    }
    /// <summary>
    /// Maps the items_value quality to a text colour: 1 is green, 2 is blue, 3 is full red plus
    /// blue, and anything else is white.
    /// </summary>
    public Color GetColor(int _qulity)
    {
        Color retColor;
        switch (_qulity)
        {
            case -1:
                retColor = new Color(255, 255, 255,255);
                break;
            case 1:
                retColor = Color.green;
                break;
            case 2:
                retColor = Color.blue;
                break;
            case 3:
                retColor = new Color(255, 0, 255,255);
                break;
            default:
                retColor = new Color(255, 255, 255, 255);
                break;
        }
        return retColor;
    }
	/// <summary>
	/// Removes the four global handlers registered in Awake, so events sent after destruction no
	/// longer reach this object.
	/// </summary>
	void OnDestroy(){
		vp_GlobalEvent.Unregister(EventName.ITEMSHOWGET, showGet);
		vp_GlobalEvent.Unregister(EventName.ITEMSHOWSELL, showSell);
		vp_GlobalEvent.Unregister (EventName.ITEMUPDATEUI, UpdateUi);
		vp_GlobalEvent.Unregister (EventName.ITEMSELLUPDATE, showByTyep);
	}
    void backFromItem()
    {
        MainFunc.back();
    }
}
