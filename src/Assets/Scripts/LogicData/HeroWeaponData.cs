/*
 * Builds one weapon's stats by reading its base row from wpnConfig, adding part and upgrade
 * bonuses from WeaponDataManager and wpn_parts, and serving the summed totals through the Weapon_*
 * properties. LoadDataById decodes the numeric weapon ID and either loads directly or hands off to
 * LoadDataByIdAndLevel when the ID carries a level. Both paths fill the base fields, then the
 * *_add bonuses, then zero the cached totals so each Weapon_* getter recomputes base plus bonus on
 * its next read. PlayerAdd must run after loading, since it reads those totals and writes them
 * back with hero bonuses added.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class HeroWeaponData
{
	//	wpn_all_ID：用于记录玩家武器实际属性数值， wpn_ID：用于读取基本武器数据
	public ObscuredInt wpn_all_ID, wpn_ID;

	//	配件属性增量
	private ObscuredFloat combat_add, fire_power_add, penetrate_add, crit_add, fire_rate_add,
		magazine_size_add, reload_speed_add, accuracy_add, recoil_add;
	//	基本属性
	public ObscuredInt wpn_type;
	public string type_name, wpn_name, wpn_model, wpn_texture;
	private ObscuredFloat combat, fire_power, penetrate, crit, fire_rate,
		magazine_size, reload_speed, accuracy, recoil;

	private ObscuredFloat crit_damage;
	public ObscuredFloat Crit_damage { get { return crit_damage; } set { crit_damage = value; } }

	public ObscuredFloat headshot_damage, wpn_penetrate, bullet_nub, accuracy_angle, 
		stability_angle, max_value, up_value, down_value, shake_value, back_speed;
	public string sound_reload, sound_fire, sound_ShellFall;
	public ObscuredFloat aim_fov, aim_angle, para_1, para_2;
	public ObscuredInt is_ballistic;//是否抛壳
	public ObscuredFloat spark_type;        //火花类型
    public ObscuredFloat spark_rate;        //火花产生率 Q 0 1
    public ObscuredFloat increase_spped;
	public ObscuredFloat decrease_speed;
	/// <summary>
	/// Cached total per stat, where zero or below means not yet computed, so the matching Weapon_*
	/// getter fills it from base plus bonus. Both load methods reset all nine to 0 to force that
	/// recompute.
	/// </summary>
	private ObscuredFloat m_combat_Total ;
	private ObscuredFloat m_fire_power_Total ;
	private ObscuredFloat m_penetrate_Total ;
	private ObscuredFloat m_crit_Total ;
	private ObscuredFloat m_fire_rate_Total ;
	private ObscuredFloat m_magazine_size_Total ;
	private ObscuredFloat m_reload_speed_Total ;
	private ObscuredFloat m_accuracy_Total ;
	private ObscuredFloat m_recoil_Total ;
	public bool m_IsLoadSpecialBullet = false;

	/// <summary>
	/// Lazy total: combat 50 with combat_add 12 gives 62 on first read, and that value is kept
	/// until a load resets it. A sum that is still at or below 0 is recomputed on every read, and a
	/// value at or below 0 that is assigned through the setter is replaced on the next get.
	/// </summary>
	public ObscuredFloat Weapon_all_combat
	{
		get {
			if((float)m_combat_Total <= 0){
				m_combat_Total = (float)combat + (float)combat_add;
			}
			return m_combat_Total;
		}
		// The setter writes the cache directly, so an assigned value stands until a load zeros it;
		// PlayerAdd relies on this.
		set { m_combat_Total =value;}
	}
	public ObscuredFloat Weapon_fire_power
	{
		get {
			if((float)m_fire_power_Total <= 0){
				m_fire_power_Total = (float)fire_power + (float)fire_power_add;
			}
			return m_fire_power_Total;
		}
		set { m_fire_power_Total =  value;}
	}
	public ObscuredFloat Weapon_penetrate
	{
		get {
			if((float)m_penetrate_Total <= 0){
				m_penetrate_Total = (float)penetrate + (float)penetrate_add;
			}
			return m_penetrate_Total;
		}
		set { m_penetrate_Total = value; }
	}
	public ObscuredFloat Weapon_crit
	{
		get {
			if((float)m_crit_Total <= 0){
				m_crit_Total = (float)crit + (float)crit_add;
			}
			return m_crit_Total;
		}
		set {m_crit_Total =  value;}
	}
	public ObscuredFloat Weapon_fire_rate
	{
		get {
			if((float)m_fire_rate_Total <= 0){
				m_fire_rate_Total = (float)fire_rate + (float)fire_rate_add;
			}
			return m_fire_rate_Total;
		}
		set { m_fire_rate_Total = value; }
	}
	public ObscuredFloat Weapon_magazine_size
	{
		get {
			if((float)m_magazine_size_Total <= 0){
				m_magazine_size_Total = (float)magazine_size + (float)magazine_size_add;
			}
			return m_magazine_size_Total;
		}
		set { m_magazine_size_Total = value; }
	}

	public ObscuredFloat Weapon_reload_speed
	{
		get {
			if((float)m_reload_speed_Total <= 0){
				m_reload_speed_Total = (float)reload_speed + (float)reload_speed_add;
			}
			return m_reload_speed_Total;
		}
		set { m_reload_speed_Total = value; }
	}
	public ObscuredFloat Weapon_accuracy
	{
		get {
			if((float)m_accuracy_Total <= 0){
				m_accuracy_Total = (float)accuracy + (float)accuracy_add;
			}
			return m_accuracy_Total;
		}
		set { m_accuracy_Total = value; }
	}
	public ObscuredFloat Weapon_recoil
	{
		get {
			if((float)m_recoil_Total <= 0){
				m_recoil_Total = (float)recoil + (float)recoil_add;
			}
			return m_recoil_Total;
		}
		set { m_recoil_Total = value; }
	}
	/// <summary>
	/// Created lazily by the load methods and reused across loads rather than replaced.
	/// </summary>
	private	SpecialBulletItem m_bulletItem;
	public SpecialBulletItem BulletItem{
		get{
			return m_bulletItem;
		}
		set{
			m_bulletItem = value;
		}
	}
	/// <summary>
	/// Parses weaponID with int.Parse, so non-numeric text throws. IDs longer than four characters
	/// carry three trailing digits: if they exceed 1 they are treated as a level and loading moves
	/// to LoadDataByIdAndLevel. For example, "1203005" gives 5, so the level path runs with level
	/// 5.
	/// </summary>
	public void LoadDataById(string weaponID)
	{
		wpn_all_ID = int.Parse(weaponID);
		int temp_wpn_all_ID = wpn_all_ID;
		
		//	处理武器随机属性信息，过滤掉无用信息
		if (weaponID.Length>4)
		{
			if ((int)(temp_wpn_all_ID%1000)>1)
			{
                LoadDataByIdAndLevel(weaponID, (int)(temp_wpn_all_ID % 1000));
				return;
			}
			else
			{
				// A trailing 000 or 001 is dropped by integer division, so 1203001 / 1000 = 1203.
				temp_wpn_all_ID = temp_wpn_all_ID / 1000;
			}
		}

		//	读取基本数据
		wpn_ID = temp_wpn_all_ID;
		// Every config lookup below uses wpn_ID, the shortened ID, while wpn_all_ID keeps the full
		// value for the bullet item.
		wpn_type = (ObscuredInt)wpnConfig.Instance().getIntById(wpn_ID.ToString(),"wpn_type");
		//	wpn_type=1 Sniper		2 SMG		3 AR		4 Shooter		5 Pistol		6 LMG
		type_name=wpnConfig.Instance().getById(wpn_ID.ToString(),"type_name");
		wpn_name=wpnConfig.Instance().getById(wpn_ID.ToString(),"wpn_name");
		wpn_model=wpnConfig.Instance().getById(wpn_ID.ToString(),"wpn_model");
		wpn_texture=wpnConfig.Instance().getById(wpn_ID.ToString(),"wpn_texture");
		combat=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"wpn_combat");
		fire_power=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"fire_power");
		penetrate=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"penetrate");
		crit=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"crit");
		fire_rate=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"fire_rate");
		magazine_size=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"magazine_size");
		reload_speed=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"reload_speed");
		accuracy=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"accuracy");
		recoil=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"recoil");
		crit_damage=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"crit_damage");
		headshot_damage=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"headshot_damage");
		//提供穿过物体能力，基础武器（第1把）最大可穿过20mm厚的物体，每层扣5%伤害
		wpn_penetrate=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"wpn_penetrate");
		bullet_nub=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"bullet_nub");
		accuracy_angle=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"accuracy_angle");
		stability_angle=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"stability_angle");
		max_value=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"max_value");
		up_value=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"up_value");
		down_value=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"down_value");
		shake_value=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"shake_value");
		back_speed=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"back_speed");
		sound_reload=wpnConfig.Instance().getById(wpn_ID.ToString(),"sound_reload");
		sound_fire=wpnConfig.Instance().getById(wpn_ID.ToString(),"sound_fire");
		aim_fov=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"aim_fov");
		aim_angle=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"aim_angle");
		para_1=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"para_1");
		para_2=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"para_2");
        is_ballistic = wpnConfig.Instance().getIntById(wpn_ID.ToString(), "is_ballistic");

        spark_type = wpnConfig.Instance().getFloatById(wpn_ID.ToString(), "spark_type");
        spark_rate = wpnConfig.Instance().getFloatById(wpn_ID.ToString(), "spark_rate");

        increase_spped=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"increase_spped");//加载动画速度
		decrease_speed=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"decrease_speed");//退弹夹动画速度

        // A negative full ID stops after the base fields. The bonuses, cached totals and bullet
        // item then keep whatever an earlier load left in them.
        if (wpn_all_ID < 0)
		{
			return;
		}

		//	计算配件加成属性为var_add
		int part_combat=0;
		int WpnNum=WeaponDataManager.WEAPONNUM;
		// Index built from the ID digits: for base ID 1203, i = 12 - 11 = 1 and j = 1 * WEAPONNUM
		// + 3 - 1 = WEAPONNUM + 2. The result j is passed as the index argument to the
		// current-state lookups below.
		int i = temp_wpn_all_ID/100-11;
		int j = i*WpnNum + temp_wpn_all_ID-temp_wpn_all_ID/100*100-1;
		// Sums wpn_combat_add over the part slots numbered 1 to WEAPONPARTALLNUM, looking up each
		// slot's config ID in wpn_parts by its string form.
		for (int k = 0; k < WeaponDataManager.WEAPONPARTALLNUM; k++)
		{
			int ConfigID = WeaponDataManager.instance.GetPartConfigID(temp_wpn_all_ID, k + 1);
			part_combat += wpn_parts.Instance().getIntById(ConfigID.ToString(),"wpn_combat_add");
		}
		

		combat_add = part_combat;
		// Fire power takes its bonus from the weapon's current attack. Each other stat draws from
		// one part type, such as penetrate from Barrel and recoil from GunStock.
		fire_power_add = WeaponDataManager.instance.GetWeaponCurAttack (temp_wpn_all_ID, j);
		penetrate_add = WeaponDataManager.instance.GetPartCurAttachAttr (temp_wpn_all_ID, j, WeaponDataManager.EN_WEAPONPART.Barrel);
		crit_add = WeaponDataManager.instance.GetPartCurAttachAttr (temp_wpn_all_ID, j, WeaponDataManager.EN_WEAPONPART.GunBody);
		fire_rate_add = WeaponDataManager.instance.GetPartCurAttachAttr (temp_wpn_all_ID, j, WeaponDataManager.EN_WEAPONPART.GunTrigger);
		magazine_size_add = WeaponDataManager.instance.GetPartCurAttachAttr (temp_wpn_all_ID, j, WeaponDataManager.EN_WEAPONPART.Magazine);
		reload_speed_add = WeaponDataManager.instance.GetPartCurAttachAttr (temp_wpn_all_ID, j, WeaponDataManager.EN_WEAPONPART.Grip);
		accuracy_add = WeaponDataManager.instance.GetPartCurAttachAttr (temp_wpn_all_ID, j, WeaponDataManager.EN_WEAPONPART.GunSight);
		recoil_add = WeaponDataManager.instance.GetPartCurAttachAttr (temp_wpn_all_ID, j, WeaponDataManager.EN_WEAPONPART.GunStock);
		// Zeroing the caches after the new base and bonus values are in place makes each Weapon_*
		// getter rebuild its total from this load. Without this, totals cached by a previous load,
		// including PlayerAdd bonuses, would survive.
		m_combat_Total = 0;
		m_accuracy_Total =0;
		m_crit_Total =0;
		m_fire_power_Total =0;
		m_fire_rate_Total =0;
		m_magazine_size_Total = 0;
		m_penetrate_Total=0;
		m_recoil_Total=0;
		m_reload_speed_Total =0;

		// The bullet item is given the full ID, level digits included, not the shortened wpn_ID.
		if(m_bulletItem == null){
			m_bulletItem = new SpecialBulletItem();
		}
		m_bulletItem.LoadSpecialBulletItem(wpn_all_ID);
	}
	

	/// <summary>
	/// Runs the same steps as LoadDataById but takes the level explicitly. Any ID longer than four
	/// characters loses its last three digits regardless of their value. Bonuses come from
	/// per-level lookups instead of the current-state ones, so no j index is computed.
	/// </summary>
	public void LoadDataByIdAndLevel(string weaponID, int level)
	{
		wpn_all_ID = int.Parse(weaponID);
		int temp_wpn_all_ID = wpn_all_ID;
		
		//	处理武器随机属性信息，过滤掉无用信息
		if (weaponID.Length>4)
		{
			temp_wpn_all_ID = temp_wpn_all_ID / 1000;
		}
		
		//	读取基本数据
		wpn_ID = temp_wpn_all_ID;
		wpn_type = (ObscuredInt)wpnConfig.Instance().getIntById(wpn_ID.ToString(),"wpn_type");
		//	wpn_type=1 Sniper		2 SMG		3 AR		4 Shooter		5 Pistol		6 LMG
		type_name=wpnConfig.Instance().getById(wpn_ID.ToString(),"type_name");
		wpn_name=wpnConfig.Instance().getById(wpn_ID.ToString(),"wpn_name");
		wpn_model=wpnConfig.Instance().getById(wpn_ID.ToString(),"wpn_model");
		wpn_texture=wpnConfig.Instance().getById(wpn_ID.ToString(),"wpn_texture");
		combat=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"wpn_combat");
		fire_power=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"fire_power");
		penetrate=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"penetrate");
		crit=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"crit");
		fire_rate=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"fire_rate");
		magazine_size=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"magazine_size");
		reload_speed=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"reload_speed");
		accuracy=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"accuracy");
		recoil=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"recoil");
		crit_damage=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"crit_damage");
		headshot_damage=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"headshot_damage");
		//提供穿过物体能力，基础武器（第1把）最大可穿过20mm厚的物体，每层扣5%伤害
		wpn_penetrate=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"wpn_penetrate");
		bullet_nub=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"bullet_nub");
		accuracy_angle=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"accuracy_angle");
		stability_angle=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"stability_angle");
		max_value=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"max_value");
		up_value=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"up_value");
		down_value=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"down_value");
		shake_value=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"shake_value");
		back_speed=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"back_speed");
		sound_reload=wpnConfig.Instance().getById(wpn_ID.ToString(),"sound_reload");
		sound_fire=wpnConfig.Instance().getById(wpn_ID.ToString(),"sound_fire");
		aim_fov=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"aim_fov");
		aim_angle=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"aim_angle");
		para_1=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"para_1");
		para_2=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"para_2");
		is_ballistic=wpnConfig.Instance().getIntById(wpn_ID.ToString(),"is_ballistic");

		spark_type=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"spark_type");
		spark_rate=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"spark_rate");

		increase_spped=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"increase_spped");//加载动画速度
		decrease_speed=wpnConfig.Instance().getFloatById(wpn_ID.ToString(),"decrease_speed");//退弹夹动画速度
 
		if (wpn_all_ID < 0)
		{
			return;
		}
		
		//	计算配件加成属性为var_add 不能用wpn_all_ID
		int part_combat=0;
		for (int k = 0; k < WeaponDataManager.WEAPONPARTALLNUM; k++)
		{
			int ConfigID = WeaponDataManager.instance.GetPartConfigID(temp_wpn_all_ID, k + 1);
			part_combat += wpn_parts.Instance().getIntById(ConfigID.ToString(),"wpn_combat_add");
		}
		
		//	直接读取武器的加成属性

		combat_add = part_combat;
        // The level is passed straight through to the per-level attack and part-attach lookups,
        // and the part-to-stat mapping matches LoadDataById.
        fire_power_add = WeaponDataManager.instance.GetWeaponAttackByLevel(temp_wpn_all_ID, level);
		penetrate_add = WeaponDataManager.instance.GetPartAttachByLevel (temp_wpn_all_ID,  WeaponDataManager.EN_WEAPONPART.Barrel,level);
		crit_add = WeaponDataManager.instance.GetPartAttachByLevel (temp_wpn_all_ID, WeaponDataManager.EN_WEAPONPART.GunBody,level);
		fire_rate_add = WeaponDataManager.instance.GetPartAttachByLevel (temp_wpn_all_ID,  WeaponDataManager.EN_WEAPONPART.GunTrigger,level);
		magazine_size_add = WeaponDataManager.instance.GetPartAttachByLevel (temp_wpn_all_ID,  WeaponDataManager.EN_WEAPONPART.Magazine,level);
		reload_speed_add = WeaponDataManager.instance.GetPartAttachByLevel (temp_wpn_all_ID, WeaponDataManager.EN_WEAPONPART.Grip,level) ;
		accuracy_add = WeaponDataManager.instance.GetPartAttachByLevel (temp_wpn_all_ID, WeaponDataManager.EN_WEAPONPART.GunSight ,level);
		recoil_add = WeaponDataManager.instance.GetPartAttachByLevel (temp_wpn_all_ID,  WeaponDataManager.EN_WEAPONPART.GunStock,level) ;

		m_combat_Total = 0;
		m_accuracy_Total = 0;
		m_crit_Total = 0;
		m_fire_power_Total = 0;
		m_fire_rate_Total = 0;
		m_magazine_size_Total = 0;
		m_penetrate_Total = 0;
		m_recoil_Total = 0;
		m_reload_speed_Total = 0;
		
		if(m_bulletItem == null){
			m_bulletItem = new SpecialBulletItem();
		}
		// Unlike the config lookups, the bullet item still receives the full ID with the level
		// digits.
		m_bulletItem.LoadSpecialBulletItem(wpn_all_ID);
	}
	
	/// <summary>
	/// Spawns laser effects under slot and announces each one with a BULLET_LINE event targeted at
	/// the new object, passing source and an index. Type 3 gets a 3x3 fan, type 2 gets one beam,
	/// and any other type gets nothing.
	/// </summary>
	public void CreateLaser(GameObject source, Transform slot)
	{
		if ((int)wpn_type==3)
		{
			Quaternion origin = Quaternion.Euler(Vector3.zero);
			float[] array_1 = new float[]{.3f, 0f, -.3f};
			float[] array_2 = new float[]{.3f, 0f, -.3f};
			for (int i=0;i<array_1.Length;i++)
			{
				for (int j=0;j<array_2.Length;j++)
				{
					// Pitch and yaw offsets of +0.3, 0 and -0.3 degrees. For example, i=0 and j=2
					// tilts by (+0.3, -0.3) and is sent index 0*3+2 = 2, so the indices run from 0
					// to 8.
					Quaternion rot = Quaternion.Euler(origin.eulerAngles.x+array_1[i], origin.eulerAngles.y+array_2[j], origin.eulerAngles.z);
					// Instantiating with slot.rotation * rot keeps each fan offset relative to the
					// slot's facing. The as-cast yields null if the loaded asset is not a
					// GameObject.
					GameObject go = UnityEngine.Object.Instantiate(Resources.Load ("effect/laser1"), slot.position, slot.rotation * rot) as GameObject;
					go.transform.parent = slot;
					go.transform.localScale =Vector3.one;
					// Assigning parent alone keeps the world position, so local position and scale
					// are reset afterwards to pin the beam at the slot origin.
					go.transform.localPosition = Vector3.zero;
					// DontRequireReceiver lets the send go ahead when nothing on go listens for
					// BULLET_LINE.
					vp_TargetEvent<GameObject, int>.Send(go, EventName.BULLET_LINE, source, i*3+j, vp_TargetEventOptions.DontRequireReceiver);
				}
			}
		}
        else if ((int)wpn_type==2)
		{
			GameObject go = UnityEngine.Object.Instantiate(Resources.Load ("effect/laser2"), slot.position, slot.rotation) as GameObject;
			go.transform.parent = slot;
			go.transform.localScale =Vector3.one;
			go.transform.localPosition = Vector3.zero;
			vp_TargetEvent<GameObject, int>.Send(go, EventName.BULLET_LINE, source, 0, vp_TargetEventOptions.DontRequireReceiver);
		}
	}

    

	//	修改弹道
	public static Quaternion GetRandomRotation(HeroWeaponData wd, Quaternion _value)
	{
		//	射击范围	(569需要加入武器准星范围)
		float accuracy_angle = (float)wd.accuracy_angle;
		//	当前准确度/最大准确度	固定的范围  0.2--0.02
		float c_p = (float)wd.accuracy;
		//	实时变化的衰减比
		float c_v = vp_GlobalEventReturn<float>.Send(EventName.GETCROSSHAIRDISTANCE);
		// Spread half-width is accuracy_angle * (1 - accuracy) * (1 + c_v * para_1). For example,
		// angle 2, accuracy 0.2, c_v 0.5 and para_1 2 give 2 * 0.8 * 2 = 3.2. It reads the base
		// accuracy field rather than Weapon_accuracy, so part bonuses do not change it.
		Quaternion temp = _value;
		
		//	以给定准星的方向为轴线
		Vector3 eulerAngle = temp.eulerAngles;
		// Pitch and yaw are drawn independently from the same symmetric range, and roll is left
		// unchanged.
		float _x = UnityEngine.Random.Range(-accuracy_angle*(1-c_p)*(1+c_v*wd.para_1), accuracy_angle*(1-c_p)*(1+c_v*wd.para_1));
		float _y = UnityEngine.Random.Range(-accuracy_angle*(1-c_p)*(1+c_v*wd.para_1), accuracy_angle*(1-c_p)*(1+c_v*wd.para_1));
		Vector3 vector = new Vector3(eulerAngle.x+_x, eulerAngle.y+_y, eulerAngle.z);
		// The offsets are added in Euler degrees around the incoming aim rotation and converted
		// back into a quaternion.
		temp = Quaternion.Euler(vector);
		return temp;
	}

	/// <summary>
	/// Adds the hero's crit and reload bonuses onto the current totals through the getters and
	/// setters, so it must follow a load. Each further call adds the bonus again, and only the next
	/// load's reset removes it.
	/// </summary>
	public void PlayerAdd (HeroData _playerData)
	{
		Weapon_crit = (float)Weapon_crit + (float)_playerData.hero_total_crit;
		Weapon_reload_speed = (float)Weapon_reload_speed + (float)_playerData.hero_total_reload_speed;
		
	}
	

}
