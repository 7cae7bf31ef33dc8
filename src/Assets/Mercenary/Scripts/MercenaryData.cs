/*
 * Holds one mercenary's ids and current level, HP, experience and damage, along with hero, weapon
 * and item data objects. The two Init overloads create these objects and then load them by id.
 */
using UnityEngine;

using LogSystem;
public class MercenaryData : MonoBehaviour
{
    public int m_MercenaryID;
    public int m_MercenaryWeaponID;
    public float Mercenary_CurLevel;
    public float Mercenary_CurHP;
    public float Mercenary_CurEXP;
    public float Mercenary_Damage;
    public HeroData m_MercenaryData;
    public WeaponData m_WeaponData;
    public ItemUseData m_itemData;
    void Awake()
    {
        m_MercenaryID = 0;
    }

    void OnDestroy()
    {
        
    }

    // Use this for initialization
    void Start()
    {

    }

    void Init()
    {
        m_MercenaryData = new HeroData();
        m_WeaponData = new WeaponData();
        m_itemData = new ItemUseData();
        m_itemData.LoadDataById("401");
    }

    /// <summary>
    /// Needs the parameterless Init to run first, because that overload creates the objects filled
    /// here. Only _itemsID[0] is read, so the array must not be empty.
    /// </summary>
    void Init(int _ID, int _level, int _weaponID, int[] _itemsID)
    {
        //填充人物属性
        m_MercenaryData.LoadHeroData(_ID);

        //填充武器属性
        m_WeaponData.LoadDataById(_weaponID + "");

        //填充配置属性
        m_itemData.LoadDataById(_itemsID[0] + "");
    }
}
