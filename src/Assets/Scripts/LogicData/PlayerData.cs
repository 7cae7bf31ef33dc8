/*
 * Holds the player hero's runtime state (current HP, level, EXP, weapon and item data) and
 * computes damage dealt and taken. One of the initAll overloads has to run before Start: it builds
 * HeroData and then WeaponData through LoadPlayerData and LoadWeapenData, and Start's InitWeapon
 * needs WeaponData to create the laser. Incoming hits arrive as a DAMAGE target event on this
 * object. Damage reduces them by defence and passes them through ChangeHp into the Hero_CurHP
 * setter, which raises the hurt, low-HP audio and UI events. The global "CurAngle" and "IsFirst"
 * events update the stored angle and the first-time flag.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerData : MonoBehaviour {
    /// <summary>
    /// 玩家属性数据
    /// </summary>
    HeroData m_heroData;

    /// <summary>
    /// 玩家数据，主要用于角色创建
    /// </summary>
    public GameDefine.P_RoleData P_playerdata;
    /// <summary>
    /// LoadPlayerData reads index 0, so this must hold at least one entry, and ChangeWeapon indexes
    /// into it.
    /// </summary>
    public GameDefine.P_WeaponData[] P_weapondata;

    /// <summary>
    /// 英雄武器数据
    /// </summary>
    HeroWeaponData m_weaponData;

    /// <summary>
    /// 道具数据
    /// </summary>
    ItemUseData m_itemData1, m_itemData2, m_itemData3, m_itemData4;

    /// <summary>
    /// LoadPlayerData() casts this to int. Awake resets it to 0, and the parameterised initAll sets
    /// it from the role data.
    /// </summary>
    public ObscuredInt m_PlayerRoleID;

    /// <summary>
    /// 当前Level
    /// </summary>
    public ObscuredInt hero_CurLevel;

    /// <summary>
    /// 当前生命值
    /// </summary>
    ObscuredInt hero_CurHP;

    /// <summary>
    /// 当前EXP
    /// </summary>
    public ObscuredInt hero_CurEXP;

    /// <summary>
    /// 英雄伤害值
    /// </summary>
    public ObscuredInt hero_Damage;

    /// <summary>
    /// 当前玩家角度
    /// </summary>
    public Vector3 m_cureentOrAngles;

    /// <summary>
    /// Both init paths and ResurgenceInit clear this to false. It is set through the global
    /// "IsFirst" event.
    /// </summary>
    public bool m_IsFirst;


    public HeroData HeroData {
        get {
            return m_heroData;
        }

        set {
            m_heroData = value;
        }
    }

    public HeroWeaponData WeaponData {
        get {
            return m_weaponData;
        }

        set {
            m_weaponData = value;
        }
    }

    public ItemUseData ItemData1 {
        get {
            return m_itemData1;
        }

        set {
            m_itemData1 = value;
        }
    }

    public ItemUseData ItemData2 {
        get {
            return m_itemData2;
        }

        set {
            m_itemData2 = value;
        }
    }

    public ItemUseData ItemData3 {
        get {
            return m_itemData3;
        }

        set {
            m_itemData3 = value;
        }
    }

    public ItemUseData ItemData4 {
        get {
            return m_itemData4;
        }

        set {
            m_itemData4 = value;
        }
    }

    public ObscuredInt Hero_CurHP {
        get {
            return hero_CurHP;
        }

        set {
            // In god mode, or once dead, the write is dropped, so HP neither falls nor heals and
            // no events fire.
            if(PlayerDataManager.GetInstance().m_gameState == GameDefine.E_GameState.E_God || //上帝模式   
                PlayerDataManager.GetInstance().m_gameState == GameDefine.E_GameState.E_Dead) { // 已经死亡
                return;
            }
            // Only a decrease raises PLAYER_HURT; an equal or higher value is stored silently.
            if (value < hero_CurHP) { //生命值降低

                vp_GlobalEvent.Send(EventName.PLAYER_HURT);
            }
            hero_CurHP = value;

            // The threshold is 30% of the total: with hero_total_HP at 200, any value up to 60
            // takes the low-HP branch.
            if (hero_CurHP <= HeroData.hero_total_HP * 0.3) { //生命值 < 30%

                if (!AudioMusicManager.CheckIsPlayingEffect("fight_heart") && !PlayerDataManager.GetInstance().m_IsGameOver) {
                    // The AudioSource on this object is switched to looping before the heartbeat
                    // effect is played on it.
                    if (!this.GetComponent<AudioSource>().loop) {
                        this.GetComponent<AudioSource>().loop = true;
                    }
                    AudioMusicManager.PlayEffectByID("fight_heart", this.GetComponent<AudioSource>(), 0, true);

                }
                vp_GlobalEvent<bool>.Send(EventName.UIHPEFEECT, true);
            }
            else {

                // Any value above the threshold stops the heartbeat and turns the UI HP effect
                // off, so healing past 30% clears both.
                AudioMusicManager.StopEffectByID("fight_heart");
                vp_GlobalEvent<bool>.Send(EventName.UIHPEFEECT, false);
            }
        }
    }


    /// <summary>
    /// Found in Awake on this object or its children, except the root controller, which is found on
    /// a parent.
    /// </summary>
    HitPoint m_hitPoint;
    BodyPoint m_bodyPoint;
    LaserOwer m_laserOwer;
    PlayerRootController m_rootCtl;


    /// <summary>
    /// 英雄是否自动移动
    /// </summary>
    public bool m_ShouldStop = false;

    public Vector3 m_TargetPos;
    public Vector3 m_TarAngle;

    public GameDefine.RoleActionType m_actionState;

    public HitPoint HitPoint {
        get {
            return m_hitPoint;
        }

        set {
            m_hitPoint = value;
        }
    }

    public BodyPoint BodyPoint {
        get {
            return m_bodyPoint;
        }

        set {
            m_bodyPoint = value;
        }
    }

    public LaserOwer LaserOwer {
        get {
            return m_laserOwer;
        }

        set {
            m_laserOwer = value;
        }
    }

    public PlayerRootController PlayerRoot {
        get {
            return m_rootCtl;
        }

        set {
            m_rootCtl = value;
        }
    }

    /// <summary>
    /// Events registered here are unregistered in OnDestroy, so each registration has a matching
    /// removal. The role ID stays 0 until an initAll call sets it.
    /// </summary>
    void Awake() {
        RegisterAllEvent();
        m_PlayerRoleID = 0;
        m_hitPoint = GetComponentInChildren<HitPoint>();
        m_bodyPoint = GetComponentInChildren<BodyPoint>();
        m_laserOwer = GetComponentInChildren<LaserOwer>();
        this.PlayerRoot = GetComponentInParent<PlayerRootController>();
    }

    // Use this for initialization
    void Start() {
        // Records the GameObject of every collider in this hierarchy in ColliderCache against this
        // player object.
        var cols = GetComponentsInChildren<Collider>();
        for (int i = 0; i < cols.Length; i++)
        {
            ColliderCache.Instance.Add(cols[i].gameObject, this.gameObject);
        }

        // Start runs after Awake, so WeaponData must already be set by initAll for the laser to be
        // created.
        this.InitWeapon();
    }

    private void InitWeapon()
    {
        // The laser is created under the LaserOwer child's transform. If either that slot or
        // WeaponData is missing, the method only logs a warning.
        if(this.m_laserOwer != null)
        {
            var slot = this.m_laserOwer.transform;
            if (this.WeaponData != null)
            {
                this.WeaponData.CreateLaser(this.gameObject, slot);
            }
            else LogSystem.Logger.LogWarning("WeaponData is null when create laser!");
        }
        else LogSystem.Logger.LogWarning("slot is null");
    }

    void OnDestroy() {
        UnRegisterAllEvent();
    }

    /// <summary>
    /// 重新初始化玩家数据
    /// </summary>
    public void initAll() {
        // Reloads from the P_weapondata and P_playerdata stored by the other overload. HeroData
        // must be built first, because LoadWeapenData reads its current weapon ID.
        LoadPlayerData();
        LoadWeapenData();

        m_IsFirst = false;
        // Assigns the backing field, so resetting HP fires no hurt or low-HP events.
        hero_CurHP = HeroData.hero_total_HP;
        // This ID is set after LoadWeapenData has run, so WeaponData keeps the weapon loaded from
        // P_weapondata[0] until the next weapon load.
        HeroData.hero_cur_weaponID = PlayerDataManager.GetInstance().P_weaponData[0].m_weaponID;
        hero_CurEXP = 0;
        hero_Damage = 0;

        // Items 1 to 3 are created fresh, and each gets the hero's total item power added to its
        // AddFactor.
        m_itemData1 = new ItemUseData();
        m_itemData1.LoadDataById("401");
        m_itemData1.AddFactor += HeroData.hero_total_item_power;
        m_itemData2 = new ItemUseData();
        m_itemData2.LoadDataById("402");
        m_itemData2.AddFactor += HeroData.hero_total_item_power;
        m_itemData3 = new ItemUseData();
        m_itemData3.LoadDataById("403");
        m_itemData3.AddFactor += HeroData.hero_total_item_power;
    }


    /// <summary>
    /// 英雄复活后初始化血量
    /// </summary>
    public void ResurgenceInit() {
        // Restores full HP through the field rather than the setter, then reports the total to the
        // progress UI through UPDATEPROGRESS.
        m_IsFirst = false;
        hero_CurHP = HeroData.hero_total_HP;
        if (hero_CurHP < 0)
        {
            LogSystem.Logger.LogWarning("HP == 0");
        }
        vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, HeroData.hero_total_HP);
    }


    /// <summary>
    /// 根据PlayerData中的信息，初始化角色
    /// </summary>
    /// <param name="_PlayerData"></param>
    /// <param name="_weaponIDs"></param>
    /// <param name="_itemIDs"></param>
    public void initAll(GameDefine.P_RoleData _PlayerData, GameDefine.P_WeaponData[] _weaponIDs, GameDefine.P_ItemData[] _itemIDs) {
        // Copies the array, so later changes to the caller's array don't change which entries this
        // hero holds.
        P_weapondata = (GameDefine.P_WeaponData[])_weaponIDs.Clone();
        P_playerdata = _PlayerData;
        // Level, EXP and role ID are stored before loading, so LoadPlayerData sees the new role.
        hero_CurLevel = _PlayerData.m_level;
        hero_CurEXP = _PlayerData.m_curExp;

        m_PlayerRoleID = _PlayerData.m_roleID;

        LoadPlayerData();
        LoadWeapenData();

        m_itemData1 = new ItemUseData();
        m_itemData1.LoadDataById("401");
        m_itemData1.AddFactor += HeroData.hero_total_item_power;
        m_itemData2 = new ItemUseData();
        m_itemData2.LoadDataById("402");
        m_itemData2.AddFactor += HeroData.hero_total_item_power;
        m_itemData3 = new ItemUseData();
        m_itemData3.LoadDataById("403");
        m_itemData3.AddFactor += HeroData.hero_total_item_power;
        // HP is set last, after LoadPlayerData has applied any battle buff to hero_total_HP.
        hero_CurHP = HeroData.hero_total_HP;
        hero_Damage = 0;
        m_IsFirst = false;
    }

    #region 委托接收

    /// <summary>
    /// The damage handler is bound to this GameObject only, while the angle and first-time events
    /// are global.
    /// </summary>
    protected void RegisterAllEvent() {
        // 获取玩家当前零点
        vp_GlobalEvent<Vector3>.Register("CurAngle", SetCurAngles);

        vp_GlobalEvent<bool>.Register("IsFirst", SetIsFirst);
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
    }

    protected void UnRegisterAllEvent() {
        // 获取玩家当前零点
        vp_GlobalEvent<Vector3>.Unregister("CurAngle", SetCurAngles);
        vp_GlobalEvent<bool>.Unregister("IsFirst", SetIsFirst);
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
    }

    /// <summary>
    /// 受到伤害（敌人子弹、近身攻击、爆炸）
    /// </summary>
    void Damage(DamageInfo damage) {
        BattleUtil.AttackStu stu = new BattleUtil.AttackStu();
        BattleUtil.Instance.GetAttackStu(damage, stu);
        // Defence is subtracted and the result floored at 1 before weight and crit apply. Attack
        // 50, def 20, weight 1 and critDamage 1.5 give 45; attack 10 against def 30 still gives 1
        // × weight × crit. The result is written back into the DamageInfo.
        damage.DamageF = Mathf.Max(stu.attack - HeroData.hero_total_def, 1) * stu.attackWeight * stu.critDamage;
        // The float is truncated to int and negated, so 45.9 removes 45 HP.
        ChangeHp(-(int)damage.DamageF);
        // Only enemy sources trigger ENEMYHITPLAYER, which carries the attacker's GameObject.
        if (DamageInfo.IsEnemy(damage.AttackSource)) {
            vp_GlobalEvent<GameObject>.Send(EventName.ENEMYHITPLAYER, ((EnemyModel)damage.AttackSource).gameObject);
        }
    }

    /// <summary>
    /// 设置当前玩家角度
    /// </summary>
    /// <param name="_value"></param>
    public void SetCurAngles(Vector3 _value) {

        m_cureentOrAngles = _value;
    }


    #endregion


    #region 加载数据

    /// <summary>
    /// 英雄初始化
    /// </summary>
    public void LoadPlayerData() {
        LoadPlayerData((int)m_PlayerRoleID);
    }

    /// <summary>
    /// 初始化英雄数据
    /// </summary>
    /// <param name="_heroID"></param>
    public void LoadPlayerData(int _heroID) {
        // HeroData is built from PlayerDataManager's role ID and level, plus this hero's first
        // weapon and equip ID.
        HeroData = new HeroData(PlayerDataManager.GetInstance().P_playerData.m_roleID, PlayerDataManager.GetInstance().P_playerData.m_level
            , P_weapondata[0].m_weaponID, P_playerdata.m_equipID);
        HeroData.hero_cur_weaponID = P_weapondata[0].m_weaponID;
        // The battle buff is applied to the freshly built totals, so each reload applies it once
        // to new data.
        AddBattlebuff(PlayerDataManager.GetInstance().m_battlebuffID, PlayerDataManager.GetInstance().m_battlebuffValue);
    }

    /// <summary>
    /// 根据英雄ID加载武器数据
    /// </summary>
    public void LoadWeapenData() {

        // The weapon object is created once and reused on later loads.
        if (m_weaponData == null) {
            m_weaponData = new HeroWeaponData();
        }

        // IDs whose value mod 1000 is above 1 load by the full ID; all others load by the ID
        // divided by 1000. For example, 2005 loads "2005", while 2001 and 2000 both load "2".
        if (HeroData.hero_cur_weaponID % 1000 > 1) {
            m_weaponData.LoadDataById(HeroData.hero_cur_weaponID.ToString());
        }
        else {
            m_weaponData.LoadDataById((HeroData.hero_cur_weaponID / 1000) + string.Empty);
        }

        m_weaponData.PlayerAdd(m_heroData);
    }

    #endregion


    #region Change相关函数
    /// <summary>
    /// 玩家血量变化函数，英雄受伤调动接口
    /// </summary>
    /// <param name="_value"></param>
    public void ChangeHp(ObscuredInt _value) {
        // Adds the signed change and caps the result at the total. At 90 of 100, healing 30 gives
        // 100; at 80, taking 25 gives 55. The write goes through the setter, so in god or dead
        // state HP does not change.
        Hero_CurHP = Mathf.Min(Hero_CurHP + _value, HeroData.hero_total_HP);
        if (Hero_CurHP > HeroData.hero_total_HP) {

            Hero_CurHP = HeroData.hero_total_HP;
        }

        // Sends the current HP to the progress UI even when the setter ignored the change.
        vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, Hero_CurHP);
    }

    /// <summary>
    /// 增加EXP
    /// </summary>
    /// <param name="_exp"></param>
    /// <returns>True升级，false没升级</returns>
    public bool AddExp(float _exp) {
        // Hands levelling to HeroData and notifies listeners; the method returns false in every
        // case.
        HeroData.HeroAddExp(_exp);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        return false;
    }

    /// <summary>
    /// 获取伤害值
    /// </summary>
    /// <param name="_crit">是否暴击</param>
    /// <returns>本次伤害值</returns>
    public float GetDamage(bool _crit) {
        // Scales weapon fire power by a random factor between 1 and the current crit value.
        float damage = m_weaponData.Weapon_fire_power * UnityEngine.Random.Range(1.0f, HeroData.hero_cur_crit);

        if (_crit) {

            // A crit multiplies further by the current crit value and by one plus the total crit
            // bonus. Power 10, factor 1.2, crit 1.5 and total crit 0.2 give 10 × 1.2 × 1.5 × 1.2 =
            // 21.6.
            damage = damage * HeroData.hero_cur_crit * (HeroData.hero_total_crit + 1);

        }
        else {
            // The non-crit path returns a new roll from GetDamage() in place of the first one.
            damage = GetDamage();
        }

        return damage;
    }

    public float GetDamage() {
        float damage = m_weaponData.Weapon_fire_power * UnityEngine.Random.Range(1.0f, HeroData.hero_cur_crit);
        return damage;
    }

    /// <summary>
    /// 设置是否第一次，因为需要第一次改变生命值当数据存档
    /// </summary>
    /// <param name="_value"></param>
    public void SetIsFirst(bool _value) {
        m_IsFirst = _value;
    }

    #endregion

    /// <summary>
    /// 武器换装备，目前只切换所装备武器,供UI调用
    /// </summary>
    /// <param name="_value"></param>
    public void ChangeWeapon(int _value) {
        // With a single weapon entry the ID is left unchanged; either way the weapon data reloads.
        if (P_weapondata.Length > 1) {
            HeroData.hero_cur_weaponID = P_weapondata[_value].m_weaponID;
        }
        LoadWeapenData();
    }

    public void ChangeWeaponByID(int _id) {
        // Sets any weapon ID directly and reloads, without going through P_weapondata.
        HeroData.hero_cur_weaponID = _id;
        LoadWeapenData();
    }


    /// <summary>
    ///  添加战斗BUFF
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="m_buffvalue"></param>
    public void AddBattlebuff(int _id, float m_buffvalue) {
        // Item slot 4 is replaced on every call and loaded with the buff ID, whichever branch
        // follows.
        m_itemData4 = new ItemUseData();
        m_itemData4.LoadDataById(_id.ToString());
        switch (_id) {
            case 601:
                // Multiplies total HP by one plus the buff value, truncated: 200 with 0.25 becomes
                // 250.
                HeroData.hero_total_HP = (int)(HeroData.hero_total_HP * (1 + m_buffvalue));
                break;
            case 602:
                HeroData.hero_total_def = HeroData.hero_total_def + m_buffvalue;
                break;
            case 603:
                HeroData.hero_total_wpn = HeroData.hero_total_wpn + m_buffvalue;
                break;
            case 604:
                HeroData.hero_total_crit = HeroData.hero_total_crit + m_buffvalue;
                break;
            case 605:
                HeroData.hero_total_ExpAdd = HeroData.hero_total_ExpAdd + m_buffvalue;
                break;
            case 606:
                // Sets total HP to a fixed 9999 regardless of the buff value.
                HeroData.hero_total_HP = 9999;
                break;
            // IDs 607 to 609, and any ID not listed, only load the item data.
            case 607:
                break;
            case 608:
                break;
            case 609:
                break;
            default:
                break;
        }
    }

    public void DataGameOver() {
        // Resets the HeroData totals through InitTotalData.
        HeroData.InitTotalData();
    }
}
