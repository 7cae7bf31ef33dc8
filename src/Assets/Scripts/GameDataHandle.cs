/// <summary>
/// Lazily created singleton that passes role, weapon and item data on to PlayerDataManager.
/// GetInstance creates the instance under a lock, so threads making the first call at the same time
/// still share one object.
/// </summary>
public class GameDataHandle   {
    static readonly object locker = new object();
    private static GameDataHandle m_GameDataHandle;

    public GameDataHandle()
    {
    }

    public static GameDataHandle GetInstance()
    {
        lock (locker)
        {
            if (m_GameDataHandle == null)
            {
                m_GameDataHandle = new GameDataHandle();
            }
        }
        return m_GameDataHandle; 
    } 

    /// <summary>
    /// 设置人物数据
    /// </summary>
    public void SetPlayerData(GameDefine.P_RoleData _data)
    {
        // A zero m_UniqueID counts as no role, and the stored role data stays as it was.
        if (_data.m_UniqueID != 0)
        {
            PlayerDataManager.GetInstance().SetPlayerData(_data);
        }
    }

    public void SavePlayerData(GameDefine.P_RoleData _data)
    {

    }


    /// <summary>
    /// 设置武器
    /// </summary>
    public void SetPlayerWeaponPackageData(GameDefine.P_WeaponData[] _data)
    {
        // An empty array leaves the weapons already stored untouched; the item setter below
        // follows the same rule.
        if(_data.Length  > 0)
            PlayerDataManager.GetInstance().P_weaponData = _data;
    }
    /// <summary>
    /// 设置物品
    /// </summary>
    public void SetPlayerItemData(GameDefine.P_ItemData[] _data)
    {
        if (_data.Length > 0)
            PlayerDataManager.GetInstance().P_itemData = _data;
    }
}
