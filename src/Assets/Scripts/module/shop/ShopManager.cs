/*
 * Declares the shop's goods record, with UGoodData pairing one record with a sort ID, and a shop
 * component. While enabled, the component listens for MAINMENUBACK aimed at its own transform and
 * answers it by calling MainFunc.back.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGoodData
{
    public int sortID;
    public ShopManager.GoodInfor data;
}

/// <summary>
/// 商店模块
/// </summary>
public class ShopManager : MonoBehaviour
{
    public struct GoodInfor
    {
        public int goodId;                                      //商品Id
        public GameDefine.EN_GoodType goodType;                  //商品类型
        public string goodName;                                   //商品名
        public string goodDescribe;                               //描述
        public string goodIcon;                                   //图标
        public int goodDiscount;                                  //折扣
        public bool goodHaveNum;                                  //拥有数量
        public int goodLv;
        public int starLv;
        public BuyManager.EN_KindType kindsId;
        public string typeName; //类型名
    }

    GoodInfor m_goodInfo;                                //商品信息

    void Awake()
    {
        
    }

	void Start ()
    {
	}

    void OnEnable()
    {
        // A targeted event registered on this transform reacts only to sends addressed to it;
        // OnDisable removes it to match.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromShop);
    }

    void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFromShop);
    }

    void backFromShop()
    {
        MainFunc.back();
    }

    void OnDestroy()
    {
       
    }
}
