/*
 * Describes one weapon at one level. LoadDataById reads upgrade bonuses from the wpn_up table
 * using the full ID, then base stats, sounds, recoil and aiming values from wpnConfig using the
 * weapon ID found in that row, and finally loads the matching special bullet item. The Weapon_
 * stats are base plus bonus, worked out on first read and cached in weapon_ fields that
 * LoadDataById clears to 0. CreateLaser spawns laser effect objects under a slot according to
 * weapon type. GetRandomRotation spreads a shot direction using the accuracy values. Numeric
 * values are held in CodeStage anti-cheat obscured types.
 */
using UnityEngine;
using System;
public class WeaponData
{
    /// <summary>
    /// Row key that LoadDataById uses for the wpn_up table; GetAllId builds such strings as weapon
    /// ID times 1000 plus level.
    /// </summary>
    public string wpn_all_ID;            // 武器详细ID
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt wpn_ID;                     // 武器ID
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt wpn_lv;                     // 武器等级
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat wpn_CurExp;             // 当前经验值
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat wpn_money;                // 消耗金额
    /// <summary>
    /// These bonus fields come from the wpn_up row for the current level. The Weapon_ getters and
    /// Weapon_all_combat add them to the matching wpnConfig base values.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat combat_add;               // 战力加成
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat fire_power_add;           // 攻击力提升
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat penetrate_add;            // 穿透力提升
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat crit_add;                 // 暴击率提升
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat fire_rate_add;            // 射速度提升
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat magazine_size_add;        // 弹匣数量提升
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat reload_speed_add;         // 装弹速度提升
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat accuracy_add;             // 准确度提升
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat recoil_add;               // 稳定性提升

    /// <summary>
    /// Held as a float, but CreateLaser compares it with 1.0 and 2.0 to choose the laser layout.
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat wpn_type;             // 武器类型

    public string type_name;            // 类型分类名
    public string wpn_name;             // 武器名称
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat highest_star;         // 武器星级上限
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat highest_level;        // 武器等级上限
    public string wpn_model;            // 模型

    public string wpn_texture;          // 纹理图片

    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat combat;               // 战力
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat fire_power;           // 攻击力
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat crit;                 // 暴击率
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat fire_rate;            // 射速度
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat reload_speed;         // 装弹速度
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat crit_damage;          // 暴击伤害
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat headshot_damage;       // 爆头伤害
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat wpn_penetrate;        // 穿透力
    /// <summary>
    /// Base value for Weapon_penetrate, loaded from the penetrate column. wpn_penetrate above is a
    /// separate field, reached through Wpn_penetrate, that LoadDataById does not set.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat penetrate;            // 穿透力
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat magazine_size;        // 弹匣数量
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat recoil;               // 稳定性
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat accuracy;             // 准确度
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat accuracy_angle;        // 准确度偏移角度
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat stability_angle;        // 稳定度偏移角度

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat max_value;              // 最大抖动值
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat up_value;               // 上升度
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat down_value;             // 下降度
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat shake_value;            // 震颤刚性值
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat back_speed;              // 回归速度

    public string sound_reload;         // 装弹音效
    public string sound_fire;           // 开枪音效

    private string m_fireEffect;
    public string sound_ShellFall;      // 弹壳掉落音效

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat aim_fov;                // 聚焦fov
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat aim_angle;              // 准心角度

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat para_1;                 // 后坐力影响系数1
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat para_2;                 // 后坐力影响系数2

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt is_ballistic;             // 是否需要提升初始弹道
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat spark_type;             // 准星动弹系数(加速度法)
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat spark_rate;             // 准星动弹系数(加速度法)
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat increase_spped;         // 准星左缩右散手感加速度加/减值增幅
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat decrease_speed;         // 准星左缩右散手感加速度减值增幅

    /// <summary>
    /// Cached results of the Weapon_ getters. A value of 0 or below means not yet worked out, so
    /// the next read computes base plus bonus and stores it.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat weapon_fire_power;     // 武器攻击力
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat weapon_crit;           // 武器暴击率
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat weapon_magazine_size;  // 武器弹匣数量
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat weapon_penetrate;      // 武器穿透力
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat weapon_fire_rate;      // 武器射速度
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat weapon_reload_speed;   // 武器装弹速度
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat weapon_accuracy;       // 武器准确度
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat weapon_recoil;         // 武器稳定性

    public bool m_IsLoadSpecialBullet;                //是否加载特殊子弹
    /// <summary>
    /// Created on the first LoadDataById and reused after that, so later loads refill the same
    /// SpecialBulletItem and reuse its weapon-to-item map.
    /// </summary>
    private SpecialBulletItem m_bulletItem;           //特殊子弹
    public WeaponData() { 

    }
    /// <summary>
    /// 暴击伤害
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Crit_damage
    {
        get { return crit_damage; }
        set { crit_damage = value; }
    }

    /// <summary>
    /// 穿透力
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Wpn_penetrate
    {
        get { return wpn_penetrate; }
        set { wpn_penetrate = value; }
    }

    /// <summary>
    /// 稳定度
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Recoil
    {
        get { return recoil; }
        set { recoil = value; }
    }

    /// <summary>
    /// 枪口效果
    /// </summary>
    public string FireEffect
    {
        get
        {
            return m_fireEffect;
        }
        set
        {
            m_fireEffect = value;
        }
    }

    /// <summary>
    /// 总战力
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Weapon_all_combat
    {
        // The getter returns base plus the level's combat bonus, but the setter writes only the
        // base: setting 100 with a combat_add of 20 makes the getter return 120.
        get { return combat + combat_add; }
        set { combat = value; }
    }

    /// <summary>
    /// 武器攻击力
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Weapon_fire_power
    {
        get {
            // With fire_power 50 and fire_power_add 10, the first read stores 60, and later reads
            // return 60 until LoadDataById clears the field. A sum of 0 or less is never kept and
            // is recomputed on each read. Setting 0 or below through the setter also makes the
            // next read recompute.
            if (weapon_fire_power <= 0.0f)
            {
                weapon_fire_power = fire_power + fire_power_add;
            }
            return weapon_fire_power; 
        }
        set { weapon_fire_power = value; }
    }

    /// <summary>
    /// 武器暴击率
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Weapon_crit
    {
        get {
            // Same lazy caching as Weapon_fire_power, using crit plus crit_add.
            if (weapon_crit <= 0.0f)
            {
                weapon_crit = crit + crit_add;
            }
            return weapon_crit; 
        }
        set { weapon_crit = value; }
    }

    /// <summary>
    /// 武器弹匣数量
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Weapon_magazine_size
    {
        get {
            // Same caching; because magazine_size is a float, a fractional sum is kept as it is.
            if (weapon_magazine_size <= 0.0f)
            {
                weapon_magazine_size = magazine_size + magazine_size_add;
            }
            return weapon_magazine_size; 
        }
        set { weapon_magazine_size = value; }
    }

    /// <summary>
    /// 武器穿透力
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Weapon_penetrate
    {
        get {
            if (weapon_penetrate <= 0.0f)
            {
                weapon_penetrate = penetrate + penetrate_add;
            }
            return weapon_penetrate; 
        }
        set { weapon_penetrate = value; }
    }

    /// <summary>
    /// 武器射速度
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Weapon_fire_rate
    {
        get {
            if (weapon_fire_rate <= 0.0f)
            {
                weapon_fire_rate = fire_rate + fire_rate_add;
            }
            return weapon_fire_rate; 
        }
        set { weapon_fire_rate = value; }
    }

    /// <summary>
    /// 武器装弹速度
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Weapon_reload_speed
    {
        get {
            if (weapon_reload_speed <= 0.0f)
            {
                weapon_reload_speed = reload_speed + reload_speed_add;
            }
            return weapon_reload_speed; 
        }
        set { weapon_reload_speed = value; }
    }

    /// <summary>
    /// 武器准确度
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Weapon_accuracy
    {
        get {
            // GetRandomRotation reads this getter, so the first spread calculation after a load
            // can be what fills the cache.
            if (weapon_accuracy <= 0.0f)
            {
                weapon_accuracy = accuracy + accuracy_add; 
            }
            return weapon_accuracy; 
        }
        set { weapon_accuracy = value; }
    }

    /// <summary>
    /// 武器稳定性
    /// </summary>
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Weapon_recoil
    {
        get {
            if (weapon_recoil <= 0.0f)
            {
                weapon_recoil = recoil + recoil_add;
            }
            return weapon_recoil; 
        }
        set { weapon_recoil = value; }
    }

    /// <summary>
    /// 特殊子弹道具
    /// </summary>
    public SpecialBulletItem BulletItem
    {
        get
        {
            return this.m_bulletItem;
        }
        set
        {
            this.m_bulletItem = value;
        }
    }

    public string GetAllId(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt id, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt level)
    {
        // Packs weapon ID and level into one number string: id 12 and level 5 give 12 * 1000 + 5 =
        // 12005. The level must stay below 1000 or it spills into the ID digits.
        string allid = ((int)id * 1000 + (int)level) + string.Empty;
        return allid;
    }

    public void LoadDataById(string wpn_all_ID)
    {
        // The string "-1" means no weapon; the method returns with every field, the caches and the
        // bullet item unchanged.
        if (wpn_all_ID == "-1")
        {
            return;
        }
        this.wpn_all_ID = wpn_all_ID;
        // wpn_up is keyed by the full ID, and its wpn_ID column gives the base weapon ID used for
        // every wpnConfig lookup below.
        this.wpn_ID = wpn_up.Instance().getIntById(wpn_all_ID, "wpn_ID");
        this.wpn_lv = wpn_up.Instance().getIntById(wpn_all_ID, "wpn_lv");
        this.wpn_money = wpn_up.Instance().getFloatById(wpn_all_ID, "wpn_money");
        this.combat_add = wpn_up.Instance().getFloatById(wpn_all_ID, "wpn_combat_add");
        this.fire_power_add = wpn_up.Instance().getFloatById(wpn_all_ID, "fire_power_add");
        this.penetrate_add = wpn_up.Instance().getFloatById(wpn_all_ID, "penetrate_add");
        this.crit_add = wpn_up.Instance().getFloatById(wpn_all_ID, "crit_add");
        this.fire_rate_add = wpn_up.Instance().getFloatById(wpn_all_ID, "fire_rate_add");
        this.magazine_size_add = wpn_up.Instance().getFloatById(wpn_all_ID, "magazine_size_add");
        this.reload_speed_add = wpn_up.Instance().getFloatById(wpn_all_ID, "reload_speed_add");
        this.accuracy_add = wpn_up.Instance().getFloatById(wpn_all_ID, "accuracy_add");
        this.recoil_add = wpn_up.Instance().getFloatById(wpn_all_ID, "recoil_add");

        wpn_ID = this.wpn_ID;
        // Turns the base ID into the string key that wpnConfig expects, for example 12 gives "12".
        string s = wpn_ID + string.Empty;
        this.wpn_type = wpnConfig.Instance().getFloatById(s, "wpn_type");
        this.type_name = wpnConfig.Instance().getById(s, "type_name");
        this.wpn_name = wpnConfig.Instance().getById(s, "wpn_name");
        // highest_star and highest_level are read as ints and widened into obscured floats.
        this.highest_star = wpnConfig.Instance().getIntById(s, "highest_star");
        this.highest_level = wpnConfig.Instance().getIntById(s, "highest_level");
        this.wpn_model = wpnConfig.Instance().getById(s, "wpn_model");
        this.wpn_texture = wpnConfig.Instance().getById(s, "wpn_texture");
        this.combat = wpnConfig.Instance().getFloatById(s, "wpn_combat");

        this.sound_reload = wpnConfig.Instance().getById(s, "sound_reload");
        this.sound_fire = wpnConfig.Instance().getById(s, "sound_fire");
        this.m_fireEffect = wpnConfig.Instance().getById(s, "fire_effect");

        this.fire_power = wpnConfig.Instance().getFloatById(s, "fire_power");
        this.crit = wpnConfig.Instance().getFloatById(s, "crit");
        this.fire_rate = wpnConfig.Instance().getFloatById(s, "fire_rate");
        this.magazine_size = wpnConfig.Instance().getFloatById(s, "magazine_size");
        this.reload_speed = wpnConfig.Instance().getFloatById(s, "reload_speed");
        this.crit_damage = wpnConfig.Instance().getFloatById(s, "crit_damage");
        this.headshot_damage = wpnConfig.Instance().getFloatById(s, "headshot_damage");
        this.penetrate = wpnConfig.Instance().getFloatById(s, "penetrate");
        this.accuracy = wpnConfig.Instance().getFloatById(s, "accuracy");
        this.accuracy_angle = wpnConfig.Instance().getFloatById(s, "accuracy_angle");
        this.stability_angle = wpnConfig.Instance().getFloatById(s, "stability_angle");
        this.recoil = wpnConfig.Instance().getFloatById(s, "recoil");

        this.max_value = wpnConfig.Instance().getFloatById(s, "max_value");
        this.up_value = wpnConfig.Instance().getFloatById(s, "up_value");
        this.down_value = wpnConfig.Instance().getFloatById(s, "down_value");
        this.shake_value = wpnConfig.Instance().getFloatById(s, "shake_value");
        this.back_speed = wpnConfig.Instance().getFloatById(s, "back_speed");

        this.aim_fov = wpnConfig.Instance().getFloatById(s, "aim_fov");
        this.aim_angle = wpnConfig.Instance().getFloatById(s, "aim_angle");

        this.para_1 = wpnConfig.Instance().getFloatById(s, "para_1");
        this.para_2 = wpnConfig.Instance().getFloatById(s, "para_2");

        this.is_ballistic = wpnConfig.Instance().getIntById(s, "is_ballistic");                     // 是否需要提升初始弹道
        this.spark_type = wpnConfig.Instance().getFloatById(s, "spark_type");                      // 准星动弹算法
        this.spark_rate = wpnConfig.Instance().getFloatById(s, "spark_rate");                       // 准星动弹系数(加速度法)
        this.increase_spped = wpnConfig.Instance().getFloatById(s, "increase_spped");               // 准星左缩右散手感加速度加/减值增幅
        this.decrease_speed = wpnConfig.Instance().getFloatById(s, "decrease_speed");               // 准星左缩右散手感加速度减值增幅

        // The caches must be cleared after the new base and bonus values are in place; otherwise
        // the Weapon_ getters would keep returning stats from the previously loaded level or
        // weapon.
        this.weapon_accuracy = 0.0f;
        this.weapon_crit = 0.0f;
        this.weapon_fire_power = 0.0f;
        this.weapon_fire_rate = 0.0f;
        this.weapon_magazine_size = 0.0f;
        this.weapon_penetrate = 0.0f;
        this.weapon_recoil = 0.0f;
        this.weapon_reload_speed = 0.0f;
        if (m_bulletItem == null) {
            m_bulletItem = new SpecialBulletItem();
        }
        // Passes the base wpn_ID; LoadSpecialBulletItem divides it by 1000 only if it has more
        // than four digits.
        m_bulletItem.LoadSpecialBulletItem(this.wpn_ID);

    }

    /// <summary>
    /// 创建激光
    /// </summary>
    /// <param name="source">发射子弹的GameObject</param>
    /// <param name="slot">转换点</param>
    public void CreateLaser(GameObject source, Transform slot)
    {
        // Type 1 spawns nine Laser1 effects in a 3 by 3 fan, type 2 spawns one Laser2, and any
        // other type spawns nothing. The exact float compare matches table values of exactly 1 or
        // 2.
        if (wpn_type == 1.0f)
        {
            // Euler of zero gives zero angles, so each fan rotation is just the offset pair. For i
            // 0 and j 2 it is 0.3 degrees about x and -0.3 degrees about y, applied after the
            // slot's own rotation.
            Quaternion quaternion = Quaternion.Euler(Vector3.zero);
            float[] horizontalArray = { 0.3f, 0, -0.3f };
            float[] verticalArray = { 0.3f, 0, -0.3f };

            for (int i = 0; i < horizontalArray.Length; i++)
            {
                for (int j = 0; j < verticalArray.Length; j++)
                {
                    Quaternion tempQuaternion = Quaternion.Euler(quaternion.eulerAngles.x + horizontalArray[i], quaternion.eulerAngles.y + verticalArray[j], quaternion.eulerAngles.z);
                    // Loads the prefab from the effect/Laser1 path under a Resources folder and
                    // places it at the slot with the fan rotation.
                    GameObject clone = UnityEngine.Object.Instantiate(Resources.Load("effect/Laser1"), slot.position, slot.rotation * tempQuaternion) as GameObject;
                    // Parenting to the slot and then zeroing the local position keeps the laser on
                    // the slot and moving with it; the local scale is reset to 1 relative to the
                    // slot.
                    clone.transform.parent = slot;
                    clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    clone.transform.localPosition = Vector3.zero;
                    // Each laser gets a BULLET_LINE event carrying the shooter and its index
                    // i*3+j, from 0 to 8, row by row. DontRequireReceiver lets the send pass
                    // quietly when the clone has no listener.
                    vp_TargetEvent<GameObject, int>.Send(clone, EventName.BULLET_LINE, source, i * 3 + j, vp_TargetEventOptions.DontRequireReceiver);
                }
            }
        }
        else if (wpn_type == 2.0f)
        {
            GameObject clone = UnityEngine.Object.Instantiate(Resources.Load("effect/Laser2"), slot.position, slot.rotation) as GameObject;
            clone.transform.parent = slot;
            clone.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            clone.transform.localPosition = Vector3.zero;
            // The single laser always gets index 0.
            vp_TargetEvent<GameObject, int>.Send(clone, EventName.BULLET_LINE, source, 0, vp_TargetEventOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Adds random spread to a shot rotation. The x and y Euler angles each get their own offset,
    /// drawn within plus or minus accuracy_angle times (1 - Weapon_accuracy). With accuracy_angle 2
    /// and accuracy 0.75, that range is plus or minus 0.5 degrees. With accuracy 1 the range is 0,
    /// and only the Euler round trip touches the rotation. The z angle is kept.
    /// </summary>
    public static Quaternion GetRandomRotation(WeaponData wd, Quaternion _value)
    {
        float horizontalAngle = wd.accuracy_angle;
        float weaponAccuracy = wd.Weapon_accuracy;
        // Fixed at 0, so the factor (1 + verticalAngle * para_1) is 1 and para_1 does not change
        // the range here.
        float verticalAngle = 0;
        Quaternion tempValue = _value;
        Vector3 tempVector = tempValue.eulerAngles;
        float valueOne = UnityEngine.Random.Range(-horizontalAngle * (1f - (float)weaponAccuracy) * (1 + verticalAngle * wd.para_1), horizontalAngle * (1f - (float)weaponAccuracy) * (1 + verticalAngle * wd.para_1));
        float valueTwo = UnityEngine.Random.Range(-horizontalAngle * (1f - (float)weaponAccuracy) * (1 + verticalAngle * wd.para_1), horizontalAngle * (1f - (float)weaponAccuracy) * (1 + verticalAngle * wd.para_1));
        Vector3 tempValue2 = new Vector3(tempVector.x + valueOne, tempVector.y + valueTwo, tempVector.z);
        tempValue = Quaternion.Euler(tempValue2);

        return tempValue;
    }

}
