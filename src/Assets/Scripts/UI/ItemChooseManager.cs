/*
 * Drives the pre-battle item picker, which has four boards: boards 1 to 3 sell stackable items and
 * board 4 sells a random battle buff. Start reads the lock states and prices from the item_shop
 * and guide tables. Owned counts are redrawn on every enable and after each purchase. A purchase
 * succeeds when the discounted diamond price can be deducted or when the current guide step's BUFF
 * column names that board; otherwise the diamond pop-up opens. buyBuff only keeps the rolled buff
 * in fields, and setPlayerBuffStatus must be called afterwards to hand them to PlayerDataManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具选择界面
/// </summary>
public class ItemChooseManager : MonoBehaviour
{
    /// <summary>
    /// Price-type icons: RefreshPrice shows m_diamondImage when the item's out_unit is 2 and
    /// m_coinImage when it is 3.
    /// </summary>
    [SerializeField]
    private Sprite m_coinImage;
    [SerializeField]
    private Sprite m_diamondImage;
    /// <summary>
    /// Buff description text and its board, both found in Start under itemBattleButton three
    /// parents up. buyBuff writes the rolled buff name into the text, and showBuffInterface shows
    /// the board.
    /// </summary>
    private Text m_battleBuffText;
    private GameObject m_battleBuff;

    /// <summary>
    /// Last rolled buff row ID (601 and up) and its value. They stay 0 until buyBuff runs and reach
    /// the player only through setPlayerBuffStatus.
    /// </summary>
    private int m_randBuffType = 0;
    private float m_randBuffValue = 0.0f;

    private void Start()
    {
        m_battleBuff = transform.parent.parent.parent.Find("itemBattleButton/bufferBoard").gameObject;
        m_battleBuffText = transform.parent.parent.parent.Find("itemBattleButton/bufferBoard/bufferText").GetComponent<Text>();
        // Prices are filled before the lock overlays and counts are set.
        RefreshPrice();
        //道具选择开始
        vp_GlobalEvent<int>.Send("GUIDE_START", 35);

        // Boards 1 to 4 map to LevelLockManager interface IDs 11, 4, 7 and 2. The grey overlay is
        // hidden only for unlocked boards and is otherwise left as placed in the scene.
        for(int i = 1; i < 5; i++)
        {
            Transform current = transform.Find("itemChooseBoard_" + i);
            int lockID = 0;
            switch(i)
            {
                case 1:
                    lockID = 11;
                    break;
                case 2:
                    lockID = 4;
                    break;
                case 3:
                    lockID = 7;
                    break;
                case 4:
                    lockID = 2;
                    break;
                default :
                    lockID = -1;
                    break;
            }
            if (!LevelLockManager.Instance().GetInterfaceIsLock(lockID))
            {
                current.Find("greyShader").gameObject.SetActive(false);
            }
        }
        RefreshItemNum();
    }

    /// <summary>
    /// Unity calls this before Start on the first activation, so Start runs RefreshItemNum again;
    /// on later activations the counts are refreshed only here.
    /// </summary>
    private void OnEnable()
    {
        RefreshItemNum();
    }

    /// <summary>
    /// Fills each board's name, description, price text, unlock text and price icon from the
    /// item_shop row whose ID is the board number.
    /// </summary>
    public void RefreshPrice()
    {
        for (int i = 1; i < 5; i++)
        {
            Transform current = transform.Find("itemChooseBoard_" + i);
            current.Find("name").GetComponent<Text>().text = item_shop.Instance().getById(i.ToString(), "item_name");
            current.Find("describe").GetComponent<Text>().text = item_shop.Instance().getById(i.ToString(), "item_describe");
            //新手设置
            if (guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(),"BUFF")== i)
            {
                // The board named by the current guide step's BUFF column shows Free instead of a
                // price.
                current.Find("buy/Text").GetComponent<Text>().text = "Free";
            }
            else
            {
                // The shown price is out_price times the VIP diamond discount, e.g. 100 at a
                // discount of 0.5 shows 50.
                current.Find("buy/Text").GetComponent<Text>().text = (item_shop.Instance().getIntById(i.ToString(), "out_price") * VipManage.GetInstance().GetDiamondDiscount()).ToString();
            }
            
            current.Find("greyShader/lockText").GetComponent<Text>().text = item_shop.Instance().getById(i.ToString(), "unlock_word");
            // An out_unit other than 2 or 3 leaves the icon unchanged.
            if (item_shop.Instance().getIntById(i.ToString(), "out_unit") == 2)
            {
                current.Find("buy/priceType").GetComponent<Image>().sprite = m_diamondImage;
            }
            else if(item_shop.Instance().getIntById(i.ToString(), "out_unit") == 3)
            {
                current.Find("buy/priceType").GetComponent<Image>().sprite = m_coinImage;
            }
        }
    }

    //刷新道具数量
    private void RefreshItemNum()
    {
        // Only boards 1 to 3 carry an owned count, so board 4, the random buff, is skipped. Each
        // count is the ItemManager total for the row's item_ID and is written both on the board
        // and on the matching battleItem_i slot two parents up.
        for (int i = 1; i < 5; i++)
        {
            Transform current = transform.Find("itemChooseBoard_" + i);
            if (i < 4)
            {
                int itemNum = ItemManager.instance.getItemNumById(item_shop.Instance().getIntById(i.ToString(), "item_ID"));
                current.Find("num/Text").GetComponent<Text>().text = itemNum.ToString();

                Transform ChooseItem = transform.parent.parent.Find("battleItem/battleItem_" + i);
                ChooseItem.Find("itemNumBoard/Text").GetComponent<Text>().text = itemNum.ToString();
            }
        }
    }

    //购买道具
    public void addItemNum(int itemID)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        // DiamondsChange is tried first with the negated discounted price cast to int (100 at 0.5
        // gives -50), and its result decides success. The guide free-item check runs only when it
        // returns false.
        if (PlayerDataManager.GetInstance().DiamondsChange((int)(-1*item_shop.Instance().getIntById(itemID.ToString(), "out_price") * VipManage.GetInstance().GetDiamondDiscount()))
            || guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(),"BUFF")==itemID)
        {
            transform.Find("buyEffect_"+itemID).GetComponent<ParticleSystem>().Play();
			transform.Find("buyEffect2_"+itemID).GetComponent<ParticleSystem>().Play();

            GameDefine.ObjectInfo objItem;
            objItem = new GameDefine.ObjectInfo();
            objItem.objectType = GameDefine.EN_ObjectType.ObjectItem;
            // The grant is the row's item_ID in quantity item_number, added through
            // AddObjectManager, and the counts are redrawn right after.
            objItem.objectNum = item_shop.Instance().getIntById(itemID.ToString(), "item_number");
            objItem.objectId = item_shop.Instance().getIntById(itemID.ToString(), "item_ID");
            AddObjectManager.Instance.AddObjectByObjectInfo(objItem);
            RefreshItemNum();
            // Items 1, 2 and 3 finish guide steps 44, 42 and 43.
            if (itemID == 1)
            {
                vp_GlobalEvent<int>.Send("GUIDE_FINISH", 44);
            }
            if (itemID == 2)
            {
                vp_GlobalEvent<int>.Send("GUIDE_FINISH", 42);
            }
            if (itemID == 3)
            {
                vp_GlobalEvent<int>.Send("GUIDE_FINISH", 43);
            }
        }
        else
        {
            // On failure the large diamond pop-up opens.
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigDiamond, true);
        }
    }

    //购买 ？ buff
    public void buyBuff()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        //新手随机数设置
        if (guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "BUFF") > 600 && guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "BUFF") < 1000000)
        {
            // Guide branch: when the current guide step's BUFF value lies strictly between 600 and
            // 1000000, that value itself is the buff row. No diamonds are charged and the daily
            // buff counter is not advanced.
            transform.Find("buyEffect_4").GetComponent<ParticleSystem>().Play();
            m_randBuffType = guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "BUFF");
            ItemUseData buffData = new ItemUseData();
            buffData.LoadDataById(m_randBuffType.ToString());
            // The value is a random float in the row's damage range, both ends included, and
            // replaces D% in the buff name with two decimals, e.g. 0.15 is shown as 0.15.
            m_randBuffValue = UnityEngine.Random.Range(buffData.Item_damage_lower, buffData.Item_damage_upper);
            m_battleBuffText.text = buffData.Item_name.Replace("D%", m_randBuffValue.ToString("f2"));
            transform.Find("itemChooseBoard_4/buffEffect").GetComponent<BufferEffect>().PlayBuffEffect();
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 11);
        }
        else if (PlayerDataManager.GetInstance().DiamondsChange((int)(-1*item_shop.Instance().getIntById("4", "out_price") * VipManage.GetInstance().GetDiamondDiscount()))
            || guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(),"BUFF")==4)
        {
            transform.Find("buyEffect_4").GetComponent<ParticleSystem>().Play();
            // Paid branch: one buff use is added to the daily data.
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_useBuff, 1);
            // Range(1, 104) yields 1 to 103. Rolls 1-20, 21-40, 41-60, 61-80 and 81-100 pick rows
            // 601 to 605, and 101, 102 and 103 pick 606, 607 and 608.
            int randBuffPercent = UnityEngine.Random.Range(1, 104);
            if (randBuffPercent <= 20)
            {
                m_randBuffType = 601;
            }
            else if (randBuffPercent <= 40)
            {
                m_randBuffType = 602;
            }
            else if (randBuffPercent <= 60)
            {
                m_randBuffType = 603;
            }
            else if (randBuffPercent <= 80)
            {
                m_randBuffType = 604;
            }
            else if (randBuffPercent <= 100)
            {
                m_randBuffType = 605;
            }
            else if (randBuffPercent <= 101)
            {
                m_randBuffType = 606;
            }
            else if (randBuffPercent <= 102)
            {
                m_randBuffType = 607;
            }
            else if (randBuffPercent <= 103)
            {
                m_randBuffType = 608;
            }
            else if (randBuffPercent <= 104)
            {
                m_randBuffType = 609;
            }
            ItemUseData buffData = new ItemUseData();
            buffData.LoadDataById(m_randBuffType.ToString());
            m_randBuffValue = UnityEngine.Random.Range(buffData.Item_damage_lower, buffData.Item_damage_upper);
            // Here the value is shown as a whole percent, e.g. 0.153 becomes 15%.
            m_battleBuffText.text = buffData.Item_name.Replace("D%", (m_randBuffValue*100).ToString("f0") + "%");
            transform.Find("itemChooseBoard_4/buffEffect").GetComponent<BufferEffect>().PlayBuffEffect();
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 11);
        }
        else
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigDiamond, true);
        }
    }

    //显示BUFF选择界面
    public void showBuffInterface()
    {
        // 随机buff开始
        vp_GlobalEvent<int>.Send("GUIDE_START", 10);
        // Only shows the buff board; nothing is rolled until buyBuff.
        m_battleBuff.SetActive(true);
    }

    /// <summary>
    /// Copies the last roll to PlayerDataManager. Before any buyBuff this writes type 0 and value
    /// 0.
    /// </summary>
    public void setPlayerBuffStatus()
    {
        PlayerDataManager.GetInstance().m_battlebuffID = m_randBuffType;
        PlayerDataManager.GetInstance().m_battlebuffValue = m_randBuffValue;
    }
}
