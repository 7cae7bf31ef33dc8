/*
 * Shared game-wide definitions for battle, AI, shop, daily-task and save code. They cover item ids
 * in string and int form, animator state names with a mapping from role actions, sound clip names,
 * and the enums and data structs these systems exchange. No logic runs here. The only static state
 * is the action array and the action dictionary, both plain mutable static fields. Some enums keep
 * their numbers in step, notably RoleActionType and ActionEvent. Others, such as itemIDs and
 * EN_ITEM_TYPE, number the same items differently.
 */
using System.Collections.Generic;
using ObscuredTypes = CodeStage.AntiCheat.ObscuredTypes;

public class GameDefine {

    public const string GUID_BOSS_1_1_1 = "guid_boss_1_1_1";
    public const string GUIDSPECIAL = "m_guidspecial";
    //战斗使用的道具id
    public const string GRENADE_ID = "401";      //手雷
    public const string RPG_ID = "402";          //RPG
    public const string CURE_ID = "403";         //医疗箱
    /// <summary>
    /// Integer twins of the string ids above, equal to itemIDs.E_Grenades, E_RPG and E_Cure (401,
    /// 402, 403), so a config string and a number reach the same item; IntAVATARBOMB_ID (901) has
    /// no itemIDs member.
    /// </summary>
    public const int IntGRENADE_ID = 401;      //手雷
    public const int IntRPG_ID = 402;          //RPG
    public const int IntCURE_ID = 403;         //医疗箱
    public const int IntAVATARBOMB_ID = 901;    //大招
    public const int MONEY_UP_LINE = 9999999;   //金币超过上限

    public const string ActionString = "State";
    public const string UpActionString = "UpState";
    /// <summary>
    /// Twenty animator state names, each also a value in m_ActionDir; the dictionary's run_forward,
    /// ReloadLeft and ReloadRight are not here, so code scanning this array will not find those
    /// three states.
    /// </summary>
    public static string[] G_ActionArray = {
                                               "FireTree",
                                               "StandingAim",
                                               "RunTree",
                                               "RunRight",
                                               "RunLeft",
                                               "SlideTree",
                                               "CrouchLeftSlide",
                                               "CrouchRightSlide",
                                               "CrouchTree",
                                               "crouchleftforword",
                                               "crouchrightforword",
                                               "AimGrenadeTree",
                                               "FireGrenadeTree",
                                               "aim_stand_RPG_right",
                                               "fire_RPG_right",
                                               "victory",
                                               "Dead",
                                               "UpIdle",
                                               "Sweapweapon",
                                               "ReloadTree"};

    /// <summary>
    /// Maps a role action to its animator state name. Five RoleActionType members have no entry:
    /// E_UpEnable, E_Empty, E_CrouchAim, E_TurnRightCrouch and E_AvatarSkill. Indexing with one of
    /// them throws KeyNotFoundException, while TryGetValue returns false. The field is static and
    /// mutable, so any edit changes every later lookup.
    /// </summary>
    public static Dictionary<RoleActionType, string> m_ActionDir = new Dictionary<RoleActionType, string>(){
        {RoleActionType.E_Fire,"FireTree"},
        {RoleActionType.E_Idle,"StandingAim"},
        {RoleActionType.E_Run,"RunTree"},
        {RoleActionType.E_RunForward,"run_forward"},
        {RoleActionType.E_RunRight,"RunRight"},
        {RoleActionType.E_RunLeft,"RunLeft"},
        {RoleActionType.E_Slide,"SlideTree"},
        {RoleActionType.E_SlideLeft,"CrouchLeftSlide"},
        {RoleActionType.E_SlideRight,"CrouchRightSlide"},
        {RoleActionType.E_Crouch,"CrouchTree"},
        {RoleActionType.E_CrouchLeft,"crouchleftforword"},
        {RoleActionType.E_CrouchRight,"crouchrightforword"},
        {RoleActionType.E_GrenadesAim,"AimGrenadeTree"},
        {RoleActionType.E_GrenadesFire,"FireGrenadeTree"},
        {RoleActionType.E_RPG_Aim,"aim_stand_RPG_right"},
        {RoleActionType.E_RPG_Fire,"fire_RPG_right"},
        {RoleActionType.E_Vectory,"victory"},
        {RoleActionType.E_Dead,"Dead"},
        {RoleActionType.E_UpIdle,"UpIdle"},
        {RoleActionType.E_SwapWeapon,"Sweapweapon"},
        {RoleActionType.E_Reload,"ReloadTree"},
        {RoleActionType.E_ReloadLeft,"ReloadLeft"},
        {RoleActionType.E_ReloadRight,"ReloadRight"},
    };
    public enum E_GameState {
        E_UI = 0,
        E_God = 1,
        E_Dead = 2,
        E_GamePlay = 3,
        E_GameOver = 4
    }

    public enum E_EffectType {
        E_Cure = 0, //治疗
        E_Resurgence = 1, //复活
        E_God = 2, //无敌
        E_Vectory = 3,
        E_BulletLine = 4,
    }

    //背景音乐
    public const string MUSIC_BUTTON = "UI_button";
    /// <summary>
    /// MUSIC_EQUIPLEVELUP holds the same clip name as UI_levelup_wpn, and MUSIC_BUTTON the same as
    /// UI_button, so both constants of a pair play one clip and renaming a clip means changing
    /// both.
    /// </summary>
    public const string MUSIC_EQUIPLEVELUP = "UI_levelup_wpn";
    public const string BG_out_music = "BG_out_music";
    public const string BG_in_music = "BG_in_music";
    public const string BG_success = "BG_sucess";
    public const string BG_fail = "BG_fail";

    //使用枪械显示
    public const string wpn_MP5_reload = "wpn_MP5_reload";
    public const string wpn_MP5_ready = "wpn_MP5_ready";
    public const string wpn_MP5_fire = "wpn_MP5_fire";

    public const string wpn_AK_reload = "wpn_AK_reload";
    public const string wpn_AK_ready = "wpn_AK_ready";
    public const string wpn_AK_fire = "wpn_AK_fire";

    public const string wpn_M4_reload = "wpn_M4_reload";
    public const string wpn_M4_ready = "wpn_M4_ready";
    public const string wpn_M4_fire = "wpn_M4_fire";

    public const string wpn_sniper_reload = "wpn_sniper_reload";
    public const string wpn_sniper_ready = "wpn_sniper_ready";
    public const string wpn_sniper_fire = "wpn_sniper_fire";

    public const string wpn_switch = "wpn_switch";

    //特殊子弹击中声音
    public const string Bullet_BodyImpact = "Bullet_BodyImpact";
    public const string Bullet_Impact1 = "Bullet_Impact1";//普通子弹击中的声音
    public const string Bullet_Impact2 = "Bullet_Impact2";//实战演习子弹
    public const string Bullet_Impact3 = "Bullet_Impact3";//火焰子弹
    public const string Bullet_Impact4 = "Bullet_Impact4";//追踪子弹
    public const string Bullet_Impact5 = "Bullet_Impact5";//爆炸子弹
    public const string Bullet_Impact6 = "Bullet_Impact6";//玩家击中音效


    //人受伤为主音效
    public const string player_pain_small = "player_pain_small";

    //人死亡时用音效
    public const string player_Dead = "player_Dead";//角色死亡

    //人走动用音效 4段随机
    public const string player_footstep1 = "player_footstep1";
    public const string player_footstep2 = "player_footstep2";
    public const string player_footstep3 = "player_footstep3";
    public const string player_footstep4 = "player_footstep4";
    public const string player_footstep5 = "player_footstep5";

    //主角死亡
    public const string player_die1 = "player_die1";
    public const string player_die2 = "player_die2";

    //UI音效
    public const string UI_button = "UI_button";         //按钮
    public const string UI_levelup_hero = "UI_levelup_hero";   //角色升级
    public const string UI_levelup_wpn = "UI_levelup_wpn";    //武器升级
    public const string UI_score = "UI_score";          //奖励增加
    public const string UI_loading = "UI_loading";             //loading音效

    //战斗音效
    public const string fight_heart = "fight_heart";             //心跳
    public const string fight_bomb = "fight_bomb";                //地雷倒计时声
    public const string fight_head_shot = "fight_head_shot";          //爆头
    public const string fight_yes = "fight_yes";                  //点赞
    public const string fight_grenade_countdown = "fight_grenade_countdown";//手雷倒计时
    public const string fight_grenade_fly = "fight_grenade_fly";        //手雷飞行音
    public const string fight_grenade_throw = "fight_grenade_throw";     //手雷投掷
    public const string fight_add_hp = "fight_add_hp";               //回血
    public const string fight_rocket = "fight_rocket";                 //火箭飞射
    public const string fight_wonderful = "fight_wonderful";              //精彩表现
    public const string fight_fabulous = "fight_fabulous";               //非凡表现


    /// <summary>
    /// The constant suffixes count 1 to 4 while the streaks they name are 3, 5, 7 and 9 kills, so
    /// combo_audio2 is the five-kill clip, not the two-kill one.
    /// </summary>
    public const string combo_audio1 = "combo_3_killingspree";        //连杀 x3
    public const string combo_audio2 = "combo_5_dominating";           //连杀 x5
    public const string combo_audio3 = "combo_7_multikill";              //连杀 x7
    public const string combo_audio4 = "combo_9_unstoppable";             //连杀 x9

    public const string fight_bullet_fly = "fight_bullet_fly";           //子弹飞行音

    public const string MESSAGE = "MessageType";


    //使用道具id
    public enum itemIDs {
        /// <summary>
        /// The first three values repeat the GRENADE/RPG/CURE id constants; E_LUCKBAG (1234) lies
        /// outside that 401–403 block.
        /// </summary>
        E_Grenades = 401, //手雷
        E_RPG = 402,   //RPG火箭炮
        E_Cure = 403, //医疗箱
        E_LUCKBAG = 1234, //幸运秘宝
    };

    //角色动画枚举控制
    public enum RoleActionType {
        /// <summary>
        /// Negative values mark upper-body layer actions and -1 marks none. A side variant takes
        /// its base value times ten, plus 1 for right and 2 for left: E_Crouch 3 gives 31 and 32,
        /// E_Reload 4 gives 41 and 42. These values equal ActionEvent's wherever both enums define
        /// a member, so a cast keeps the meaning of shared values.
        /// </summary>
        E_UpEnable = -11, //上半身
        E_UpIdle = -10, //上半身
        E_Empty = -1, //无
        E_Idle = 0,  //站立
        E_Run = 1,   //跑动
        /// <summary>
        /// E_RunForward (10001) and E_TurnRightCrouch (33) have no ActionEvent counterpart; casting
        /// them gives an undeclared ActionEvent value.
        /// </summary>
        E_RunForward = 10001,//向前跑
        E_Fire = 2,   //开枪
        E_Crouch = 3, //蹲坐
        E_Reload = 4, //换弹夹
        E_SwapWeapon = 5, //更换武器
        E_GrenadesAim = 6,   //手雷瞄准
        E_GrenadesFire = 7,   //手雷开火
        E_CrouchAim = 8, //蹲瞄
        E_Slide = 9,   //向前滑动
        E_SlideRight = 91,
        E_SlideLeft = 92,
        E_Dead = 10,  //死亡
        E_RunRight = 11,
        E_RunLeft = 12,
        E_CrouchRight = 31,
        E_CrouchLeft = 32,
        E_TurnRightCrouch = 33, //蹲下右转
        E_ReloadRight = 41,
        E_ReloadLeft = 42,
        E_RPG_Aim = 100,//RPG瞄准
        E_RPG_Fire = 101,//RPG开火
        E_AvatarSkill = 102,//大招
        E_Vectory = 1000, //胜利
    }

    //怪物的动作枚举
    public enum AIActType {
        /// <summary>
        /// Values are implicit and consecutive from 0, so Act_Idle is 1, Act_Dead 5 and Act_RPGFire
        /// 14; inserting a member mid-list shifts every later number and changes any stored or
        /// compared value.
        /// </summary>
        Act_None = 0, //空动作
        Act_Idle,     //站立
        Act_Move,     //移动
        Act_Walk,     //走路
        Act_Run,      //跑
        Act_Dead,     //死亡
        Act_Aim,      //瞄准
        Act_Fire,     //开火
        Act_Reload,   //换弹
        Act_Call,     //召唤
        Act_Flash,     //闪光弹状态
        Act_FlashHide, //隐藏动作
        Act_FlashShow, //显示动作
        Act_RPGAim,    //RPG瞄准
        Act_RPGFire    //RPG开火
    }

    //动作条件切换ID枚举
    public enum ConditiopnID {
        C_NO = -1,     //无条件切换
        C_Reject = 0,  //拒绝切换
        C_Allow = 1,   //允许切换
        C_Break = 2,   //中断切换
        C_Force = 3,   //强制切换
    }

    //动作事件枚举
    public enum ActionEvent {
        Event_UpEnable = -11,   //切换上半身
        Event_UpIdle = -10,    //切换上半身待机
        Event_Empty = -1,     //默认
        Event_Idle = 0,       //切换站立事件
        Event_Run = 1,        //切换跑动事件
        Event_Fire = 2,       //切换开火事件
        Event_Crouch = 3,     //切换蹲姿事件
        Event_Reload = 4,     //切换换弹事件
        Event_Swap = 5,       //切换换枪事件
        Event_GrendeAim = 6,  //切换手雷瞄准
        Event_GrendeFire = 7, //切换手雷开火
        Event_CrouchAim = 8,  //切换蹲姿瞄准
        Event_Slide = 9,      //切换向前滑动
        Event_Dead = 10,      //切换死亡事件
        Event_RunRight = 11,  //向右跑
        Event_RunLeft = 12,   //向做跑
        Event_CrouchRight = 31,
        Event_CrouchLeft = 32,
        Event_ReloadRight = 41,
        Event_ReloadLeft = 42,
        Event_SlideRight = 91,
        Event_SlideLeft = 92,
        Event_RPGAim = 100,     //RPG瞄准
        Event_RPGFire = 101,     //RPG开火
        Event_AvatarSkill = 102, //大招
        /// <summary>
        /// Event_ForceCrouch (999) and Event_Reborn (1001) have no equal in RoleActionType, so a
        /// cast of them there gives an undeclared value.
        /// </summary>
        Event_ForceCrouch = 999, //强制蹲下
        Event_Victory = 1000, //胜利
        Event_Reborn = 1001, //重生
    }

    // 动作执行结束类型
    public enum ActionEndType {
        T_End = 0, //正常结束
        T_Break   //中断结束
    }

    public enum CannonState {
        /// <summary>
        /// Implicit numbering from 0 makes S_Die 7; adding a state before it renumbers the rest.
        /// </summary>
        S_None = 0,
        S_Lock,
        S_UnLock,
        S_Scan,
        S_Idle,
        S_Fire,
        S_Aim,
        S_Die,
    }

    public enum MessageType {
        MSG_CameraEnd = 0,
    }

    /// <summary>
    /// Arguments travel as boxed objects, so a receiver has to cast each element back to the type
    /// it was sent as and rely on an agreed position in the array.
    /// </summary>
    public struct MessageStu {
        public object[] m_Arguments;
    }

    public enum EN_ItemType{
        /// <summary>
        /// ItemComponent, ItemMedal and ItemSpecialBullet take 2, 3 and 4 by implicit increment
        /// after ItemItem = 1; there is no member 0.
        /// </summary>
        ItemItem = 1,
        ItemComponent,
        ItemMedal,
        ItemSpecialBullet,
    }
    //角色装备枚举
    public enum RoleEquip {
        E_Gless = 0, //眼镜
        E_Helmet = 1, //头盔
        E_Armor = 2, //盔甲
        E_Suit = 3,  //战服
        E_Boots = 4, //靴子
        E_gloves=5,//手套
    }
	public enum EN_WPN_TYPE{
		/// <summary>
		/// No member takes 4, so casting 4 gives an undeclared weapon type.
		/// </summary>
		E_RIFE = 1 ,		//步枪
		E_SNIPE = 2 ,		//狙击枪
		E_MACHINE = 3 ,	//冲锋枪
		E_KNIFE = 5,      //刀
	}

    //武器参数结构
    public struct P_WeaponData {
        /// <summary>
        /// ObscuredInt from the CodeStage anti-cheat library keeps the number encoded in memory and
        /// converts implicitly to and from int, so these fields are read and written like ints.
        /// </summary>
        public ObscuredTypes.ObscuredInt m_UniqueID;  //该武器在玩家拥有的武器唯一ID
        public ObscuredTypes.ObscuredInt m_weaponID; //该武器在玩家拥有的武器ID
        public ObscuredTypes.ObscuredInt m_level; //该武器在玩家拥有的武器等级
        public ObscuredTypes.ObscuredInt m_owner; //该武器在玩家拥有的武器拥有者ID
        public ObscuredTypes.ObscuredInt m_bulletNum; //该武器在玩家拥有的武器弹夹数
    }
    //角色参数结构
    public struct P_RoleData {
        public ObscuredTypes.ObscuredInt m_UniqueID;//唯一ID
        public ObscuredTypes.ObscuredInt m_roleID; //物种ID
        public ObscuredTypes.ObscuredInt m_level; //等级
        public ObscuredTypes.ObscuredInt m_curExp; //拥有的经验
        /// <summary>
        /// As a struct, copying P_RoleData copies the other fields but shares this array reference,
        /// so a write through one copy's m_equipID shows in every copy; the array is null until
        /// assigned.
        /// </summary>
        public ObscuredTypes.ObscuredInt[] m_equipID; //装备ID
    }
    public struct P_ItemData{
        public ObscuredTypes.ObscuredInt m_itemID;//道具ID
        public ObscuredTypes.ObscuredInt m_itemNum;//道具数量    
    }
    //角色信息
    public struct P_PlayerInfo {
        public ObscuredTypes.ObscuredInt m_GoldMoney;//玩家金钱
        public ObscuredTypes.ObscuredInt m_Diamonds; //玩家钻石
        public ObscuredTypes.ObscuredInt m_TouchSen; //灵敏度
        public ObscuredTypes.ObscuredBool m_IsMusicClose; //音乐是否关闭
        public ObscuredTypes.ObscuredBool m_IsEffectclose; //音效是否关闭
        public ObscuredTypes.ObscuredBool m_IsPopBuyUI; //广告UI状态变化
    }
    //游戏战斗叙诉
    public struct P_GameData {
        public ObscuredTypes.ObscuredInt m_KillNum; //击杀敌人数量
        public ObscuredTypes.ObscuredInt m_HeadShootNum; //爆头击杀敌人数量
        public ObscuredTypes.ObscuredInt m_level_no_s; //成功上一关卡的ID
        public ObscuredTypes.ObscuredInt m_level_no_d; //关卡数据隐藏
    }

    //引导完成标记（1武器 2装备 3商店，见 GuideSkipType）
    public static class GuideMode {
        public const int e_equipSucceed = 2;
    }

    public enum DailyDataType {
        /// <summary>
        /// e_null (0) and e_max (9) bracket the eight real kinds numbered 1 to 8; e_max is one past
        /// the last, so it serves as a count bound and a new kind has to go before it.
        /// </summary>
        e_null = 0,
        e_showVip,
        e_fightLevel,  
        e_useBuff, 
        e_headShoot,  
        e_killNum,
        e_weaponUp,   
        e_equipUp,  
        e_useItem, 
        e_max,
    }

    public enum EN_ObjectType {
        ObjectDiamond = 1,
        ObjectGold,
        ObjectWeapen,
        ObjectItem,
        ObjectEnergy,
        ObjectVip,
        ObjectMax,
    }
    // 商店物品单元
    public enum EN_UnitType {
        /// <summary>
        /// UnitNull (-1) means no unit; numbering restarts at UnitRMB = 1, giving UnitDiamond 2,
        /// UnitGold 3 and UnitMax 4, so 0 is no member.
        /// </summary>
        UnitNull = -1,
        UnitRMB = 1,
        UnitDiamond,
        UnitGold,
        UnitMax,
    }
    // 商店物品种类
    public enum EN_GoodType {
        GoodDiamond = 1,
        GoodGold,
        GoodWeapen,
        GoodPresent,
        GoodMax,
    }
    //物品类型枚举
    public enum EN_ITEM_TYPE {
        /// <summary>
        /// Numbered 1 to 10 by implicit increment (E_ZOMBIEBOMB is 10); this is a separate scale
        /// from itemIDs, so E_Grenade (1) and itemIDs.E_Grenades (401) do not map to each other by
        /// cast.
        /// </summary>
        E_Grenade = 1, //手雷
        E_RPG, //火箭炮
        E_CURE, //医疗箱
        E_PLAYER_ADD,//开局增加
        E_OIL,//油桶
        E_RELIVE,//复活
        E_CANNON,//机枪
        E_BURN,//焚毁
        E_AVATARBOMB,
        E_ZOMBIEBOMB,
    }

    public struct ObjectInfo {
        /// <summary>
        /// Only objectNum is obscured; objectType and objectId are stored as plain values.
        /// </summary>
        public EN_ObjectType objectType;
        public int objectId;
        public ObscuredTypes.ObscuredInt objectNum;
    }

    //与EnemyModel.enemy_type比较的敌人类型
    public static class EnemyType {
        public const int SECURITY = 0; //保安:不一直瞄准(enemy表中没有此类型)
        /// <summary>
        /// Being const, BEG is fixed to the enum's number at compile time; SECURITY is a bare 0
        /// compared against the same enemy_type field.
        /// </summary>
        public const int BEG = (int)EnemyModel.E_ENEMY_TYPE.PEOPLE; //被护送的人:到达后通知守护模式开战
    }
}
