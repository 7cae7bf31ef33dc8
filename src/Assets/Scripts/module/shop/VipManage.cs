/// <summary>
///终身VIP管理者
/// </summary>
public class VipManage
{
    /// <summary>
    /// The single instance is created on the first GetInstance call and reused afterwards.
    /// </summary>
    static VipManage m_vipManager = null;

    /// <summary>
    /// Starts false and changes only through SetIsBuyVip; until then every getter below returns its
    /// neutral value.
    /// </summary>
    private bool m_isBuyVip = false;

    private float m_diamondDiscount = 0.8f;
    private float m_expAdd = 0.5f;
    private float m_goldAdd = 0.2f;
    private float m_diamondAdd = 1.0f;
    private float m_scoreAdd = 0.1f;


    public static VipManage GetInstance()
    {
        if (m_vipManager == null)
        {
            m_vipManager = new VipManage();
        }
        return m_vipManager;
    }

    public void SetIsBuyVip(bool isBuy)
    {
        m_isBuyVip = isBuy;
    }

    public bool GetIsBuyVip()
    {
        return m_isBuyVip;
    }

    /// <summary>
    /// Returns 0.8 with VIP and 1.0 without. A price of 50 multiplied by it becomes 40 or stays 50.
    /// </summary>
    public float GetDiamondDiscount()
    {
        if (GetIsBuyVip())
        {
            return m_diamondDiscount;
        }
        else
        {
            return 1.0f;
        }
    }

    /// <summary>
    /// The bonus getters return 0 without VIP. With VIP they return 0.5 for exp, 0.2 for gold, 1.0
    /// for diamonds and 0.1 for score.
    /// </summary>
    public float GetExpAdd()
    {
        if (GetIsBuyVip())
        {
            return m_expAdd;
        }
        else
        {
            return 0.0f;
        }
    }

    public float GetGoldAdd()
    {
        if (GetIsBuyVip())
        {
            return m_goldAdd;
        }
        else
        {
            return 0.0f;
        }

    }
    //返回钻石系数
    public float GetDiamondAdd()
    {
        if (GetIsBuyVip())
        {
            return m_diamondAdd;
        }
        else
        {
            return 0.0f;
        } 
    }

    public float GetScoreAdd()
    {
        if (GetIsBuyVip())
        {
            return m_scoreAdd;
        }
        else
        {
            return 0.0f;
        }
    }
}
