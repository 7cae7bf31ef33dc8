/*
 * Tracks a weekly ranking for the player against a fixed set of generated enemies, and manages
 * claimable rank rewards and endless star-stage rewards, all persisted through SaveManager. Init
 * loads the score bands from the ranking_list table first, because Load, CreateEnemy and GetRank
 * all read those bands. Score changes feed GetRank to turn a score into a rank, and
 * RefreshPowerStage to unlock stages. Reward entries move from Nonactivated to NoReceive when
 * unlocked and to Reward when claimed; rank entries with no table reward are marked InValid.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Text;

public class RankManager  {

	private static RankManager m_instance;
	public static RankManager Instance
	{
        get
        {
            // Double-checked locking: the unlocked check skips the lock once the instance exists,
            // and the second check inside the lock stops two threads from each creating one.
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                        m_instance = new RankManager ();
                }
            }
            return m_instance;
        } 
	}
	private static readonly object lockHelper = new object ();

    // 排行积分最小值
    private int[] m_arrayMinScore;
    // 排行积分最大值
    private int[] m_arrayMaxScore;
    // 玩家排行数据
    public RankData PlayerRankData;
    // 敌人数据列表
	public RankData[] EnemyRankDatas;
    // 排行奖励数据列表
    public ST_RANKAWARD[] RankAwards;
    // 无尽星级数据列表
    public ST_POWERSTAGE[] PowerStages;
    // 敌人数量
    public int EnemyRankCount = 5;

    /// <summary>
    /// The order matters: the bands must be loaded before Load can rank a new player, and the final
    /// Save writes back any name or enemies that Load just generated.
    /// </summary>
    public void Init()
    {
        LoadConfigScore ();
		Load ();
		Save ();
    }

    /// <summary>
    /// 存档操作.
    /// </summary>

	public void Load()
	{
		// 读取玩家排行数据
		PlayerRankData = SaveManager.Instance.LoadRankData ();
		// 第一次初始化名字并且计算排名
		if(string.IsNullOrEmpty(PlayerRankData.m_nikeName))
		{
			// An empty nickname marks a first run, so a random name is composed and the rank is
			// worked out from the stored week score.
			PlayerRankData.m_nikeName = ComposeName().ToString();
			PlayerRankData.m_rank = GetRank(PlayerRankData.m_weekScore);
		}

		// 读取敌人数据
		EnemyRankDatas = SaveManager.Instance.LoadArrayRank(EnemyRankCount);
		// If no saved enemies come back, a fresh set is rolled from the configured score bands.
		if (EnemyRankDatas.Length <= 0)
			CreateEnemy ();

        RankAwards = SaveManager.Instance.LoadRankAward();
        PowerStages = SaveManager.Instance.LoadPowerStage();

        // This also saves the power stages, so any stage whose point is already covered by the
        // loaded score is unlocked and stored.
        RefreshPowerStage((int)PlayerRankData.m_weekScore);

    }

	public void Save()
	{
		// 保存玩家排行数据
		SaveManager.Instance.SaveRankData (PlayerRankData);
		// 保存敌人数据
		SaveManager.Instance.SaveArrayRank (EnemyRankDatas);
        // 保存排行奖励数据
        SaveManager.Instance.SaveRankAward(RankAwards);
        // 保存无尽星级数据
        SaveManager.Instance.SavePowerStage(PowerStages);

	}

	/// <summary>
	/// Starts a new week: the score drops to zero, enemies are regenerated and every reward ID is
	/// rolled again before saving. Refreshing with score 0 still unlocks any stage whose point is 0
	/// or less.
	/// </summary>
	public void Reset()
	{
		PlayerRankData.m_weekScore = 0;
		PlayerRankData.m_rank = GetRank (PlayerRankData.m_weekScore);

		CreateEnemy ();
        ResetRankAward();
        ResetPowerStage();

        RefreshPowerStage((int)PlayerRankData.m_weekScore);

        Save ();
	}

    /// <summary>
    /// 实体成员.
    /// </summary>
    public void SetPlayerScore(ObscuredInt score)
	{
		// Only a higher score is kept, so a worse run changes nothing and does not save.
		if (score > PlayerRankData.m_weekScore) 
		{
			PlayerRankData.m_weekScore = score;
			SetPlayerRecodeScore (PlayerRankData.m_weekScore);
			PlayerRankData.m_rank = GetRank (PlayerRankData.m_weekScore);
            RefreshPowerStage((int)PlayerRankData.m_weekScore);
            Save ();
		}
	}

	/// <summary>
	/// The record score only ever rises. It follows the week score, which Reset clears, so the
	/// record keeps the best value across weeks.
	/// </summary>
	void SetPlayerRecodeScore(ObscuredInt score)
	{
		if (score > PlayerRankData.m_recodeScore)
			PlayerRankData.m_recodeScore = score;
	}

	public RankData CreateOne()
	{
		RankData rd = new RankData ();
		rd.m_nikeName = ComposeName().ToString();
		return rd;
	}

	public void CreateEnemy()
	{
		// Enemy i draws its score from band i, so EnemyRankCount must not exceed the number of
		// loaded bands. Random.Range with ints excludes the max, so a band of 100..200 gives 100
		// to 199.
		EnemyRankDatas = new RankData[EnemyRankCount];

		for(int i = 0;i < EnemyRankCount;++i)
		{
			EnemyRankDatas [i] = CreateOne ();
            EnemyRankDatas[i].m_weekScore = (ObscuredInt)UnityEngine.Random.Range(this.m_arrayMinScore[i], this.m_arrayMaxScore[i]);
			EnemyRankDatas [i].m_recodeScore = EnemyRankDatas [i].m_weekScore;

			// The enemy's rank is worked out from its record score, which was just set equal to
			// its week score.
			EnemyRankDatas [i].m_rank = GetRank (EnemyRankDatas [i].m_recodeScore);
		}
	}

    public void RandomPlayerName()
    {
        PlayerRankData.m_nikeName = ComposeName().ToString();
        SaveManager.Instance.SaveRankData(PlayerRankData);
    }

    /// <summary>
    /// 表格相关函数.
    /// </summary>
    public void LoadConfigScore()
    {
        m_arrayMinScore = new int[ranking_list.Instance().num()];
        m_arrayMaxScore = new int[ranking_list.Instance().num()];

        // Table row i is stored in slot i-1, so table IDs start at 1 while the arrays start at 0.
        for (int i = 1; i < ranking_list.Instance().num(); i++)
        {
            m_arrayMinScore[i - 1] = ranking_list.Instance().getIntById((i).ToString(), "player_points1");
            m_arrayMaxScore[i - 1] = ranking_list.Instance().getIntById((i).ToString(), "player_points2");
        }
    }

	/// <summary>
	/// Returns the first index whose threshold the score reaches, or -1 if it reaches none, so the
	/// order of the thresholds decides which band wins.
	/// </summary>
	public int ConfigIDSearch(int[] arrayScore,int score)
	{
		for (int i = 0; i < arrayScore.Length; i++) 
		{
			if (score >= arrayScore [i]) 
			{
				return i;
			}
		}
		return -1;
	}

	// 分数转换排名
	public int GetRank(ObscuredInt score)
	{
		int result = 0;
		int confID = ConfigIDSearch (m_arrayMinScore,score) + 1;
		int minRank = ranking_list.Instance ().getIntById (confID.ToString(), "points_ranking2");
		int minScore = m_arrayMinScore [confID - 1];
		int rankScore = ranking_list.Instance().getIntById(confID.ToString (), "ranking_points");
		// Each full rankScore above the band minimum climbs one place. For example, with minRank
		// 100, minScore 500 and rankScore 10, a score of 735 gives 100 - 235/10 = 100 - 23 = 77,
		// using integer division; any result of 0 or below is clamped to rank 1.
		result = minRank - (( score - minScore ) / rankScore);
		if (result <= 0)
			result = 1;
		return result;
	}

	// 分数转换配置ID
	public int GetCsvID(ObscuredInt score)
	{
		// The table ID is one more than the array index, matching the row-to-slot shift in
		// LoadConfigScore.
		return ConfigIDSearch (m_arrayMinScore, score) + 1;
	}

	// 随机名字字数
	public int RandomNameCount()
	{
		int[] numTable = {2,3,4};
		float[] chanceTable = {30,40,30};

		float sumChance = 0;
		for (int i = 0;i < chanceTable.Length;i++)
			sumChance += chanceTable [i];
		// A weighted pick: with weights 30/40/30, a roll of 0.5 gives 50; that fails the first
		// weight, leaves 20 after subtracting, then falls under 40, so 3 is returned. Random.value
		// can reach 1.0, and the final return covers that edge.
		float cmpValue = UnityEngine.Random.value * sumChance;
		for (int i = 0;i < chanceTable.Length; i++) 
		{
			if (cmpValue < chanceTable [i])
				return numTable [i];
			cmpValue -= chanceTable [i];
		}
		return numTable [numTable.Length - 1];
	}

	public void GetSingleSurname(StringBuilder builder)
	{
        // The integer max is exclusive, so the IDs drawn run from 1 to num()-2.
        int rand = UnityEngine.Random.Range(1, name.Instance().num() - 1);
        string szname = name.Instance().getById(rand.ToString(), "surname_single");

        builder.Append(szname);

    }

    public void GetDoubleSurname(StringBuilder builder)
    {
        // Appends exactly one surname, the same as the single-surname path.
        GetSingleSurname(builder);
    }

    public bool RandomPassHalf()
    {
        // Returns true for rolls of 0.3 or more, which is about 70% of the time.
        if (UnityEngine.Random.value >= 0.3)
            return true;
        return false;
    }

    public void GetManName(StringBuilder builder)
    {
        int rand = UnityEngine.Random.Range(1, name.Instance().num() - 1);
        string szname = name.Instance().getById(rand.ToString(), "name_man");

        builder.Append(szname);
    }

    public void GetWomanName(StringBuilder builder)
    {
        int rand = UnityEngine.Random.Range(1, name.Instance().num() - 1);
        string szname = name.Instance().getById(rand.ToString(), "name_woman");

        builder.Append(szname);

    }

    /// <summary>
    /// Builds a given name first, male or female by the roll in RandomPassHalf, then a middle dot,
    /// then a surname.
    /// </summary>
    public StringBuilder ComposeName()
    {
        StringBuilder strResult = new StringBuilder ();

        if (RandomPassHalf())
            GetManName(strResult);
        else
            GetWomanName(strResult);

        strResult.Append("·");
        GetSingleSurname(strResult);

        return strResult;
    }

    public GameDefine.ObjectInfo[] GetReward(int confID)
    {
        // reward_nub gives the number of items, and each item i reads columns suffixed with i,
        // from 1 up to that count.
        int indexCount = reward.Instance().getIntById(confID.ToString(), "reward_nub");
        GameDefine.ObjectInfo[] dropArray = new GameDefine.ObjectInfo[indexCount];
        for (int i = 1; i <= indexCount; ++i)
        {
            dropArray[i - 1].objectType = (GameDefine.EN_ObjectType)reward.Instance().getIntById(confID.ToString(), "reward_type" + i);
            dropArray[i - 1].objectId = reward.Instance().getIntById(confID.ToString(), "reward_ID" + i);
            dropArray[i - 1].objectNum = reward.Instance().getIntById(confID.ToString(), "reward_number" + i);
        }
        return dropArray;
    }

    public void ResetRankAward()
    {
        for (int i = 0; i < RankAwards.Length; ++i)
        {
            RankAwards[i].m_state = RankAwardState.EN_Nonactivated;
            
            // The award's m_rank selects the ranking_list row; a lowerID of -1 means that rank has
            // no reward, so the entry is marked InValid and is skipped by claims and refreshes.
            int lowerID = ranking_list.Instance().getIntById(RankAwards[i].m_rank.ToString(), "reward_ID1");
            
            if (lowerID == -1)
            {
                RankAwards[i].m_rewardID = -1;
                RankAwards[i].m_state = RankAwardState.EN_InValid;

            }
            else
            {
                int upperID = ranking_list.Instance().getIntById(RankAwards[i].m_rank.ToString(), "reward_ID2");
                //Random.Range在整形时为开区间
                RankAwards[i].m_rewardID = UnityEngine.Random.Range(lowerID, upperID + 1);

				// For the first and fifth entries, a fixed reward ID replaces the rolled one when
				// the weapon check on the given gun ID returns true; otherwise the rolled ID
				// stays.
				if (i == 0/*Rank 1*/) {
					if (WeaponDataManager.instance.IsNoHaveGunById (1306)) {
	                    //特殊处理Rank 1
						RankAwards [i].m_rewardID = 10100;
					} else {
						continue;
					}
				}
				if (i == 4/*Rank 5*/) {
					if (WeaponDataManager.instance.IsNoHaveGunById (1106)) {
	                    //特殊处理Rank 5
	                    RankAwards [i].m_rewardID = 10500;
					} else {
						continue;
					}
				}
            }
        }
    }

    public void ResetPowerStage()
    {
        for (int i = 0; i < PowerStages.Length; ++i)
        {
            PowerStages[i].m_state = PowerStageState.EN_Nonactivated;
            // Stage i reads table row i+1. A -1 stage keeps the Nonactivated state and gets reward
            // ID -1.
            int lowerID = endless_reward.Instance().getIntById((i + 1).ToString(), "reward_ID1");

            if (lowerID == -1)
            {
                PowerStages[i].m_rewardID = -1;

            }
            else
            {
                int upperID = endless_reward.Instance().getIntById((i + 1).ToString(), "reward_ID2");
                PowerStages[i].m_rewardID = UnityEngine.Random.Range(lowerID, upperID + 1);
            }
        }
    }

    /// <summary>
    /// index is 1-based, so 3 targets RankAwards[2]. Every other entry that is not InValid goes
    /// back to Nonactivated, including ones already claimed.
    /// </summary>
    public void RefreshRankAward(int index)
    {
        for (int i = 0; i < RankAwards.Length; i++)
        {
            if (i == index - 1)
                continue;
            else
            {
                if (RankAwards[i].m_state != RankAwardState.EN_InValid)
                    RankAwards[i].m_state = RankAwardState.EN_Nonactivated;
                
            }

        }

        // The target becomes claimable unless it has no reward or was already claimed.
        if (RankAwards[index - 1].m_state != RankAwardState.EN_InValid
            && RankAwards[index - 1].m_state != RankAwardState.EN_Reward)
            RankAwards[index - 1].m_state = RankAwardState.EN_NoReceive;

        SaveManager.Instance.SaveRankAward(RankAwards);
    }

    public void RefreshPowerStage(int score)
    {
        for (int i = 0; i < PowerStages.Length; i++)
        {
            // Every stage whose point the score reaches unlocks, but only from Nonactivated, so
            // claimed stages stay claimed.
            if (PowerStages[i].m_point <= score)
            {
                if (PowerStages[i].m_state == PowerStageState.EN_Nonactivated)
                    PowerStages[i].m_state = PowerStageState.EN_NoReceive;

            }

        }

        SaveManager.Instance.SavePowerStage(PowerStages);
    }

    public GameDefine.ObjectInfo[] QueryRankAward(int id)
    {
        for (int i = 0; i < RankAwards.Length; ++i)
        {
            // Matches on the stored rank rather than the array position; no match, or a -1 reward,
            // gives an empty array instead of null.
            if (id == RankAwards[i].m_rank && RankAwards[i].m_rewardID != -1)
            {
                return GetReward(RankAwards[i].m_rewardID);
            }
        }

        GameDefine.ObjectInfo[] t = new GameDefine.ObjectInfo[0];
        return t; 
    }
    
	//s index:第几名的奖励
    public void GetRankAward(int id)
    {
        // id is 1-based here. Only an unlocked, unclaimed entry moves to Reward, yet the save runs
        // either way.
        if (RankAwards[id - 1].m_rewardID != -1)
        {
            if (RankAwards[id - 1].m_state == RankAwardState.EN_NoReceive)
                RankAwards[id - 1].m_state = RankAwardState.EN_Reward;
        }

        SaveManager.Instance.SaveRankAward(RankAwards);
    }

    public void GetPowerStage(int id)
    {
        for (int i = 0; i < PowerStages.Length; ++i)
        {
            // id is compared with the stage's point value, not its index, so every stage with that
            // point is claimed at once.
            if (PowerStages[i].m_point == id)
            {
                if (PowerStages[i].m_state == PowerStageState.EN_NoReceive)
                    PowerStages[i].m_state = PowerStageState.EN_Reward;
            }
        }

        SaveManager.Instance.SavePowerStage(PowerStages);
    }



}
