using UnityEngine;

/// <summary>
/// Names of the events that game code sends and listens for, grouped by feature. The fields are
/// static strings, not const, so any code can reassign one at runtime, and none can be used as a
/// case label in a switch. Only the string value reaches other code; the field name is just a
/// handle. C# string comparison is case-sensitive by default, so "playerstate" and "PlayerState"
/// would be distinct names. Several values differ from their field names in spelling or wording.
/// Change a literal only together with every place that uses it.
/// </summary>
public static class EventName
{
    //退出游戏
    public static string QUITGAME = "QuitGame";
    /// <summary>
    ///摇杆移动事件
    /// </summary>
    public static string JOYSTICKMOVE = "JoystickMove";
    /// <summary>
    ///开火命令
    /// </summary>
    public static string FIRE = "Fire";
    /// <summary>
    /// 开火命令 生成发射子弹信息前调用的命令
    /// </summary>
    public static string FIREUP = "FireUp";
    /// <summary>
    /// 站立
    /// </summary>
    public static string IDLE = "Idle";
    /// <summary>
    /// 蹲下
    /// </summary>
    public static string CROUCH = "Crouch";
    /// <summary>
    /// 换弹夹
    /// </summary>
    public static string RELOADCLIP = "ReloadClip";
    /// <summary>
    /// 花单弹夹
    /// </summary>
    public static string RELOADSPECIALCLIP = "ReloadSpecialClip";
    /// <summary>
    /// 左移
    /// </summary>
    public static string LEFTMOVE = "LeftMove";
    /// <summary>
    /// 右移
    /// </summary>
    public static string RIGHTMOVE = "RightMove";
    /// <summary>
    /// 创建敌人
    /// </summary>
    public static string ENEMYCREATE = "EnemyCreate";
    public static string ENEMY_NAME_CREATE = "EnemyNameCreate";
    public static string ENEMY_SCAN_CREATE = "EnemyScanCreate";

    /// <summary>
    /// 生成敌人的掉落包裹
    /// </summary>
    public static string ENEMY_DROP_CREATE = "EnemyDropCreate";
    /// <summary>
    /// 扫描到的敌人类型
    /// </summary>
    public static string SCANENEMYTYPE = "ScanEnemyType";
    /// <summary>
    /// 敌人创建子弹
    /// </summary>
    public static string CREATE_BULLET = "EnemyBullet";
    public static string BULLET_LINE = "BulletLine";
    /// <summary>
    /// 人物移动状态
    /// </summary>
    public static string PLAYERSTATE = "playerstate";

    /// <summary>
    /// 播放剧情动作Event
    /// </summary>
    public static string ACTIONEVENT = "ActEvent";
    /// <summary>
    /// 播放剧情动作Event 带更新引导
    /// </summary>
    public static string UPACTIONEVENT = "UpActEvent";
    /// <summary>
    /// 播放剧情动作byid
    /// </summary>
    public static string ACTIONBYID = "ActByID";
    /// <summary>
    /// 播放剧情动作byid 带更新引导
    /// </summary>
    public static string UPACTIONBYID = "UpActByID";

    /// <summary>
    /// 剧情动作结束事件
    /// </summary>
    public static string ENDACTIONBYID = "EndActByID";

    /// <summary>
    /// 人物的朝向
    /// </summary>
    public static string ROLEACTIONDIR = "RoleActionDir";
    /// <summary>
    /// 投掷手雷瞄准
    /// </summary>
    public static string GRENADE_AIM = "GrenadeAim";
    /// <summary>
    ///投掷手雷
    /// </summary>
    public static string GRENADE_FIRE = "GrenadeFire";

    /// <summary>
    /// 真扔出手雷
    /// </summary>
    public static string GRENADE_THROWOUT = "GrenadeThrowOut";
    /// <summary>
    /// 臭放炸弹
    /// </summary>
    public static string GRENADE_GIVEUP = "GrenadeGiveUp";

    /// <summary>
    /// 播放音乐
    /// </summary>
    public static string MUSIC = "Music";
    /// <summary>
    /// 播放完成
    /// </summary>
    public static string MUSICSTOP = "MusicStop";
    /// <summary>
    /// 播放音效
    /// </summary>
    public static string EFFECT = "Effect";

    /// <summary>
    /// 声音大小
    /// </summary>
    public static string VOLUME = "volume";

    /// <summary>
    /// 怪死了
    /// </summary>
    public static string ENEMYDEAD = "EnemyDead";
    /// <summary>
    /// 显示死亡界面图标
    /// </summary>
    public static string ENEMYDEAD_SHOW = "EnemyDeadShow";
    /// <summary>
    /// 显示死亡界面图标2
    /// </summary>
    public static string ENEMYDEAD_SHOW2 = "EnemyDeadShow2";
    /// <summary>
    /// 显示击杀QTE动画
    /// </summary>
    public static string SCORE_SHOW = "ScoreShow";
    /// <summary>
    /// 对敌人的仇恨状态
    /// </summary>
    public static string SIGHTENEMY = "SightEnemy";
    /// <summary>
    /// 改变敌人血量
    /// </summary>
    public static string CHANGEENEMYHP = "ChangeEnemyHP";
    /// <summary>
    /// 自动旋转
    /// </summary>
    public static string ROTATE = "Rotate";

    /// <summary>
    /// rpg瞄准
    /// </summary>
    public static string RPG_AIM = "RPGAim";
    /// <summary>
    /// rpg发射
    /// </summary>
    public static string RPG_FIRE = "RPGFire";

    public static string RPG_GIVEUP = "RPGGiveUp";
    /// <summary>
    /// 换枪
    /// </summary>
    public static string SWAPWEAPON = "SwapWeapon";

    public static string WEAPONTYPE = "WeaponType";

    public static string RUNSTATE = "RunState";
    /// <summary>
    /// 跑步靠边
    /// </summary>
    public static string RUNSIDE = "RunSide";

    public static string PLAYERDIS = "PlayerDis";

    /// <summary>
    /// 打开狙击瞄准镜
    /// </summary>
    public static string SNIPERAIM = "SniperAim";

    /// <summary>
    /// 准备数据加载起始
    /// </summary>
    public static string READY = "Ready";
    /// <summary>
    /// 准备的数据全部准备就绪
    /// </summary>
    public static string PLAYARRIVE = "PlayArrive";

    /// <summary>
    /// 敌人伤害
    /// </summary>
    public static string ENEMYHITPLAYER = "EnemyHitPlayer";
    /// <summary>
    /// 玩家伤害敌人
    /// </summary>
    public static string PLAYERHITENEMY = "EnemyHurt";
    /// <summary>
    /// PLAYERHITENEMY above carries the string "EnemyHurt", not its field name. This field's value
    /// does match its name.
    /// </summary>
    public static string PLAYER_GUN_ENEMY = "PlayerGunEnemy";

    /// <summary>
    ///游戏结束
    /// </summary>
    public static string GAMEOVER = "GameOver";
    /// <summary>
    /// destroy方法会引起的对象池删除对象的名字
    /// </summary>
    public static string POOLMANAGERDESTROY = "vp_PoolManager Destroy";

    /// <summary>
    /// create pool对象
    /// </summary>
    public static string POOLMANAGERADD = "vp_PoolManager Instantiate";
    /// <summary>
    /// 增加经验值
    /// </summary>
    public static string ADDEXP = "AddExp";

    /// <summary>
    /// player内部获取damage信息
    /// </summary>
    public static string GETDAMAGE = "GetDamage";
    /// <summary>
    ///获取人物的信息
    /// </summary>
    public static string GETPLAYERDATA = "GetPlayerData";
    /// <summary>
    ///人物信息变化消息
    /// </summary>
    public static string PLAYERDATACHANGE = "PlayerDataChange";
    /// <summary>
    /// 弹壳落地事件
    /// </summary>
    public static string PROJECTEND = "Projected";
    /// <summary>
    /// 播放动画
    /// </summary>
    public static string FIREOBJ = "FireObj";
    /// <summary>
    /// 获取camera
    /// </summary>
    public static string GETCAMARE = "GetCamera";
    /// <summary>
    /// currentAction 获取方向消息
    /// </summary>
    public static string MOVEDIR = "MoveDir";
    /// <summary>
    /// 放弃的开火
    /// </summary>
    public static string GIVEUPFIRE = "GiveupFire";
    /// <summary>
    /// 开火按钮抬起
    /// </summary>
    public static string BUTTONFIREUP = "ButtonFireUp";
    /// <summary>
    /// 工作流程中更新关卡
    /// </summary>
    public static string UPDATEPROGRESS = "UpdateProgress";
    /// <summary>
    /// 切换武器按钮的发射
    /// </summary>
    public static string CHANGEWEAPON = "ChangeWeapon";
    /// <summary>
    /// 镜头跟随炮弹移动
    /// </summary>
    public static string CAMERAMOVE = "CameraMove";
    /// <summary>
    /// 技能提高血量
    /// </summary>
    public static string SKILLADDHP = "SkillAddHP";

    /// <summary>
    /// 改变Hp
    /// </summary>
    public static string CHANGEHP = "ChangeHP";

    /// <summary>
    /// 设置玩家血量
    /// </summary>
    public static string SETPLAYERHP = "SetPlayerHp";

    /// <summary>
    /// 改变敌人的血量
    /// </summary>
    public static string ADDENEMYHP = "AddEnemyHp";

    /// <summary>
    /// 切换武器种类
    /// </summary>
    public static string CHANGEWEAPONTYPE = "ChangeWeaponType";
    /// <summary>
    /// 打开狙击镜
    /// </summary>
    public static string OPENSNIPEGLASS = "OpenSnipeGlass";

    /// <summary>
    /// 获取准心到墙的距离
    /// </summary>
    public static string GETCROSSHAIRDISTANCE = "GetCrossHairDistance";

    public static string GETSIGHTPOINT = "GetSightPoint";

    /// <summary>
    /// 射线是否射在地板上
    /// </summary>
    public static string ISFLOOR = "IsFloor";

    /// <summary>
    /// 获取弹盒
    /// </summary>
    public static string GETCURRENTBULLET = "GetCurrentBullet";
    /// <summary>
    /// 更新武器界面
    /// </summary>
    public static string WEAPONUIREFRESH = "WeaponUiRefresh";
    #region ui 事件
    /// <summary>
    /// 主页面返回修改按钮为装备界面
    /// </summary>
    public static string MAINMENUBACK = "MAINMENUBACK";
    /// <summary>
    /// 主页面返回进入战斗状态
    /// </summary>
    public static string MAINMENUBACKFROMMAIN = "MAINMENUBACKFROMMAIN";
    /// <summary>
    /// 装备界面切换武器按钮
    /// </summary>
    public static string WEAPONEQUIPCHANGE = "WEAPONEQUIPCHANGE";
    /// <summary>
    /// 装备界面弹出切换按钮消息
    /// </summary>
	public static string WEAPONTYPECHANGE="WEAPONTYPECHANGE";
    /// <summary>
    /// 切换武器完成
    /// </summary>
	public static string CHANGEWEAPONFINISH="CHANGEWEAPONFINISH";
    /// <summary>
    /// 进入装备界面
    /// </summary>
    public static string CHANGEBUTTONTOBACK = "CHANGEBUTTONTOBACK";
    /// <summary>
    /// 装备界面 商品预览
    /// </summary>
    public static string ITEMSHOWGET = "ITEMSHOWGET";
    /// <summary>
    /// 装备界面 展示售出建造
    /// </summary>
    public static string ITEMSHOWSELL = "ITEMSHOWSELL";
    /// <summary>
    /// 装备界面道具界面更新
    /// </summary>
    public static string ITEMUPDATEUI = "ITEMUPDATEUI";
    /// <summary>
    /// 装备界面商品出售更新
    /// </summary>
    public static string ITEMSELLUPDATE = "ITEMSELLUPDATE";
    /// <summary>
    /// 装备界面进入武器界面
    /// </summary>
    public static string GOTOEQUIPUIMODEL = "GOTOEQUIPUIMODEL";
    /// <summary>
    /// 退出武器界面
    /// </summary>
    public static string EXITEQUIPMODEL = "EXITEQUIPMODEL";
    /// <summary>
    /// 武器界面滑动 用于UI更新
    /// </summary>
    public static string WEAPONLEFTRIGHT = "WEAPONLEFTRIGHT";
    /// <summary>
    /// UI刷新 章节信息用于该数值
    /// </summary>
    public static string CURCHAPTER = "CurChapter";
    /// <summary>
    /// PopUpShop 显示界面
    /// </summary>
    public static string SHOWPLAYER = "ShowPlayer";
    /// <summary>
    /// 商店物品模型预览
    /// </summary>
    public static string GOODMODELCREATE = "GOODMODELCREATE";
    /// <summary>
    /// 商店界面滑动
    /// </summary>
    public static string SCOLLCLICK = "SHOPSCOLLCLICK";
    /// <summary>
    /// 商家界面购买
    /// </summary>
    public static string SHOPBUY = "SHOPBUY";
    /// <summary>
    /// 商店界面初始化当前选中的类型
    /// </summary>
    public static string CURRENTSHOPCONTENT = "CURRENTSHOPCONTENT";
    /// <summary>
    /// 商店界面购买更新界面道具数量
    /// </summary>
    public static string SHOPBUYITEM = "SHOPBUYITEM";
    /// <summary>
    /// 商店武器显示
    /// </summary>
    public static string SHOPBUYWEAPEN = "SHOPBUYITEM";
    public static string REFESHGOODS = "REFESHGOODS";
    /// <summary>
    /// 提示获得新物品
    /// </summary>
    public static string ITEMSOURCEOFGETOPEN = "ITEMSOURCEOFGETOPEN";
    /// <summary>
    /// 提示获得新物品,武器
    /// </summary>
    public static string ITEMSOURCEOFGETOPEN1 = "ITEMSOURCEOFGETOPEN1";
    /// <summary>
    /// 主界面中，购买后结果提示
    /// </summary>
    public static string DAMAGE = "DAMAGE";
    
    #endregion

    public static string SLIDEBEGIN = "SlideBegin";
    /// <summary>
    /// The value reads "SilideEnd", which differs from the field name, while SLIDEBEGIN matches its
    /// own. Code that writes the name by hand must use the literal exactly as written.
    /// </summary>
    public static string SLIDEEND = "SilideEnd";

    /// <summary>
    /// NavMeshAgent的移动方向
    /// </summary>
    public static string AGENTMOVE = "AgentMove";


    public static string EXPLOSION_CREATE = "EXPLOSION_CREATE";

    public static string GRENADERBOOM = "GrenaderBoom";

    /// <summary>
    /// 右手位置信息
    /// </summary>
    public static string RIGHTHAND = "Righrhand";

    /// <summary>
    /// 人物龙卷风式效果
    /// </summary>
    public static string ROLEEFFECT = "RoleEffect";
    public static string ROLEEFFECTCLOSE = "RoleEffectClose";

    /// <summary>
    /// The success names spell "Sucess" in both field and value. GAME_END, the two GAMEFAIL names
    /// and the two POP boards each have their own distinct string.
    /// </summary>
    public static string GAMESUCESS = "GameSucess";
    public static string GAME_END = "GameEnd";
    public static string POPSUCESSBOARD = "PopSucessBoard";
    public static string GAMEFAIL_ROLEDEAD = "GameFail_RoleDead";
    public static string GAMEFAIL_NODEAD = "GameFail_NoDead";
    public static string GAMESUCESS_MODE = "GameSucess_Mode";
    public static string GAMEFAIL_MODE = "GameFail_Mode";
    public static string POPFAILBOARD = "PopFailBoard";

    public static string RESURGENCE = "Resurgence";

    /// <summary>
    /// The value's casing and spelling differ from the field name. Match the literal, not the field
    /// spelling.
    /// </summary>
    public static string ISLASTENMEY = "ISLastEnemy";

    public static string GETBEZIER = "GetBezier";

    public static string RPGALERT = "RpgAlert";
    public static string GRENDALERT = "GrendAlert";

    public static string LEVELUPMESSAGE = "LEVELUPMESSAGE";
    /// <summary>
    /// The value "RfreshBulletNum" is not the field name. Match the literal exactly.
    /// </summary>
    public static string REFRESHBULLETNUM = "RfreshBulletNum";

    public static string SENDGUIDEAWARD = "SendGuideAward";

    public static string SHAKECAMERA = "ShakeCamera";
    public static string LASTBULLET = "LastBullet";

    public static string LASTBULLETEND = "LastBulletEnd";

    public static string BULLETTARGET = "BulletTarget";
    public static string BULLETTARGETDIS = "BulletTargetDis";
    /// <summary>
    /// The value is only the short word "Bullet". A new event must not reuse it, or both names
    /// would stand for one string.
    /// </summary>
    public static string GETBULLET = "Bullet";

    public static string ENEMYTARGET = "EnemyTarget";

    public static string BULLETCLOSE = "BulletClose";

    public static string DROPITEM = "DROPITEM";

    public static string REACHTARGET = "ReachTarget";

    public static string BUYSTATE = "BUYSTATE";

    public static string REFRESHMISSION = "REFRESHMISSION";
    public static string SHOWMISSIONAWARD = "SHOWMISSIONAWARD";
    public static string MISSIONRECEIVEAWARD = "MISSIONRECEIVEAWARD";

    public static string GETNETTIME = "GETNETTIME";
    public static string GETNETTIMERESULT = "GETNETTIMERESULT";

    public static string BUYSPECIALBULLET = "BuySpecialBullet";
    public static string UNUSESPECIALBULLET = "UnUseSpecialBullet";
    /// <summary>
    /// 更新某个特殊子弹
    /// </summary>
    public static string UPDATESPECIALBULLET = "UPDATESPECIALBULLET";

    /// <summary>
    /// 购买道具
    /// </summary>
    public static string BUYITEMS = "BuyItems";

    public static string UPDATESKILL = "UPDATESKILL";
    /// <summary>
    /// The value is camelCase "updatePlayerSkill". It is a different string from UPDATESKILL above,
    /// not a variant of it.
    /// </summary>
    public static string PLAYSKILLUPDATE = "updatePlayerSkill";

    public static string SHOW_BIG_SKILL = "showBigSkill";

    public static string GETUISLIP = "GETUISLIP";
    public static string UILEFTSLIP = "UILEFTSLIP";
    public static string UIRIGHTSLIP = "UIRIGHTSLIP";
    public static string UILEFTMOVE = "UILEFTMOVE";
    public static string UIRIGHTMOVE = "UIRIGHTMOVE";

    public static string UICHANGEWEAPON = "UICHANGEWEAPON";

    public static string UIADDBULLET = "UIADDBULLET";

    public static string UICROUCH = "UICROUCH";

    public static string UITAKERPG = "UITAKERPG";
    public static string UITHROWRPG = "UITHROWRPG";

    public static string UITAKEGRENADE = "UITAKEGRENADE";
    public static string UITHROWGRENADE = "UITHROWGRENADE";

    public static string UIADDHP = "UIADDHP";

    public static string UIHPEFEECT = "UIHPEFEECT";

	/// <summary>
	/// The value drops the underscore that the field name has.
	/// </summary>
	public static  string  NO_REBORN="NOREBORN";

	public static  string  NEWLEVEL="NEWLEVEL";

	public static  string  WHOKIDNAP="WHOKIDNAP";

	public static  string  PEOPLE_ARRIVED = "PEOPLE_ARRIVED";

	//玩家体力恢复
	public static string ENERGYRECOVERTIME= "ENERGYRECOVERTIME";

    //玩家体力领取
    public static string ENERGYNETTIME= "ENERGYNETTIME";

    //玩家体力恢复领取倒计时
    public static string RETURNENERGYTIME= "RETURNENERGYTIME";

	public static string DISABLE_BATTLEUI= "DISABLE_BATTLEUI";

	public static string ENEMY_TYPE_COUNT= "ENEMY_TYPE_COUNT";

	public static string GET_ENERGY_TIME= "GET_ENERGY_TIME";
	public static string CAN_GET_ENERGY= "CAN_GET_ENERGY";

	public static string ENEMY_EFFECT_INVICCIBLE= "ENEMY_EFFECT_INVICCIBLE";
	public static string ENEMY_EFFECT_INVICCIBLE_END= "ENEMY_EFFECT_INVICCIBLE_END";

	public static string CAMERA_FEATURE_BEGIN = "CAMERA_FEATURE_BEGIN";
	public static string CAMERA_FEATURE_END = "CAMERA_FEATURE_END";

	public static string ENDLESS_BOARD = "ENDLESS_BOARD";

    /// <summary>
    /// 主界面动画
    /// </summary>
    public static string MAINUI_ANIM = "MAINUI_ANIM";
    public static string BATTLEGROUNDCENTER = "BattleGroundCenter";
    public static string ROTATETOCENTER = "RotateToCenter";

    public static string SAVE_END = "SaveEnd";

    public static string PLAYER_FIRST_ARRIVED = "PlayerFirstArrived";

    public static string ENEMY_HIT_EFFECT = "EnemyHitEffect";

    public static string SHOW_BULLETEFFECT = "ShowBulletEffect";

    public static string CREATE_RPG = "CreateRpg";

    public static string RELEASSKILL = "ReleasSkill";

    public static string CREATE_AVATARBOMB = "CreateAvatarBomb";

    public static string SETSCORE = "SetScore";

    public static string SENDPOP = "SendPop";
    /// <summary>
    /// 引导用技能
    /// </summary>
    public static string GUIDSKILL = "GuidSkill";

    /// <summary>
    /// 玩家受到伤害
    /// </summary>
    public static string PLAYER_HURT = "PlayerHurt";
    /// <summary>
    /// 僵尸手雷爆炸效果
    /// </summary>
    public static string ZOMBIEEXPLOSION_CREATE = "ZOMBIEEXPLOSION_CREATE";
    /// <summary>
    /// BUFF 创建
    /// </summary>
    public static string DEBUFF_CREATE = "DEBUFF_CREATE";

    /// <summary>
    /// 显示僵尸攻击效果
    /// </summary>
    public static string SHOW_ZOMBIE_ATTACK = "ShowZombieAttack";
	/// <summary>
	/// 通知转移场景路经退出的信息
	/// </summary>
	public static string DOPATHHANDLE="DOPATHHANDLE";
	public  static string ROLESTATE="ROLESTATE";

	/// <summary>
	/// 僵尸手攻击震动
	/// </summary>
	public static string HAND_ATTACK="HandAttack";
    /// <summary>
    /// 接收支付信息 支付的SDK决定了这个事件的继续执行
    /// </summary>
    public static string SDKPAYHANDLE="SDKPAYHANDLE";
    /// <summary>
    ///    这个事件主要是为了在签订协议上，给NPC添加效果
    /// </summary>
    public static string LOCATIONGOODS="LOCATIONGOODS";
    /// <summary>
    /// 这个消息主要是为了玩家死亡后，武器不自动开火
    /// </summary>
    public static string PLAYER_ONLYDEAD = "PLAYER_ONLYDEAD";

    //第一关引导结束
    public static string LEVEL1_GUID_OVER = "level1GuideOver";

    /// <summary>
    /// The value is lower-case snake_case, unlike the other level names such as NEWLEVEL.
    /// </summary>
    public static string NEXT_LEVEL = "next_level";
	/// <summary>
	/// 玩家下落动作
	/// </summary>
	public static string PLAYER_DOWN_ACTION="player_down_action";
	//开始引导
	public static string GUIDE_START = "GUIDE_START";
}
