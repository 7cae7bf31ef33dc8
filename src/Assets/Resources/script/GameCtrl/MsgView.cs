/*
 * Drives a popup that sells one item for diamonds. Start finds its widgets by scene-wide name and
 * reads the saved check-box state. It then loads the item from the items and item_use tables under
 * the fixed id 901, which overwrites any data received earlier through the CreateBuyTips target
 * event. With enough diamonds, a purchase sends the BUYITEMS event, grants the item and deducts
 * the price. With too few, it opens the diamond gift popup with a one-item KindsInfo and
 * SuccessBuy as the callback. Both paths close the popup by removing the parent object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuyItemTips : MonoBehaviour
{
    public delegate void Callback();
    public delegate void ArgCallback(object args);
	public struct ItemData
	{
		public int m_ID;
		public int m_Type;
		public int m_Qulity;//品质
		public int m_Num;
		public string m_Name;
		public string m_Des;
		public int m_PriceType;
		public int m_Price;
		public string m_Image;
	}

	Text m_tDescribe;
	Text m_tNum;
	Text m_tPrice;
	Image m_iCheckImage;
	Image m_iImage;

	bool m_IsCheckClick;

	Callback m_CallBack;
	ArgCallback m_ArgCallBack;

	ItemData m_item;

	void Awake()
	{
		// Registration here and the Unregister in OnDestroy must use the same object, event name
		// and handler.
		vp_TargetEvent<ItemData>.Register(gameObject,"CreateBuyTips",CreateBuyTips);
	}

	void OnDestroy() 
	{
		vp_TargetEvent<ItemData>.Unregister(gameObject,"CreateBuyTips",CreateBuyTips);
	}
	void CreateBuyTips(ItemData _item)
	{
		m_item = _item;

	}

    void Start()
    {

        Transform tDescribe = GameObject.Find("buyDescribeText").transform;
        m_tDescribe = tDescribe.GetComponent<Text>();

        Transform tNum = GameObject.Find("NumText").transform;
        m_tNum = tNum.GetComponent<Text>();

        Transform tPrice = GameObject.Find("priceText").transform;
        m_tPrice = tPrice.GetComponent<Text>();

        Transform tImage = GameObject.Find("itemImage").transform;
        m_iImage = tImage.GetComponent<Image>();

        m_IsCheckClick = PlayerDataManager.GetInstance().IsPopBuyUI;

		initData ();
    }

	/// <summary>
	/// The picture comes from the items table and the other fields from item_use. m_Qulity and
	/// m_PriceType are left unset.
	/// </summary>
	void initData()
	{
		m_item.m_ID = 901;
		m_item.m_Image = items.Instance().getById("901", "items_pic");
		m_item.m_Des = item_use.Instance().getById("901","item_describe");
		m_item.m_Num = item_use.Instance().getIntById("901","item_nub");
		m_item.m_Name = item_use.Instance().getById("901","item_name");
		m_item.m_Price = item_use.Instance().getIntById("901","item_price");
		m_item.m_Type = item_use.Instance().getIntById("901","item_type");

		UpDateUI();
	
	}

    public void OnClick()
    {
        BuyClick();
    }

    void BuyClick()
    {
        if (PlayerDataManager.GetInstance().Diamonds < m_item.m_Price)
        {
			List<GameDefine.ObjectInfo> showObjList = new List<GameDefine.ObjectInfo>();
			GameDefine.ObjectInfo nineGold = new GameDefine.ObjectInfo();
			nineGold.objectType = GameDefine.EN_ObjectType.ObjectItem;
			nineGold.objectId = m_item.m_ID;
			nineGold.objectNum = m_item.m_Num;
			showObjList.Add(nineGold);
			
			// Built by hand instead of read from the goods table, with e_Skill1 as the kind and
			// the item's price in diamonds.
			BuyManager.KindsInfo showInfo = new BuyManager.KindsInfo();
			showInfo.goodUnit = GameDefine.EN_UnitType.UnitDiamond;
			showInfo.goodPrice = m_item.m_Price;
			showInfo.objList = showObjList;
			showInfo.kindId = BuyManager.EN_KindType.e_Skill1;
			PopUiManager.GetInstance().ShowDiamondGift(ref showInfo, SuccessBuy);
            RemoveSelf();   
        }
        else
        {
			// The BUYITEMS event is sent before the item is granted and the diamonds are deducted.
			SuccessBuy();
			GameDefine.ObjectInfo obj = new GameDefine.ObjectInfo ();
			obj.objectType = GameDefine.EN_ObjectType.ObjectItem;
			obj.objectId = m_item.m_ID;
			obj.objectNum = m_item.m_Num;
			AddObjectManager.Instance.AddObjectByObjectInfo (obj);
			PlayerDataManager.GetInstance().DiamondsChange(-m_item.m_Price);
            RemoveSelf();
        }
    }

    void SuccessBuy()
    {
        vp_GlobalEvent.Send(EventName.BUYITEMS);
    }

    public void OnCheckClick()
    {
        // The flag is kept in PlayerDataManager, and Start reads it back when the popup next
        // opens.
        m_IsCheckClick = !m_IsCheckClick;
        PlayerDataManager.GetInstance().IsPopBuyUI = m_IsCheckClick;

        if (!m_iCheckImage)
            return;

        UpDateUI();
    }

    void UpDateUI()
    {
        m_tDescribe.text = m_item.m_Des.ToString();
        m_tNum.text = m_item.m_Num.ToString();
        m_tPrice.text = m_item.m_Price.ToString();

        m_iImage.sprite = IconManager.Instance.GetSpriteByImgName(m_item.m_Image);

    }


    public void RemoveSelf()
    {
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }

}
