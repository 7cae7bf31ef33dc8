/*
 * Keeps game-wide state in static fields: settings toggles, player stats held as ObscuredInt and
 * ObscuredFloat, the selected mode and level, and the scene to load next. Setting levelNum reads
 * that level's playscene value from level.Instance() and stores PRE_BATTLESCENE_NAME plus it in
 * m_nextScene, and SetModeType refreshes this through GetCurModeData. The label and page helpers
 * treat SaveManager's m_maxLevelCount as simple levels followed by an equal number of difficult
 * ones, grouped in fives.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public static class GlobalData
{
    public static int InfiniteLevelCount = 0;
    //入口引导：开始、编队、结束的引导步骤
    public const int ENTERENCE_GUIDE_START = 1;
    public const int ENTERENCE_GUIDE_ORGANIZATION = 2;
    public const int ENTERENCE_GUIDE_END = 42;
    //关卡状态存档数量
    public const int LEVEL_COMPLETE_STATUS_NUMS = 80;
    //引导完成码
    public enum GUIDE_DES
    {
        DES_35 = 35,
    }
    public static class EN_ModeType
    {
        public const EN_MODETYPE Cn = EN_MODETYPE.E_Adventure;
    }
    /// <summary>
    /// 是否展示英雄出场
    /// </summary>
    public static bool m_isAttenderShow = false;
    public static bool m_isExitFormBattle = false;
    /// <summary>
    /// 退出game area 跳转至装备界面
    /// </summary>
    public static bool m_exitToEquip = false;
    /// <summary>
    /// 退出game area 跳转至武器界面
    /// </summary>
    public static bool m_exitToWeapon = false;
    /// <summary>
    /// 退出game area 跳转至商店界面
    /// </summary>
    public static bool m_exitToShop = false;
    /// <summary>
    /// 是否新手
    /// </summary>
    public static bool m_isNewPlayer = false;
    public static int m_totalBattleFaile = 0;

    public static bool m_firstLogin = true;
    public static ObscuredInt m_playerLevel = 1;
    public static ObscuredInt m_playerHp = 100;
    public static ObscuredInt m_goldNum = 100;

    /// <summary>
    /// These are the multipliers applied by GetDropCount and GetExpCount, and both start at 1,
    /// which leaves amounts unchanged.
    /// </summary>
    public static ObscuredFloat m_dropRatio = 1;
    public static ObscuredFloat m_expRatio = 1;

    private static ObscuredInt m_levelNum=0;

    public static bool m_isSimple = true;
    private static EN_MODETYPE m_curModeType;

    public static string m_curScene;

    public static bool m_isfinishLevel = false;

    public static string PRE_BATTLESCENE_NAME = "PlayScene_";

    public static string m_nextScene;

    public static bool m_isCloseEffect;
    public static bool m_isCloseMusic;


    public static EN_MODETYPE CurModeType
    {
        get
        {
            return m_curModeType;
        }
    }

    /// <summary>
    /// Scales count by m_dropRatio and rounds down, so 7 at ratio 1.5 gives 10.5, which returns as
    /// 10.
    /// </summary>
    public static ObscuredInt GetDropCount(int count)
    {
        return (int)Mathf.Floor(count * (float)m_dropRatio);
    }
    /// <summary>
    /// Uses the same floor rounding as GetDropCount but keeps a float, so 25 exp at ratio 0.5 gives
    /// 12.
    /// </summary>
    public static ObscuredFloat GetExpCount(ObscuredFloat exp)
    {
        return Mathf.Floor((float)exp * (float)m_expRatio);

    }

    public static bool isCloseEffect
    {
        get
        {
            return m_isCloseEffect;
        }
        set
        {
            m_isCloseEffect = value;
        }
    }
    public static bool isCloseMusic
    {
        get
        {
            return m_isCloseMusic;
        }
        set
        {
            m_isCloseMusic = value;
        }
    }

    public static ObscuredInt levelNum
    {
        get
        {
            return m_levelNum;
        }
        set
        {
            // Assigning levelNum also rebuilds m_nextScene, even when the value is unchanged, so
            // that the next battle scene points at this level's playscene entry.
            m_levelNum = value;
            m_nextScene = PRE_BATTLESCENE_NAME + level.Instance().getById(value.ToString(), "playscene");
        }

    }

    public static ObscuredInt ChapterNum
    {
        get
        {
            int chapterNum;
            // There are five levels per chapter, rounding up: level 10 is chapter 2 and level 11
            // is chapter 3, while level 0 gives 0.
            if (levelNum %5==0)
            {
                chapterNum=(levelNum/ 5);
            }
            else
            {
                chapterNum=(levelNum / 5) + 1;
            }
            return chapterNum;
        }
    }

    public static ObscuredInt nextLevelNum
    {
        get
        {
            // Reads the unlock_1_param value from the current level's row, rather than adding 1.
            return level.Instance().getIntById(m_levelNum.ToString(), "unlock_1_param");
        }
    }
    public static void setNextLevelScene(ObscuredInt id)
    {
        // Unlike the levelNum setter, this appends the id directly and does no table lookup.
        m_nextScene = PRE_BATTLESCENE_NAME + id;
    }

    /// <summary>
    /// 最高关卡
    /// </summary>
    /// <returns></returns>
    public static string GetMaxLevelName()
    {
        string sceneName;
        int maxLevel = SaveManager.Instance.GetMaxLevel();
        sceneName = "Level_" + maxLevel;
        return sceneName;
    }

    /// <summary>
    /// 当前场景名
    /// </summary>
    /// <returns></returns>
    public static string GetCurrentSelectLevelName()
    {
        string sceneName;
        // Infinite mode is named by the InfiniteLevelCount wave, and every other mode uses the
        // level number.
        if (CurModeType==EN_MODETYPE.E_Infinite)
        {
            sceneName = "Endless mode_wave" + InfiniteLevelCount;
        }
        else
        {
            sceneName = "Level_" + levelNum;
        }
        return sceneName;
    }

    public static string GetLevel(int level)
    {
        int scale = getLevelPage(level);
        ObscuredInt levelNum;
        string label;
        if (isLevelSimple(level))
        {
            label = "Simple";
            levelNum = level;
        }
        else
        {
            label = "Difficult";
            // Difficult levels are renumbered from 1, so with m_maxLevelCount 80 level 47 becomes
            // 7.
            levelNum = level - (int)SaveManager.Instance.m_maxLevelCount / 2;
        }
        // This is the position within a group of five, with multiples of five shown as 5 rather
        // than 0; level 47 with m_maxLevelCount 80 gives page 2 and "Difficult2-2".
        ObscuredInt levelLabel = levelNum % 5;
        if (levelLabel == 0)
        {
            levelLabel = 5;
        }
        return label + scale + "-" + levelLabel;
    }

    public static bool isLevelSimple(int level)
    {
        // Levels up to half of m_maxLevelCount count as simple, so with 80 any level up to 40 is
        // simple.
        if (level > (int)SaveManager.Instance.m_maxLevelCount / 2)
        {
            return false;
        }
        return true;
    }

    public static int getLevelPage(int level)
    {
        int levelPage;
        // The modulo folds difficult levels onto the simple range, and a remainder of 0 becomes
        // the half size so that the last level of each half lands on the last page; the half must
        // be nonzero.
        int levelNormal = level % ((int)SaveManager.Instance.m_maxLevelCount / 2);
        if (levelNormal == 0)
        {
            levelNormal = (int)SaveManager.Instance.m_maxLevelCount / 2;
        }
        // Pages hold five levels each: normalized levels 1 to 5 are page 1, and 6 to 10 are page
        // 2.
        levelPage = (levelNormal - 1) / 5 + 1;
        return levelPage;
    }

    /// <summary>
    /// Applies the same rounding up by fives as ChapterNum, but to the argument instead of the
    /// stored level.
    /// </summary>
    public static int getLevelPageEx(int levelNum)
    {
        if (levelNum %5==0)
        {
            return (levelNum / 5);
        }
        else
        {
            return (levelNum / 5) + 1;
        }

    }

    public static void SetModeType(EN_MODETYPE modeType)
    {
        m_curModeType = modeType;
        // GetCurModeData is called for its effect on m_nextScene, and its returned data is not
        // kept here.
        GetCurModeData();
    }
    public static ModeData GetCurModeData()
    {
        ModeData retData = null;
        switch (m_curModeType)
        {
            case EN_MODETYPE.E_Adventure:
                {
                    // Assigning through the property reruns its setter, which rebuilds m_nextScene
                    // for the stored level.
                    levelNum = m_levelNum;
                    // ModeGroup is indexed by the enum's integer value, so its order must follow
                    // EN_MODETYPE.
                    retData = SaveManager.Instance.ModeGroup[(int)m_curModeType];
                    break;
                }
            case EN_MODETYPE.E_Infinite:
                {
                    // Infinite mode uses the shared Base battle scene and returns null, as does
                    // any mode without a case.
                    m_nextScene = string.Format(PRE_BATTLESCENE_NAME + "Base");
                    break;
                }
        }
        return retData;
    }
}
