/*
 * Drives a popup that sells the player's current special bullet item for gold. Start finds its
 * widgets by scene-wide name, gets the player data through a global event and fills the widgets
 * from the bullet item. The buy button either opens the gold-purchase popup or sends the buy event
 * and deducts gold, and both paths close the popup by removing the parent object. The check box
 * flips a flag kept in PlayerDataManager and shows its tick image only while that flag is false.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class BulletClipBuyBoard : MonoBehaviour
{
	Text m_tBulletInfo;
	Text m_tBulletNum;
	Text m_tBulletPrice;
    Image m_iCheckImage;
    Image m_bulletImage;

    bool m_IsCheckClick;

    /// <summary>
    /// Only alpha differs, so m_Hide makes the tick image fully transparent instead of disabling
    /// it.
    /// </summary>
    Color m_Show = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    Color m_Hide = new Color(1.0f, 1.0f, 1.0f, 0.0f);

	float m_price;

    PlayerData m_PlayerData;

    void Awake()
    {
    }

    void OnDestroy() 
    {
    }

	// Use this for initialization
	void Start ()
	{
        // GameObject.Find searches the whole scene, so these names must not be shared by other
        // active objects, and a missing one makes .transform throw.
        Transform tCheckImage = GameObject.Find("CheckImage").transform;
        m_iCheckImage = tCheckImage.GetComponent<Image>();

		Transform tBuyInfo = GameObject.Find("buySuccessText").transform;
		m_tBulletInfo = tBuyInfo.GetComponent<Text>();
		
		Transform tBulletNum = GameObject.Find("bulletNumText").transform;
		m_tBulletNum = tBulletNum.GetComponent<Text>();

		Transform tBulletPrice = GameObject.Find("priceText").transform;
		m_tBulletPrice = tBulletPrice.GetComponent<Text>();
        
        Transform tBulletImage = GameObject.Find("bulletImage").transform;
        m_bulletImage = tBulletImage.GetComponent<Image>();

		m_PlayerData=vp_GlobalEventReturn<PlayerData>.Send (EventName.GETPLAYERDATA);
		BuySpecialBullet (m_PlayerData.WeaponData.BulletItem);

        m_IsCheckClick = PlayerDataManager.GetInstance().IsPopBuyUI;

        UpDateUI();
	
	}

	void BuySpecialBullet(SpecialBulletItem _bulletItem)
	{
		m_tBulletInfo.text=_bulletItem.item_word.ToString();
		m_tBulletNum.text=_bulletItem.item_number.ToString();
		m_tBulletPrice.text=_bulletItem.item_price.ToString();
        m_bulletImage.sprite = IconManager.Instance.GetSpriteByImgName(_bulletItem.items_pic);

		// Cached for the deduction in BuyBulletClipClick, which truncates it to int.
		m_price = (float)_bulletItem.item_price;

	}

    public void RemoveSelf()
    {
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }

    public void BuyBulletClipClick()
    {
		// The affordability check reads item_price from player data again, while the deduction
		// below uses the cached m_price.
		if (PlayerDataManager.GetInstance().GoldMoney < m_PlayerData.WeaponData.BulletItem.item_price) {

			PopUiManager.GetInstance().ShowPopUI( PopUiManager.EN_PopType.e_ABigGold, true );
			RemoveSelf();

		} else {
			vp_GlobalEvent.Send(EventName.BUYSPECIALBULLET);

			PlayerDataManager.GetInstance().MoneyChange ((int)-m_price);

			PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
			AudioMusicManager.PlayEffectByID("UI_button");
		}
    }

    public void OnClick()
    {
        BuyBulletClipClick();
    }

    public void OnCheckClick()
    {
        m_IsCheckClick = !m_IsCheckClick;
        PlayerDataManager.GetInstance().IsPopBuyUI = m_IsCheckClick;

        if (!m_iCheckImage)
            return;

        UpDateUI();
    }

    void UpDateUI()
    {
        if (m_IsCheckClick)
            m_iCheckImage.color = m_Hide;
        else
            m_iCheckImage.color = m_Show;

    }

}
