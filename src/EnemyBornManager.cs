/*
 * Spawns and tracks a level's enemies and escort characters from the rows of a CSV level table,
 * for story levels and a repeating endless mode. Start picks the table through Init, and
 * LoadEnemys pulls one pooled model per row, plus an optional escort, into m_allenemys under a
 * prefixed row ID. Nothing is placed until FirstArrived calls AddNextCount, which positions the
 * row at the m_currentEnemyCount cursor and each following row that shares its wave and
 * enemy_number. Each enemy death may advance the cursor, and when no spawned enemies remain at the
 * last row the level succeeds or, in endless mode, Init starts the next round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LogSystem;

public class EnemyBornManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the Instance getter never creates one, so it is null until a manager has
	/// woken.
	/// </summary>
	protected static EnemyBornManager instance;

	public static EnemyBornManager Instance
    {
        get
        {
			return instance;
        }
    }

    public GameObject m_sceneUI;
    public GameObject m_fade;
    public GameObject m_luckUi;

    /// <summary>
    /// Index of the last spawned row in m_levelData; rows 0 to this index have gone through
    /// AddNextCount, and the level is finished once it reaches the last row with no spawned enemies
    /// left.
    /// </summary>
    private int m_currentEnemyCount = 0;

    /// <summary>
    /// м޹ؿ
    /// </summary>
    CSVReader m_levelData;

    /// <summary>
    /// ޹ռˢ ʵ ͨ޹ؿ
    /// </summary>
    int m_level_wave;

    /// <summary>
    /// 洢ǰļ
    /// </summary>
    int m_level_count;

    /// <summary>
    /// Found by name on first use and again whenever the cached object has been destroyed, because
    /// Unity's overloaded ! treats a destroyed object as missing; the scene must contain an object
    /// named blindage or .transform throws.
    /// </summary>
    private Transform m_blindage;
    public Transform Blindage
    {
        get
        {
            if (!m_blindage)
            {
                m_blindage = GameObject.Find("blindage").transform; ;
            }
            return m_blindage;
        }
    }
    /// <summary>
    /// AddEnemy and AddPeople look up spawnPoint_N children under this transform.
    /// </summary>
    private Transform m_bornPoint;
    public Transform BornPoint
    {
        get
        {
            if (!m_bornPoint)
            {
                m_bornPoint = GameObject.Find("bornPoint").transform;
            }
            return m_bornPoint;
        }
    }
    private GameObject m_joy;
    public GameObject Joy
    {
        get
        {
            if (!m_joy)
            {
                m_joy = GameObject.Find("joyStickControl");
            }
            return m_joy;
        }
    }

    /// <summary>
    /// Taken from Camera.main, which must exist when this is first read.
    /// </summary>
    private FPSCameraController m_camCtl;
    public FPSCameraController CamCtl
    {
        get
        {
            if (!m_camCtl)
            {
                m_camCtl = Camera.main.gameObject.GetComponent<FPSCameraController>();
            }
            return m_camCtl;
        }
    }

    /// <summary>
    /// Every loaded model of the current table, keyed enemy+rowID or people+rowID by SetEnemyData;
    /// Dictionary.Add throws on a repeated key, so row IDs must be unique. Unlike m_enemys it also
    /// holds models that have not been spawned yet.
    /// </summary>
    private Dictionary<string, EnemyModel> m_allenemys = new Dictionary<string, EnemyModel>();

    /// <summary>
    /// ÿ˲
    /// </summary>
    private Dictionary<int, int> m_waveCount = new Dictionary<int, int>();

    /// <summary>
    /// ʱؿеС
    /// </summary>
    private List<EnemyModel> m_enemys = new List<EnemyModel>();

    /// <summary>
    /// С ߵС
    /// </summary>
    private List<EnemyModel> m_peoples = new List<EnemyModel>();

    /// <summary>
    /// Buffer reused by GetActiveEnemys and refilled on every call.
    /// </summary>
    private List<Transform> m_activeEnemys = new List<Transform>();

    /// <summary>
    /// Holds the text between addFade and fadeOver, which runs only when the tween completes.
    /// </summary>
    private string m_textContent = string.Empty;
    /// <summary>
    /// Static, so it outlives an instance; Awake sets it back to true and showFade clears it, so
    /// the fade shows at most once per manager.
    /// </summary>
    public static bool isFade = true;

    /// <summary>
    /// True until the first PLAYER_FIRST_ARRIVED event; FirstArrived reads it to decide whether
    /// models must be reloaded before spawning.
    /// </summary>
    private bool m_first = true;

    // ޹20ȵĹؿηΧ ȵߵ
    public static int LastWave
    {
        get { return EnemyBornManager.m_lastWave; }
        set { EnemyBornManager.m_lastWave = value; }
    }
    /// <summary>
    /// Highest wave AddEnemy has placed so far; Init resets it to 1 each round.
    /// </summary>
    private static int m_lastWave = 1;

    /// <summary>
    /// GameModeManager is initialised before GameMode is read for the GUARD check, and OnDestroy
    /// unregisters the same handlers under the same condition.
    /// </summary>
    void Awake()
    {
        EnemyBornManager.isFade = true;
        m_sceneUI = GameObject.Instantiate(Resources.Load("battleui/sceneUI")) as GameObject;
        m_sceneUI.name = "sceneUI";

        GameModeManager.Instance.Init();
        // Ϸģʽ ʼؿ
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            this.gameObject.AddComponent<EndlessCalculation>();
        }
      

        instance = this;
        m_level_wave = 0;
        m_level_count = 0;

        // Deaths come back through EnemyDieEvent, which drives the spawning of later rows.
        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, EnemyDieEvent);
        vp_GlobalEventReturn<bool>.Register(EventName.ISLASTENMEY, EventIsLastEnemy);
        if (GameModeManager.GameMode == (int)GameModeManager.E_MODE.GUARD)
        {
            // In GUARD mode AddEnemy does not start activation timers; this event activates the
            // waiting enemies instead.
            vp_GlobalEvent.Register(EventName.PEOPLE_ARRIVED, ActiveEnemys);
        }
        
        vp_GlobalEventReturn<int, int>.Register(EventName.ENEMY_TYPE_COUNT, GetEnemyCount);
        vp_GlobalEvent.Register(EventName.PLAYER_FIRST_ARRIVED, FirstArrived);



        if (FunctionSwitch.m_isDebug)
        {
            Joy.transform.Find("FpsText").gameObject.SetActive(true);
        }

        vp_GlobalEvent.Register(EventName.LEVEL1_GUID_OVER, showFade);
        vp_GlobalEvent.Register(EventName.PLAYER_DOWN_ACTION, playerDownAction);
    }

    /// <summary>
    /// playerматԶ
    /// </summary>
    public void playerDownAction()
    {
        // Stops firing, hides the common event mask and forces a crouch.
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
    }

    /// <summary>
    /// 첽ʾʾ첽
    /// </summary>
    public void showFade()
    {
        // Because isFade only becomes true again in the next Awake, repeated LEVEL1_GUID_OVER
        // events show the fade once.
        if (isFade)
        {
            EnemyBornManager.isFade = false;
            addFade("盾 王 逃 走 了 ， 继 续 追 击 ！");
        }
    }
    /// <summary>
    /// ɺ󲥷
    /// </summary>
    /// <param name="textContent">ʾġıݣͨ/ָֿ</param>
    public void addFade(string textContent)
    {
        m_textContent = textContent;
        m_fade = GameObject.Instantiate(Resources.Load("items/fadeSystem")) as GameObject;

        Canvas fadecanva = m_fade.transform.Find("fadeCanvas").GetComponent<Canvas>();
        // The overlay canvas renders through the UICamera inside m_sceneUI, so Awake must have
        // created the scene UI first.
        fadecanva.worldCamera = m_sceneUI.transform.Find("UICamera").gameObject.GetComponent<Camera>();

        Image fadeImage = fadecanva.transform.Find("fadeImage").GetComponent<Image>();


        Sequence s = DOTween.Sequence();

        // Fades the image alpha to fully opaque over two seconds; fadeOver then shows the stored
        // text.
        s.Append(fadeImage.DOFade(1, 2));

        s.OnComplete(new TweenCallback(fadeOver));
    }
    public void fadeOver()
    {
        // Reads m_fade and m_textContent as they are when the tween ends, so a second addFade
        // before then makes this show the later text on the later overlay.
        TextPopEffect m_text = m_fade.transform.Find("fadeCanvas/fadeImage").GetComponent<TextPopEffect>();
        m_text.ShowTextContent(m_textContent);
    }

    /// <summary>
    /// лUI
    /// </summary>
    /// <param name="isShow"></param>
    public void showLuckBagUi(bool isShow)
    {
        // Nothing in this class assigns m_luckUi; while it is null the call does nothing.
        if (m_luckUi)
        {
            m_luckUi.SetActive(isShow);
        }
        
    }
    /// <summary>
    /// Empties the tracking collections only; the models themselves are handled by ClearGameCache,
    /// which must run first because it iterates m_allenemys.
    /// </summary>
    private void ClearEnemy()
    {
        m_allenemys.Clear();
        m_waveCount.Clear();
        m_enemys.Clear();
        m_peoples.Clear();
    }

    private void OnDestroy()
    {
        ClearGameCache();
        ClearEnemy();
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.ENEMYDEAD, EnemyDieEvent);
        vp_GlobalEventReturn<bool>.Unregister(EventName.ISLASTENMEY, EventIsLastEnemy);
        if (GameModeManager.GameMode == (int)GameModeManager.E_MODE.GUARD)
        {
            vp_GlobalEvent.Unregister(EventName.PEOPLE_ARRIVED, ActiveEnemys);
        }
        
        vp_GlobalEventReturn<int, int>.Unregister(EventName.ENEMY_TYPE_COUNT, GetEnemyCount);
        vp_GlobalEvent.Unregister(EventName.PLAYER_FIRST_ARRIVED, FirstArrived);
        vp_GlobalEvent.Unregister(EventName.LEVEL1_GUID_OVER, showFade);
        vp_GlobalEvent.Unregister(EventName.PLAYER_DOWN_ACTION, playerDownAction);
    }
    private void ClearGameCache()
    {
        ColliderCache.Instance.Clear();//buld
        // Models are stopped and returned to the cache while m_allenemys still holds them, before
        // OnDestroy calls ClearEnemy.
        DisappearAllEnemys();
        RemoveAllEnemy();
        TimerUtil.DestroyAll();
        DOTween.Clear();
        //Ѫ
        DecalManager.Instance.Clear();
        // The shared behavior-tree list of next targets may be absent, so it is cleared only when
        // found.
        SharedVec3List v3 = GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List;
        if (v3 != null)
        {
            v3.Value.Clear();
        }

        CountDownCtrl.Instance.CloseAll();
        ResoucesLoading.Instance.RemoveAllDespawn();//Ѿб
        
    }

    /// <summary>
    /// ¹ؿ
    /// </summary>
    void Start()
    {
        // The endless round resumes from the saved count; Init then increments it, so the first
        // round played is the saved count plus one.
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            m_level_wave = GlobalData.InfiniteLevelCount;
            int max_level = endless_level.Instance().num();
            m_level_count = Mathf.Min(m_level_wave, max_level);
        }
        // Init must run before LoadEnemys because it selects m_levelData.
        Init();
        LoadEnemys();

        // Each button is enabled only when its feature is not locked.
        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_Medikit))
        {
            LevelLockManager.Instance().setMedikitButton(false);
        }
        else
        {
            LevelLockManager.Instance().setMedikitButton(true);
        }

        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_bazooka))
        {
            LevelLockManager.Instance().setBazookaButton(false);
        }
        else
        {
            LevelLockManager.Instance().setBazookaButton(true);
        }
    }
    void FirstArrived()
    {
        // The first arrival only spawns, since Start already loaded the models; later arrivals go
        // through LoadEnemys2, because Init, which the endless round end reschedules, empties
        // m_allenemys.
        if (!m_first)
        {
            this.StartCoroutine("LoadEnemys2");
        }
        else
        {
            AddNextCount();
            m_first = false;
        }
    }

    /// <summary>
    /// ʼԴĻϢ
    /// </summary>
    private void Init()
    {
        // Drops all tracking from the previous round and rewinds the cursor to row 0.
        ClearEnemy();
        //ޱˢ¹ ֳֵͬΪ1
        EnemyBornManager.LastWave = 1;
        m_currentEnemyCount = 0;
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            // Saves the round just reached before incrementing it.
            GlobalData.InfiniteLevelCount = m_level_wave;
            SaveManager.Instance.SaveMaxInfinite(m_level_wave);
            m_level_wave++;
            //ˢ
            int level = m_level_count;
            // The table index advances but is capped at the table count, and the check below keeps
            // it from staying at the cap, so with 5 tables it runs 4, 5, 4, 5 and so on.
            int max_level = endless_level.Instance().num();
            //ڼ
            m_level_count = Mathf.Min(m_level_count + 1, max_level);
            //Ѿ
            if (level == max_level)
            {
                m_level_count = max_level - 1;
            }
            m_levelData = GetEndLessLevelData(m_level_count);
        }
        else
        {
            // Story levels read the CSV named level_ followed by the level number.
            m_levelData = ConfigManager.GetCsvData("level_" + GlobalData.levelNum);
        }

        // Listeners such as SimpleDamage reset their state on NEWLEVEL.
        vp_GlobalEvent.Send(EventName.NEWLEVEL);

        GetWaveCount();
    }
    /// <summary>
    /// ˢ
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    CSVReader GetEndLessLevelData(int level)
    {
        // Builds the round's table by copying rows keyed level_1 through level_20 (for level 3:
        // 3_1 to 3_20) from the combined endless table; missing keys are skipped, so a round has
        // at most 20 rows.
        CSVReader all = endless_level_all.Instance();
        CSVReader list = endless_level_all2.Instance();

        // The target reader is a shared singleton, so the previous round's rows are cleared here.
        list.DataList.Clear();
        //ȡÿش洢ݵ20õ
        for (int i = 0, n = 20; i < n; i++)
        {
            string key = (level) + "_" + (i + 1);
            Dictionary<string, string> _value;
            if (all.Datadic.TryGetValue(key, out _value))
            {
                list.DataList.Add(_value);
            }
        }

        // Rebuilds the ID lookup so getById works on the copied rows.
        list.RefreshDataDic();
        return list;
    }
    private void LoadEnemys()
    {
        for (int i = 0; i < m_levelData.num(); i++)
        {
            LoadOneEnemy(i);
        }
    }

    IEnumerator LoadEnemys2()
    {
        for (int i = 0; i < m_levelData.num(); i++)
        {
            // One frame plus 0.1 s per row, so a 20-row table takes over two seconds before
            // AddNextCount places anything.
            yield return null;
            LoadOneEnemy(i);
            yield return new WaitForSeconds(0.1f);
        }

        AddNextCount();
    }

    void LoadOneEnemy(int i)
    {
        EnemyModel enemy = null;
        string id = m_levelData.get(i, "ID");
        string enemy_id = m_levelData.getById(id, "enemy_ID");

        // A row whose enemy_ID is -1 is only logged.
        if (enemy_id == "-1")
        {
            LogSystem.Logger.LogError("can not find enemy in level_" + GlobalData.levelNum + " ID=" + id);
        }
        else
        {
            if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
            {
                enemy = ResoucesLoading.Instance.GetAndSetEnemy(enemy_id);
                SetEnemyData(id, "enemy", enemy);
            }
            else
            {
                enemy = ResoucesLoading.Instance.GetAndSetEnemy(enemy_id);
                SetEnemyData(id, "enemy", enemy);
                // Story modes drop any boss health-bar component left on the pooled model and add
                // a fresh one only when the guide data gives blood1.
                LevelBoosAk bloodBar = enemy.gameObject.GetComponent<LevelBoosAk>();
                if (bloodBar)
                {
                    Destroy(bloodBar);
                }

                if(enemy.GuidBlood1 != -1)
                {
                    LevelBoosAk bossAk = enemy.gameObject.AddComponent<LevelBoosAk>();
                    bossAk.setBlood(enemy.GuidBlood1, enemy.GuidBlood1Guide);
                }
            }
        }

        //PMӢʿ
        if (GameModeManager.Instance.HavePeople())
        {
            // When escorts exist and the row names one, the enemy is registered and enabled here,
            // the variable is reused for the escort, and the block below registers that; the row
            // then yields both enemy+ID and people+ID entries.
            string pm_ID = m_levelData.getById(id, "pm_ID");

            if (pm_ID != "-1")
            {
                m_allenemys.Add(enemy.ID, enemy);
                enemy.BehaviorTree.EnableBehavior();
                if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
                {
                    enemy = ResoucesLoading.Instance.GetAndSetEnemy(pm_ID);
                    SetEnemyData(id, "people", enemy);
                }
                else
                {
                    enemy = ResoucesLoading.Instance.GetAndSetEnemy(pm_ID);
                    SetEnemyData(id, "people", enemy);
                }
            }
        }

        if (enemy != null)
        {
            m_allenemys.Add(enemy.ID, enemy);
        }
        enemy.BehaviorTree.EnableBehavior();

    }


    /// <summary>
    /// Counts rows per wave into m_waveCount, taking the last row's wave as the highest, so rows
    /// must be ordered by wave or a larger wave has no key and the indexer throws. Waves 1, 1, 2
    /// give {1: 2, 2: 1}; AddEnemy then decrements these, so they become the rows of each wave
    /// still unspawned.
    /// </summary>
    private void GetWaveCount()
    {
        int maxWave = m_levelData.getInt(m_levelData.num() - 1, "wave");
        for (int i = maxWave; i > 0; i--)
        {
            m_waveCount[i] = 0;
        }

        //ʵÿ
        for (int i = 0; i < m_levelData.num(); i++)
        {
            int wave = m_levelData.getInt(i, "wave");
            m_waveCount[wave] = m_waveCount[wave] + 1;
        }
    }

    /// <summary>
    /// ¼Ƿһ
    /// </summary>
    private bool EventIsLastEnemy()
    {
        // Endless mode never reports a last enemy.
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            return false;
        }
        // True when one spawned enemy is left and the cursor is on the last row; the battle UI is
        // disabled as a side effect.
        if (m_enemys.Count == 1 && m_currentEnemyCount >= m_levelData.num() - 1)
        {
            vp_GlobalEvent<bool>.Send(EventName.DISABLE_BATTLEUI, true);
            return true;
        }
        return false;
    }
    /// <summary>
    /// ˵ʱ ¼
    /// </summary>
    /// <param name="e">˵ ö--΢сС</param>
    public virtual void EnemyDieEvent(EnemyModel e)
    {

        // The model is in at most one list; removing it from the other has no effect.
        m_enemys.Remove(e);
        m_peoples.Remove(e);
        ResoucesLoading.Instance.AddModelCache(e);

        //һˣǴˣ ־ٻһ
        //һб˲
        int count = m_currentEnemyCount + 1;
        // Checks the next unspawned row. If its wave is above 1 it spawns once the previous wave
        // has at most enemy_number living spawned members and at most enemy_number rows left
        // unspawned. With the next row in wave 3 and enemy_number 1, two living wave-2 enemies
        // block it and one more death releases it. A next row in wave 1 is never released here.
        if (count <= m_levelData.num() - 1)
        {
            string id = m_levelData.get(count, "ID");
            int wave = m_levelData.getIntById(id, "wave");
            int lastWave = wave - 1;
            if (wave > 1)
            {
                int enemyCount = GetWaveCont(lastWave);
                int countNum = m_levelData.getIntById(id, "enemy_number");
                
                int waveRelCount = m_waveCount[lastWave];
                if (enemyCount <= countNum && waveRelCount <= countNum)
                {
                    m_currentEnemyCount = m_currentEnemyCount + 1;
                    AddNextCount();
                }
            }
        }
        //ж
        //в˵˱ˢۣ
        //С м˷ ӢʿЩܼ
        int avtiveEnemyCount = m_enemys.Count;
        // Only m_enemys counts toward completion, so escorts still alive do not hold it back.
        if (avtiveEnemyCount == 0 && m_currentEnemyCount >= m_levelData.num() - 1)
        {
            if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
            {
                BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
                // Init swaps in the next round's table two seconds later; its models are loaded
                // when FirstArrived next runs.
                TimerUtil.In(2f, Init);
            }
            else
            {
                vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, e);
            }
        }
    }

    /// <summary>
    /// ʾһ
    /// </summary>
    /// <param name="lastWave"></param>
    /// <returns></returns>
    private int GetWaveCont(int lastWave)
    {
        // Dead enemies were already removed from m_enemys, so this counts living spawned enemies
        // of the given wave.
        int n = 0;
        for (int i = 0; i < m_enemys.Count; i++)
        {
            if (lastWave == m_enemys[i].Wave)
            {
                n++;
            }
        }
        return n;
    }
    /// <summary>
    /// ˵ʿ ˢ
    /// </summary>
    private void AddNextCount()
    {
        // Places the row at the cursor and, in modes with escorts, its escort.
        string id = m_levelData.get(m_currentEnemyCount, "ID");
        AddEnemy(id);
        if (GameModeManager.Instance.HavePeople())
        {
            AddPeople(id);
        }
        //ˢһ
        int count = m_currentEnemyCount + 1;
        // Recurses while the next row has the same wave and enemy_number, leaving the cursor on
        // the group's last row; rows 0 to 2 in wave 1 with enemy_number 0 and row 3 in wave 2
        // spawn rows 0, 1 and 2 together and stop at 2.
        if (count <= m_levelData.num() - 1)
        {
            string nextid = m_levelData.get(count, "ID");
            if (m_levelData.getIntById(nextid, "wave") == m_levelData.getIntById(id, "wave")
               && m_levelData.getIntById(nextid, "enemy_number") == m_levelData.getIntById(id, "enemy_number"))
            {
                this.m_currentEnemyCount = m_currentEnemyCount + 1;
                AddNextCount();
            }
        }
    }

    /// <summary>
    /// ˢ˷˵ʿ
    /// </summary>
    /// <param name="id">Ӧ˵id</param>
    private void AddEnemy(string id)
    {
        // After game over no row is placed, though callers still advance the cursor.
        if (PlayerDataManager.GetInstance().m_IsGameOver)
        {
            return;
        }
        int wave = m_levelData.getIntById(id, "wave");
        if (wave > m_lastWave)
        {
            m_lastWave = wave;
        }

        // One fewer unspawned row in this wave, as read by EnemyDieEvent.
        m_waveCount[wave] = m_waveCount[wave] - 1;

        int spawn_pos = m_levelData.getIntById(id, "spawn_pos");
        string[] attack_pos = m_levelData.getArrayById(id, "attack_pos");
        // Read with getIntById, so the delay is a whole number of seconds.
        float spawn_delay = m_levelData.getIntById(id, "spawn_delay");

        EnemyModel enemy = GetEnemy(id);
        if (enemy == null)
        {
            LogSystem.Logger.LogError("can not find currentEnemyCount id=" + id);
        }
        enemy.Wave = wave;
        enemy.spawn_pos = spawn_pos;
        enemy.attack_pos = attack_pos;
        // spawn_pos selects the child named spawnPoint_N under BornPoint.
        Transform pos = Instance.BornPoint.Find("spawnPoint_" + spawn_pos);
        if (!pos)
        {
            LogSystem.Logger.LogError("can not find spawnPoint_" + enemy.spawn_pos);
        }
        enemy.transform.position = pos.position;
        enemy.transform.rotation = pos.rotation;



        enemy.DelayActive = spawn_delay;

		// Outside GUARD mode activation starts after the delay; in GUARD mode ActiveEnemys later
		// uses the stored DelayActive.
		if (GameModeManager.GameMode != (int)GameModeManager.E_MODE.GUARD)
        {
            TimerUtil.In(spawn_delay, ActiveEnemy, enemy);
        }
        // From here the enemy counts toward wave thresholds and completion, even before it is
        // activated.
        m_enemys.Add(enemy);
    }

    /// <summary>
    /// ˷ߵ
    /// </summary>
    private void AddPeople(string id)
    {
        // Rows without an escort have no people entry and stop here.
        EnemyModel people = GetPeople(id);
        if (people == null)
        {
            return;
        }
        int pm_spawn = m_levelData.getIntById(id, "pm_spawn");
        int wave = m_levelData.getIntById(id, "wave");
        float spawn_delay = m_levelData.getIntById(id, "pm_delay");
        string[] attack_pos = m_levelData.getArrayById(id, "pm_move");

        people.Wave = wave;
        people.spawn_pos = pm_spawn;
        people.attack_pos = attack_pos;


        Transform pos = Instance.BornPoint.Find("spawnPoint_" + pm_spawn);
        if (!pos)
        {
            LogSystem.Logger.LogError("can not find spawnPoint_" + pm_spawn);
        }
        people.transform.position = pos.position;
        people.transform.rotation = pos.rotation;
        // Escorts are always timer-activated, GUARD mode included.
        TimerUtil.In(spawn_delay, ActiveEnemy, people);
        m_peoples.Add(people);
    }
    private void ActiveEnemys()
    {
        // Schedules each spawned enemy not yet activated, using its own stored delay.
        for (int i = 0; i < m_enemys.Count; i++)
        {
            EnemyModel enemy = m_enemys[i];
            if (!enemy.Loaded)
            {
                TimerUtil.In(enemy.DelayActive, ActiveEnemy, enemy);
            }
        }
    }

    /// <summary>
    /// ˴
    /// </summary>
    /// <param name="m">˶</param>
    private void ActiveEnemy(object m)
    {
        // A game over between scheduling and firing leaves the model unactivated.
        if (PlayerDataManager.GetInstance().m_IsGameOver)
        {
            return;
        }
        EnemyModel em = (EnemyModel)m;
        // Health is refilled on each activation, since models come back from the cache; Loaded
        // then makes the model visible to GetActiveEnemys and StopAllEnemys.
        em.Enemy_CurrentHp = em.enemy_HP;

        em.Loaded = true;
        em.Animator.gameObject.SetActive(true);
    }

    /// <summary>
    /// ֲͬӢǷһ
    /// </summary>
    /// <param name="id">˵ַ</param>
    /// <param name="pre">ǰ׺</param>
    /// <param name="m"></param>
    private void SetEnemyData(string id, string pre, EnemyModel m)
    {
        // The prefix keeps an enemy and an escort from the same row apart in m_allenemys. Endless
        // mode sets every guide field to -1; single and experience levels read them from the
        // levelGuide row levelNum_id (level 2, row 7 gives 2_7); any other mode sets only the ID.
        m.ID = pre + id;
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            m.Arrived = "-1";
            m.Killed = "-1";
            m.GuidFire = "-1";
            m.guideKilled = -1;
            m.gameObject.name = GetLevelId() + "_" + m.ID;
        }
        else
        {
            if(GlobalData.CurModeType == EN_MODETYPE.E_SingleLevel
                || GlobalData.CurModeType == EN_MODETYPE.E_ExpLevel)
            {
                string levelGuideId = GlobalData.levelNum + "_" + id;
                string nameTemp = levelGuide.Instance().getById(levelGuideId, "enemyname");
                // A -1 name falls back to levelId_ID, the same form endless mode uses.
                if (!"-1".Equals(nameTemp))
                {
                    m.gameObject.name = nameTemp;
                }
                else
                {
                    m.gameObject.name = GetLevelId() + "_" + m.ID;
                }

                string arrived = levelGuide.Instance().getById(levelGuideId, "arrived");
                m.Arrived = arrived;
                string killed = levelGuide.Instance().getById(levelGuideId, "killed");
                m.Killed = killed;
                string fire = levelGuide.Instance().getById(levelGuideId, "fire");
                m.GuidFire = fire;

                int blood = levelGuide.Instance().getIntById(levelGuideId, "blood1");
                m.GuidBlood1 = blood;

                m.guideKilled = levelGuide.Instance().getIntById(levelGuideId, "guideKilled");

                int blood1_1 = levelGuide.Instance().getIntById(levelGuideId, "blood1_guide");
                m.GuidBlood1Guide = blood1_1;
            }            
        }
    }


    #region gettersetter

    /// <summary>
    /// Takes the bare row ID and adds the prefix; returns null when that row has no loaded model.
    /// </summary>
    public EnemyModel GetEnemy(string id)
    {
        EnemyModel em;
        m_allenemys.TryGetValue("enemy" + id, out em);
        return em;
    }
    public EnemyModel GetPeople(string id)
    {
        EnemyModel em;
        m_allenemys.TryGetValue("people" + id, out em);
        return em;
    }


    /// <summary>
    /// Only activated models are stopped, whereas DisappearAllEnemys stops and hides every model.
    /// </summary>
    public void StopAllEnemys()
    {
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel e = kv.Value;
            if (e)
            {
                if (e.Loaded)
                {
                    e.Stop();
                }
            }
        }
    }

    public void DisappearAllEnemys()
    {
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel e = kv.Value;
            if (e)
            {
                e.Stop();
                e.Disappear();
            }
        }
    }
    /// <summary>
    /// Ϸ͵ڶٸ˲
    /// </summary>
    /// <returns></returns>
    public int GetEnemyCount(int enemy_type)
    {
        // Scans every loaded model, spawned or not, filtering only by type and positive current
        // health.
        int count = 0;

        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel e = kv.Value;
            if (e)
            {
                if (e.enemy_type == enemy_type && e.Enemy_CurrentHp > 0)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public int GetAvtiveEnemyCount()
    {
        return m_enemys.Count;
    }

    public List<Transform> GetActiveEnemys()
    {
        // Returns the shared m_activeEnemys list, so a result a caller kept changes on the next
        // call.
        m_activeEnemys.Clear();

        for (int i = 0; i < m_enemys.Count; i++)
        {
            EnemyModel e = m_enemys[i];
            if (e && e.Enemy_CurrentHp > 0 && e.Loaded)
            {
                m_activeEnemys.Add(e.transform);
            }
        }
        return m_activeEnemys;
    }

    public void SetActiveEnemyStatu(int statu)
    {
        foreach (EnemyModel e in m_enemys)
        {
            // King-shield enemies are left out of the effect.
            if (e.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.KINGSHIELD)
            {
                continue;
            }
            if (e.Loaded && e.Enemy_CurrentHp > 0)
            {
                EffectOnEnemy effectOnEnemy = e.transform.GetComponent<EffectOnEnemy>();
                if (effectOnEnemy == null)
                {
                    // EffectOnEnemy is added on demand before the event is sent to that transform.
                    effectOnEnemy = e.transform.gameObject.AddComponent<EffectOnEnemy>();
                }
                vp_TargetEvent<EnemyModel, int>.Send(effectOnEnemy.transform, EventName.ENEMY_EFFECT_INVICCIBLE, e, statu, vp_TargetEventOptions.DontRequireReceiver);
            }
        }

    }


    public string GetLevelId()
    {
        string id;
        // In endless mode this is the table index m_level_count, not the round number.
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            id = m_level_count + "";
        }
        else
        {
            id = GlobalData.levelNum + "";
        }
        return id;
    }

    public CSVReader GetLevelData()
    {
        // Returns the whole level or endless table, not the per-round m_levelData.
        CSVReader data;
        if (GlobalData.CurModeType == EN_MODETYPE.E_Infinite)
        {
            data = endless_level.Instance();
        }
        else
        {
            data = level.Instance();
        }
        return data;
    }
    #endregion

    /// <summary>
    /// Returns every model to the cache, spawned or not; ClearEnemy empties the dictionary
    /// afterwards.
    /// </summary>
    private void RemoveAllEnemy()
    {
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel e = kv.Value;
            if (e)
            {
                ResoucesLoading.Instance.AddModelCache(e);
            }
        }
    }

    private void EnableAllTree()
    {
        foreach (KeyValuePair<string, EnemyModel> kv in m_allenemys)
        {
            EnemyModel e = kv.Value;
            if (e)
            {
                e.BehaviorTree.EnableBehavior();
            }
        }
    }

}
