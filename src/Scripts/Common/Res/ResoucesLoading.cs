/*
 * Builds and serves the PathologicalGames spawn pool named MyGame. Awake first initializes the
 * animator and behavior-tree caches. It then reads PREFEB_CONFIG to load each prefab into
 * PrefabCache and preload a given count into the pool, and finally pre-spawns the enemies listed
 * in enemy_endless into a reuse list. Instantiate spawns a pooled object under the pool's
 * transform, and Remove moves a spawned object away and despawns it. GetAndSetEnemy hands out a
 * cached enemy with a matching type and model, or spawns a new one. Every spawn and remove call
 * looks the pool up by name, so Awake must have run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PathologicalGames;

public class ResoucesLoading : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and returned by Instance.
    /// </summary>
    protected static ResoucesLoading instance;

	//子弹类型key(PoolManager ->Pools)
	public static string ENEMY_BULLET = "EnemyGunBullet";
	public static string PLAYER_BULLET = "PlayerGunBullet";
	public static string ENEMYFIREBOMB = "FireBomb";
	public static string ENEMYFIREGROUND = "FireGround";
	public static string PLAYERGRENADE = "PlayerGrenade";
	public static string ENEMYGRENADE = "EnemyGrenade";
	public static string SHRAPNEL_ENEMY = "Shrapnel_enemy";
	public static string RPG_PRO = "RP_projectile";              	//RPG子弹特效
	public static string RPG_PRO_ENEMY = "RP_projectile_enemy";  	//RPG子弹特效
	public static string AXE_KINGSHIELD_BOSS = "KingShieldAxe";//国王BOSS扔的斧头      
	public static string GRENADE_WARNING_RED = "ef_shoulei_yujing";
	public static string GRENADE_WARNING_GREEN = "ef_shoulei_yujing_lvse";
	public static string GRENADELINE = "line";
	public static string WARNLINE = "WarnLine";
	public static string EF_DIMIAN = "ef_dimian_bao";
	public static string EF_SHADAI = "ef_dimian_bao_shadai"; 
	public static string EF_DIREN = "ef_shouji_diren_hongse";//收集敌人爆出的特效，光效粒子
	public static string EF_UAVHURT = "ef_wurenji_shouji";   //无人机碰撞收集爆出蓝色光效特效
	public static string ROCKET_FIREEF = "ef_huojiantong_qiangkou01";   //火焰筒枪口出击效果
	public static string EF_DIREN_GONGJI = "ef_diren_gongji";//敌人近身攻击特效
	
	public static string EF_GUNFIRE = "ef_gunfire";   //枪口吐火

	public static string ENEMY_BLOOD = "EnemyBlood";      //敌人血条预置
	public static string ENEMY_SCANE_PLATE = "EnemyScanPlane";
    public static string ENEMY_SCORE = "EnemyScore";
    public static string SCORE_DES = "ScoreDes";

	/// <summary>
	/// 敌人爆炸子对象
	/// </summary>
    public static string ENEMYZOMBIEBOMB = "ZombieBomb";//普通僵尸爆炸
    public static string RPG_BOMB = "ef_huojiantong_baozha";//火箭炮爆炸
    public static string OIL_BOMB = "ef_Youqitong_baozha";//油气桶爆炸
    public static string AVATAR_BOMBEFFECT = "ef_quanpingbaozha";//全屏爆炸特效
	public static string AVATAR_BOMB = "AvatarBomb";//玩家使用爆炸功能脚本

    public static string SPRAYVENOM = "SprayVenom";//毒液爆炸


    public static ResoucesLoading Instance
    {
        get
        {
            // A container is created only when no instance is set and no object named
            // ResoucesLoading exists. If such an object exists but its Awake has not run yet, the
            // getter returns null.
            if (!instance && GameObject.Find("ResoucesLoading") == null)
            {
                GameObject container = new GameObject();
                container.name = "ResoucesLoading";
                DontDestroyOnLoad(container);

                // AddComponent runs Awake right away, so the whole pool setup and enemy preload
                // happen inside this first Instance access.
                instance = container.AddComponent<ResoucesLoading>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;

        // The order matters. LoadEnemysCache spawns from the pool and takes animators from
        // AnimatorCommon, and both are set up by loadObject.
        loadObject();
        LoadEnemysCache();
    }
    private void loadObject()
    {
        AnimatorCommon.Instance.Init();
        NS_AI.AIBehaviorTreeCache.Instance.Init();
        instance.LoadPrefabCache();
    }

    private void LoadPrefabCache()
    {
        // The SpawnPool is created on this DontDestroyOnLoad object. Every other method finds it
        // again through PoolManager.Pools["MyGame"].
        SpawnPool pool = PoolManager.Pools.Create("MyGame", this.gameObject);
        CSVReader reader = new CSVReader("PREFEB_CONFIG");
        for (int k = reader.num(), i = 0; i < k; ++i)
        {
            string name = reader.get(i, "name");
            string path = reader.get(i, "path");
            // The prefab is loaded from path plus name but cached under the name alone. If two
            // rows share a name, the first load is kept and both rows get a pool built from it.
            PrefabCache.Instance.CreateOne(path + name, name);

            int count = reader.getInt(i, "count");
            // If the load failed, Get returns null here and the PrefabPool is built around null.
            PrefabPool prefabPool = new PrefabPool(PrefabCache.Instance.Get(name));
            prefabPool.preloadAmount = count;
            pool.CreatePrefabPool(prefabPool);
        }
    }

    /// <summary>
    /// 移除
    /// </summary>
    /// <param name="t"></param>
    public void Remove(Transform t)
    {
        if (t == null)
        {
            return;
        }
        SpawnPool pool = PoolManager.Pools["MyGame"];
        // Only objects the pool reports as spawned are reset and despawned. Any other transform is
        // left untouched.
        if (pool != null && pool.IsSpawned(t))
        {
            InitDespawnedObject(t);
            EnemyModel c=t.GetComponent<EnemyModel>();
            if (c)
            {
                // The despawned enemy is renamed to "enemy" followed by its type.
                c.gameObject.name = "enemy"+c.enemy_type.ToString();
            }
            // The despawned object is reparented under the pool's transform.
            pool.Despawn(t, pool.transform);
        }
    }

    public void RemoveAllDespawn()
    {
        SpawnPool pool = PoolManager.Pools["MyGame"];

        if (pool != null)
        {
            pool.DespawnAll2();
        }
    }
	/// <summary>
	/// 初始化回收对象
	/// </summary>
	/// <param name="prefab"></param>
	private void InitDespawnedObject(Transform prefab)
	{
		// Moves the object to (-500, -500, -500) before it goes back to the pool.
		prefab.position = -500 * Vector3.one;
	}

    /// <summary>
    /// 克隆
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public GameObject Instantiate(string key)
    {
        SpawnPool pool = PoolManager.Pools["MyGame"];
        GameObject obj = pool.Spawn(key, Vector3.zero, Quaternion.identity).gameObject;
		// Spawned objects are kept under the pool's transform rather than the scene root.
		obj.transform.SetParent(pool.transform);
        return obj;
    }

	/// <summary>
	/// Puts a transform back under the pool's transform, for example after a caller has reparented
	/// it elsewhere.
	/// </summary>
	public void RestParent(Transform t)
	{
		SpawnPool pool = PoolManager.Pools["MyGame"];
		t.SetParent(pool.transform);
	}

    public GameObject Instantiate(string key, Vector3 pos, Quaternion rotation)
    {
        SpawnPool pool = PoolManager.Pools["MyGame"];

		GameObject obj = pool.Spawn(key, pos, rotation).gameObject;
		obj.transform.SetParent(pool.transform);
        return obj;
    }

    private void OnDestroy()
    {
    }

    // key = enemy_ID
    private void LoadEnemysCache()
    {
        // For each enemy_endless row, enemy_nub copies of that enemy are created and cached. For
        // example, an ID with enemy_nub 3 adds three models to m_modelCache.
        for (int i = 0, len = enemy_endless.Instance().num(); i < len; ++i)
        {
            string key = enemy_endless.Instance().get(i, "enemy_ID");
            int count = enemy_endless.Instance().getIntById(key, "enemy_nub");
            for (int j = 0; j < count; ++j)
            {
                EnemyModel enemyModel = CreateEnemy(key);
                AddModelCache(enemyModel);
            }
        }
    }

    /// <summary>
    /// Holds idle enemy models ready for reuse. GetAndSetEnemy removes what it hands out, and
    /// AddModelCache puts models back.
    /// </summary>
    private List<EnemyModel> m_modelCache = new List<EnemyModel>();
    
    public EnemyModel CreateEnemy(string enemy_ID)
    {
       
        string enemy_model = enemy.Instance().getById(enemy_ID, "enemy_model");
        // A "-1" from the table is logged, but execution continues, so the spawn key below becomes
        // "enemy-1".
        if (enemy_model.Equals("-1"))
        {
            LogSystem.Logger.LogError("can not find enemy enmey_ID=" + enemy_ID);
        }

        var prefab = Instance.Instantiate("enemy" + enemy_model, Vector3.zero, Quaternion.identity).transform;
        // Each new enemy is placed at (-255, -255, -255) after spawning at the origin.
        prefab.position = Vector3.one * -255;

        EnemyModel model = prefab.GetComponent<EnemyModel>();
        model.CreateEnemy(enemy_ID);
        model.Animator.runtimeAnimatorController = AnimatorCommon.Instance.GetAnimator(model.enemy_type);
        // The animator controller is chosen by enemy type, then left disabled with its GameObject
        // inactive.
        model.Animator.enabled = false;
        model.Animator.gameObject.SetActive(false);

        return model;
    }

    public EnemyModel GetAndSetEnemy(string enemy_ID)
    {
        int enemy_type = enemy.Instance().getIntById(enemy_ID, "enemy_type");
        string enemy_model = enemy.Instance().getById(enemy_ID, "enemy_model");
        if (enemy_type == -1)
        {
            LogSystem.Logger.LogError("can not find enemy enmey_ID=" + enemy_ID);
        }

        EnemyModel model = null;
        bool exist = false;
        // This is a linear search for the first cached model whose type and model both match. That
        // model is reactivated if needed and re-initialized with the requested ID.
        for (int i = 0; i < m_modelCache.Count; ++i)
        {
            model = m_modelCache[i];
            if (model.enemy_type == enemy_type && model.enemy_model == enemy_model)
            {
                if (!model.gameObject.activeSelf)
                {
                    model.gameObject.SetActive(true);
                }
                model.SetData(enemy_ID);
                exist = true;
                break;
            }
        }

        if (exist)
        {
            // The match is removed after the loop ends, not during iteration. The returned model
            // stays out of the cache until AddModelCache adds it back.
            m_modelCache.Remove(model);
        }
        else
        {
            // When nothing matches, a fresh enemy is spawned. It is not put into the cache here.
            model = CreateEnemy(enemy_ID);
        }

        return model;
    }

    public void AddModelCache(EnemyModel e)
    {
        // Duplicates are ignored, so returning the same model twice keeps a single entry.
        if (!m_modelCache.Contains(e))
        {
            m_modelCache.Add(e);
        }
    }
}
