/*
 * Builds a four-tab shop from the shop table and keeps each tab ordered so that goods the player
 * does not own come before owned ones. Awake groups the table's row IDs by their type column into
 * four lists, turns each ID into a UGoodData and instantiates one GoodModel per entry under that
 * tab's grid. m_infos and m_goods run in parallel per tab: Refresh reorders m_infos, then rewrites
 * model j from info j, and CenterGood relies on that pairing to find a cell by kind. Refresh runs
 * on enable and on each player data change event while the object is active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GoodScollManager : MonoBehaviour 
{
    public GameObject m_goodPrefab;

    /// <summary>
    /// Per-tab arrays of four lists, indexed by tab 0 to 3; m_goodTypes[t] holds the row IDs for
    /// tab t, and m_goods[t][j] shows m_infos[t][j] once Refresh has run.
    /// </summary>
    List<GoodModel>[] m_goods;
    List<UGoodData>[] m_infos;
    List<int>[] m_goodTypes;
    List<GridLayoutGroup> m_contents;
    List<ScrollRect> m_rects;

    void Awake()
    {
        m_contents = new List<GridLayoutGroup>();
        m_goodTypes = new List<int>[4];
        m_goods = new List<GoodModel>[4];
        m_infos = new List<UGoodData>[4];
        m_rects = new List<ScrollRect>();

        for (int i = 0; i < 4; i++)
        {
            // Tab i uses the child scoll{i+1}/content, so a list index is one less than its scroll
            // number.
            m_contents.Add(transform.Find(string.Format("{0}{1}{2}", "scoll", i + 1, "/content")).GetComponent<GridLayoutGroup>());
            if( i == 2 )
            {
                // Only the third scroll's ScrollRect is stored.
                m_rects.Add(transform.Find("scoll" + (i + 1)).GetComponent<ScrollRect>());
            }
            m_goodTypes[i] = new List<int>();
        }

        for (int i = 0; i < shop.Instance().num(); i++)
        {
            // The type column selects the tab: type 1 fills index 0 and type 4 fills index 3, so
            // type must lie in 1 to 4 here.
            int type = (int)shop.Instance().getInt(i, "type");
            int id = (int)shop.Instance().getInt(i, "ID");
            m_goodTypes[type - 1].Add(id);
        }

        for (int i = 0; i < m_goodTypes.Length; i++)
        {
            m_goods[i] = new List<GoodModel>();
            m_infos[i] = new List<UGoodData>();
            for (int j = 0; j < m_goodTypes[i].Count; j++)
            {
                UGoodData data = new UGoodData();
                // sortID starts as the table order within the tab; Refresh keeps it for unowned
                // goods and replaces it for owned ones.
                data.sortID = j;
                data.data = getGoodInforById(m_goodTypes[i][j]);
                m_infos[i].Add(data);
                CreateGoodModel(data, m_contents[i].transform, i);
            }
        }
    }

    void OnEnable()
    {
        Refresh();
        // Only the grids of the third and fourth tabs are moved back to the origin on each enable.
        for (int i = 2; i < m_contents.Count; i++ )
        {
            (m_contents[i].transform as RectTransform).anchoredPosition3D = Vector3.zero;
        }
        // Paired with the Unregister in OnDisable, so data changes trigger Refresh only while this
        // object is active.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, Refresh);
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, Refresh);
    }

    public void CreateGoodModel(UGoodData good, Transform trParent, int type)
    {
        GameObject goodObj = GameObject.Instantiate(m_goodPrefab);
        goodObj.transform.SetParent(trParent);
        goodObj.transform.localPosition = Vector3.zero;
        goodObj.transform.localScale = Vector3.one;
        GoodModel goodModel = goodObj.GetComponent<GoodModel>();
        goodModel.CreateGood(good.data);
        // Models are appended in the same order as m_infos, which keeps both lists the same length
        // per tab.
        m_goods[type].Add(goodModel);
    }

    public void Refresh()
    {
        for (int i = 0; i < m_infos.Length; i++)
        {
            // Counts the owned goods seen so far in this tab.
            int sortId = 0;
            for (int j = 0; j < m_infos[i].Count; j++)
            {
                if (BuyManager.GetInstance().IsHavedByKindId(m_infos[i][j].data.kindsId))
                {
                    // Owned goods get Count plus their rank among owned ones, which is above every
                    // unowned sortID. With five goods where indices 1 and 3 are owned, the sortIDs
                    // become 0,5,2,6,4 and the sort gives the order 0,2,4,1,3.
                    m_infos[i][j].sortID = m_infos[i].Count + sortId;
                    sortId++;
                }
            }

            m_infos[i].Sort(delegate(UGoodData left, UGoodData right) { return left.sortID.CompareTo(right.sortID); });
        }

        for (int i = 0; i < m_goods.Length; i++)
        {
            for (int j = 0; j < m_goods[i].Count; j++)
            {
                // Models keep their places; each is rebuilt from the info now at its index, so the
                // visible order follows the sort.
                m_goods[i][j].CreateGood(m_infos[i][j].data);
            }
        }
        
    } 

    /// <summary>
    /// Reads the row keyed by the ID's string form; ownership, level and star level are fixed
    /// defaults, not table values.
    /// </summary>
    public ShopManager.GoodInfor getGoodInforById(int id)
    {
        ShopManager.GoodInfor goodInfor = new ShopManager.GoodInfor
         {
             goodId = id,
             goodType = (GameDefine.EN_GoodType)shop.Instance().getIntById(id.ToString(), "type"),
             goodName = shop.Instance().getById(id.ToString(), "name"),
             goodDescribe = shop.Instance().getById(id.ToString(), "describe"),
             goodIcon = shop.Instance().getById(id.ToString(), "pic"),
             goodDiscount = shop.Instance().getIntById(id.ToString(), "discount_nub"),
             goodHaveNum = false,
             goodLv = 1,
             starLv = 1,
             typeName = shop.Instance().getById(id.ToString(), "wpn_type_describe"),
             kindsId = (BuyManager.EN_KindType)shop.Instance().getIntById(id.ToString(), "goods_ID")
         };

        return goodInfor;
    }

    public void ShowCurrentScoll( GameDefine.EN_GoodType scollId)
    {
        // Scroll children are numbered 1 to 4, so the enum's integer value picks the one to show
        // and the rest are hidden.
        for (int i = 1; i < 5 ;i++)
        {
            Transform scollTransform = transform.Find("scoll" + i.ToString());
            
            if( i == (int)scollId)
            {
                scollTransform.gameObject.SetActive(true);
            }
            else
            {
                scollTransform.gameObject.SetActive(false);
            }
        }
        // The chosen tab is sent to the sibling named dragEvent with the DontRequireReceiver
        // option.
        vp_TargetEvent<GameDefine.EN_GoodType>.Send(transform.parent.Find("dragEvent"), EventName.CURRENTSHOPCONTENT, scollId, vp_TargetEventOptions.DontRequireReceiver);
    }

    [ContextMenu("Test")]
    void Test()
    {
        CenterGood(2, BuyManager.EN_KindType.e_YellowAK46);
    }

    public void Center(int index, BuyManager.EN_KindType kindID )
    {
        // CenterGood is handed to TimerUtil.In with Time.deltaTime as the delay argument rather
        // than being run at once.
        TimerUtil.In(Time.deltaTime, ()=>
        {
            CenterGood(index, kindID);
        });
    }
    /// <summary>
    /// 将物品移到中间
    /// </summary>
    /// <param name="index"></param>
    /// <param name="kindID"></param>
    public void CenterGood(int index, BuyManager.EN_KindType kindID)
    {
        if (m_infos == null || m_infos.Length <= 0)
            return;

        // With several goods of the same kind in a tab, each match moves the grid again, so the
        // last one wins.
        for (int i = 0; i < m_infos[index].Count; i++)
        {
            
            if (m_infos[index][i].data.kindsId == kindID)
            {
                RectTransform rt = m_goods[index][i].transform as RectTransform;
                // Example: cellSize.x 200, a cell at x 700 and a left padding of 10 give posX
                // -510, which moves the content 510 to the left.
                float posX = m_contents[index].cellSize.x - rt.anchoredPosition.x - m_contents[index].padding.left;
                rt = m_contents[index].transform as RectTransform;
                rt.anchoredPosition = new Vector2(posX, 0);
            }
        }
    }
}
