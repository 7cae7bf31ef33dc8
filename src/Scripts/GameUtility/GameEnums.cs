//游戏模式（E_Adventure 为 SaveManager.ModeGroup 的下标，与 mode 表顺序一致；E_COMBAT_BOSS 与 GameModeManager.E_MODE.BOSS 一致）
public enum EN_MODETYPE
{
    E_Adventure = 0,
    E_Infinite = 1,
    E_Normal = 2,
    E_Story = 3,
    E_SingleLevel = 4,
    E_ExpLevel = 5,
    E_COMBAT_BOSS = 6,
}

//活动统计类型（UDActMgr.StatisticsData）
public enum EN_CDTYPE
{
    KillEnemy = 1,
    HeadShoot,
    Grenade,
    CureBag,
    CostDiamond,
    UpgradeWeaponPart,
    UpgradeEquip,
    Act_Chapter,
    Act_Strength,
    joinEndless,
}

//支付结果（SdkManager 发 e_success，界面等 PAY_SUCCESS / HANDLE_OK，同值）
public enum EN_PAYSTATE
{
    e_failed = 0,
    e_success = 1,
    PAY_SUCCESS = 1,
    HANDLE_OK = 1,
}

//装备（equip 表ID）
public enum EN_EquipType
{
    E_Glasses = 201,
    E_Armor = 202,
    E_Suit = 203,
    E_Boots = 204,
    E_Gloves = 205,
}

//特殊物品ID
public enum EN_Specail_ItemId
{
    Gold = 1,
    Diamond = 8888,
    LuckBag = 1234,
    BagLock = 9999,
}

//品质（items_value）
public enum EN_QualityType
{
    White = 1,
    Green = 2,
    Blue = 3,
    Purple = 4,
}

//道具效果类型（ItemUseData.Item_type）
public enum ITEM_EFFECT_TYPE
{
    EXPLODE = 5,
}

//动画层
public enum LayerIndex
{
    Base = 0,
    UpLayer = 1,
    Rpg = 2,
}

//战斗界面锁定编号（LevelLockManager，对应 guide 表 unlock_UI）
public enum LevelLockEnum
{
    floatJoyStick = 1,
    LeftButton = 6,
}

//本地测试包的 SDK 编号（BUILD_CONFIG.sdk）
public static class EN_TestSDK
{
    public const int E_LOCALTEST = 5;
}

//SDK 适配
public class BaseAdapter
{
    public static class EN_SdkType
    {
        public static readonly SdkManager.EN_SdkType O_WEBGAME = (SdkManager.EN_SdkType)6;
    }
}
