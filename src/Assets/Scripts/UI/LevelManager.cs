/*
 * Builds the level map one chapter page at a time. The saved status and star arrays hold every
 * level, with simple levels in the first half and difficult ones in the second. m_difficultyNum is
 * the index offset of the half on show, either 0 or half the level count. Chapters hold five
 * levels, with eight chapters per difficulty. RefreshStatus paints buttons and stars, then selects
 * a level on the current page; that moves the highlight node and feeds InfoBoardManager.
 * GlobalData.levelNum keeps the chosen 1-based absolute level.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 关卡管理器
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Button sprites per status for the simple half; the Difficlty variants are used for the
    /// difficult half.
    /// </summary>
    public UnityEngine.Sprite m_nornalImage;
    public UnityEngine.Sprite m_pressImage;
    public UnityEngine.Sprite m_disableImage;
    public UnityEngine.Sprite m_nornalImageDifficlty;
    public UnityEngine.Sprite m_pressImageDifficlty;
    public UnityEngine.Sprite m_disableImageDifficlty;
    private Transform m_pressAnimation;
    private InfoBoardManager m_infoBoardManager;
    private DirectionButtonEvent m_directButton;
    private GameObject m_lockInfo;
    private GameObject m_unLockInfo;
    private GameObject m_lockButton;
    private Text m_infoText;
    private GameObject m_infoLockTips;
    private Image m_infoImage;
    /// <summary>
    /// Index offset of the difficulty on show: m_maxSimpleNum (0) or m_maxDifficultyNum (half of
    /// m_maxlevelCount).
    /// </summary>
    private int m_difficultyNum;
    /// <summary>
    /// Stays false through the first OnEnable, so the first activation skips RefreshStatus.
    /// </summary>
    private bool m_isFirstEnable = false;
    /// <summary>
    /// Per-level status (LevelData.LevelStatus values) and star counts; index 0 is level 1.
    /// </summary>
    private int[] m_levelstatus;
    private int[] m_levelStar;
    private int m_maxlevelCount;
    private int m_maxSimpleNum;
    private int m_maxDifficultyNum;
    //map的图片
    [SerializeField]
    private Sprite[] m_sprite;

    void Awake()
    {
        //加载保存的数据
        m_maxlevelCount = (int)SaveManager.Instance.m_maxLevelCount;
        m_maxSimpleNum = 0;
        // For example, with 80 saved levels the difficult levels start at index 40.
        m_maxDifficultyNum = m_maxlevelCount / 2;
        //难度
        m_difficultyNum = m_maxSimpleNum;
        m_infoBoardManager = GameObject.Find("infoBoard").GetComponent<InfoBoardManager>();
        
        m_levelstatus = SaveManager.Instance.loadLevelStatus();
        m_levelStar = SaveManager.Instance.loadLevelStar();
        //解锁关卡显示
        if (initial_info.Instance().getIntById("1", "level_no") > 1)
        {
            // When initial_info sets level_no above 1, the first level_no levels are marked
            // finished in memory and in the save, which takes 1-based level numbers.
            for(int i = 0; i < initial_info.Instance().getIntById("1", "level_no"); i++)
            {
                m_levelstatus[i] = 2;
                SaveManager.Instance.saveLevelStatus(i + 1, 2);
            }
        }
        //解锁提示窗口
        m_unLockInfo = m_infoBoardManager.transform.Find("unlockInfo").gameObject;
        m_lockInfo = m_infoBoardManager.transform.Find("lockInfo").gameObject;
        m_lockButton = m_infoBoardManager.transform.Find("ImageLock").gameObject;
        m_infoText = m_infoBoardManager.transform.Find("Image/info_text").gameObject.GetComponent<Text>();
        m_infoLockTips = m_infoBoardManager.transform.Find("lockInfo/lock_tips").gameObject;
        m_infoImage = m_infoBoardManager.transform.Find("info/info_image").gameObject.GetComponent<Image>();
        //小地图获得
        m_directButton = GameObject.Find("directionButton").GetComponent<DirectionButtonEvent>();
    }

    void Start()
    {
        
    }

    void OnEnable()
    {
        // Later activations redraw while GlobalData.m_isfinishLevel is still set, so RefreshStatus
        // selects the finished level. Only after that is the flag cleared.
        if (m_isFirstEnable)
        {
            RefreshStatus();
            vp_GlobalEvent<int>.Send("GUIDE_START", 17);
            //打完之后直接返回
            GlobalData.m_isfinishLevel = false;
        }
        m_isFirstEnable = true;
        // The chapter image is refreshed on every activation, the first included.
        RefreshInfoImage(m_directButton.getCurrentPage());
    }

    /// <summary>
    /// 设置关卡难度
    /// </summary>
    public void SetDifficulty(bool isSimple)
    {
        // Closes item choice, switches the offset and redraws. Choosing difficult also finishes
        // guide step 47. ChoosPageLevel then reselects on the page that updateDefaultPageStatus
        // leaves current.
        AudioMusicManager.PlayEffectByID("UI_button");
		transform.parent.parent.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
        GlobalData.m_isSimple = isSimple;
        if(isSimple)
        {
            m_difficultyNum = m_maxSimpleNum;
        }
        else
        {
            m_difficultyNum = m_maxDifficultyNum;
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 47);
        }
        RefreshStatus();
        m_directButton.updateDefaultPageStatus();
        ChoosPageLevel(m_directButton.getCurrentPage());
    }

    //关卡状态改变
    private void RefreshStatus()
    {
        // Walks the half on show: with 80 levels in difficult mode, i runs from 40 to 79, and
        // index 45 paints button level_6 (45 % 40 + 1).
        for (int i = m_difficultyNum; i < m_maxlevelCount / 2 + m_difficultyNum; i++)
        {
            int status = m_levelstatus[i];
            int starCount = m_levelStar[i];
            Transform thisLevel = transform.Find("level_" + (i%(m_maxlevelCount/2) + 1).ToString());
            Image currentLevelImage = thisLevel.GetComponent<Image>();
            Button currentLevelButton = thisLevel.GetComponent<Button>();
            // Unreached levels get the disabled sprite, no click and no star boards. The current
            // level is clickable but shows no star boards. Finished levels are clickable and show
            // their star boards.
            switch (status)
            {
                case (int)LevelData.LevelStatus.UnfinishLevel:     //未完成
                    if (m_difficultyNum == m_maxSimpleNum)
                    {
                        currentLevelImage.sprite = m_disableImage;
                    }
                    else
                    {
                        currentLevelImage.sprite = m_disableImageDifficlty;
                    }
                    currentLevelButton.interactable = false;
                    AllStarControl(thisLevel, false);
                    break;
                case (int)LevelData.LevelStatus.CurrentLevel:      //当前关卡
                    if (m_difficultyNum == m_maxSimpleNum)
                    {
                        currentLevelImage.sprite = m_pressImage;
                    }
                    else
                    {
                        currentLevelImage.sprite = m_pressImageDifficlty;
                    }
                    currentLevelButton.interactable = true;
                    AllStarControl(thisLevel, false);
                    break;
                case (int)LevelData.LevelStatus.FinishLevel:       //已通关关卡
                    if(m_difficultyNum == 0)
                    {
                        currentLevelImage.sprite = m_nornalImage;
                    }
                    else
                    {
                        currentLevelImage.sprite = m_nornalImageDifficlty;
                    }
                    currentLevelButton.interactable = true;
                    AllStarControl(thisLevel, true);
                    break;
            }
            //显示星数
            showAllStarCount(thisLevel, starCount);
        }
        // After painting, a finished battle selects GlobalData.levelNum on its page; otherwise the
        // newest reached level of the page is selected.
        RefreshChapterStatus();
        if(GlobalData.m_isfinishLevel)
        {
            ChoosFinishPageLevel(m_directButton.getCurrentPage());
        }
        else
        {
            ChoosPageLevel(m_directButton.getCurrentPage());
        }
       
    }

    // 刷新章节状态
    private void RefreshChapterStatus()
    {
        // A chapter counts as unlocked once its first level is reached: chapter i+1 checks index
        // i*5 + offset. For example, chapter 3 in difficult mode with offset 40 checks index 50.
        // The lock images live under the parent's lock node.
        for(int i = 0; i < 8; i++)
        {
            if(m_levelstatus[i*5+m_difficultyNum] != (int)LevelData.LevelStatus.UnfinishLevel)
            {
                SetlockChapter(i+1, false);
            }
            else
            {
                SetlockChapter(i+1, true);
            }
        }
    }

    // 每一章锁的状态
    private void SetlockChapter(int chapterIndex, bool isLock)
    {
        transform.parent.Find("lock/lockImage" + chapterIndex).gameObject.SetActive(isLock);
    }

    private void AllStarControl(Transform levelObject, bool isShow)
    {
        for(int i = 1; i <= 3; i++)
        {
            levelObject.Find("starUnderboard_" + i).gameObject.SetActive(isShow);
        }
    }

    private void showAllStarCount(Transform levelObject, int starCount)
    {
        // Hides all three stars, then shows stars 1 to starCount; a count of 0 shows none.
        for (int i = 1; i <= 3; i++)
        {
            levelObject.Find("starUnderboard_" + i + "/star_" + i).gameObject.SetActive(false);
        }
        for(int i = 1; i <= starCount; i++)
        {
            levelObject.Find("starUnderboard_" + i + "/star_" + i).gameObject.SetActive(true);
        }
    }

    private void ChoosFinishPageLevel(int pageNum)
    {
        for(int i = 0; i < 8; i++)
        {
            if(pageNum == i)
            {
                bool isLock = true;
                // Scans the page's five levels from last to first. If any is reached, the level
                // stored in GlobalData.levelNum is selected rather than the scanned one. The
                // chapter is locked only when all five are unreached, and a pageNum outside 0 to 7
                // matches no chapter.
                for(int j = i * 5 + m_difficultyNum  + 4; j >= i * 5 + m_difficultyNum; j--)
                {
                    if(m_levelstatus[j] != (int)LevelData.LevelStatus.UnfinishLevel)
                    {
                        RefreshLevelStatus((int)GlobalData.levelNum);
                        isLock = false;
                        break;
                    }
                }
                isLockChapterEffect(pageNum + 1, isLock);
            }
        }
    }

    //选择某一章节，自动显示已解锁的最新关卡
    public void ChoosPageLevel(int pageNum)
    {
        // The image refresh and lock hide always run, even for a pageNum outside 0 to 7, which
        // matches no chapter in the loop.
        RefreshInfoImage(pageNum);
        m_infoBoardManager.HideConditionLock();
        for (int i = 0; i < 8; i++)
        {
            if(pageNum == i)
            {
                bool isLock = true;
                // Selects the chapter's highest reached level as a 1-based absolute number. On
                // simple page index 2, j runs from 14 down to 10; if index 12 is the first
                // reached, this calls RefreshLevelStatus(13).
                for (int j = i * 5 + m_difficultyNum  + 4; j >= i * 5 + m_difficultyNum; j--)
                {
                    if (m_levelstatus[j] != (int)LevelData.LevelStatus.UnfinishLevel)
                    {
                        RefreshLevelStatus(j + 1);
                        isLock = false; 
                        break;
                    }
                }
                isLockChapterEffect(pageNum+1, isLock);
            }
        }
    }

    // 章节是否解锁
    private void isLockChapterEffect(int chapterIndex, bool isLock)
    {
        // Lock and unlock panels swap. The highlight node shows only when the chapter is the
        // current page and is unlocked.
        m_lockInfo.SetActive(isLock);
        m_lockButton.SetActive(isLock);
        m_unLockInfo.SetActive(!isLock);
        if (chapterIndex == (m_directButton.getCurrentPage() + 1))
        {
            transform.Find("ef_amin_node").gameObject.SetActive(!isLock);
        }
        if (isLock)
        {
            // Locked chapters are announced on CURCHAPTER and show their level_title row;
            // difficult chapters use rows chapterIndex + 8 (9 to 16). In the unlock text, d%
            // becomes a line break.
            if(m_difficultyNum == m_maxSimpleNum)
            {
                vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, chapterIndex);
                m_infoText.text = level_title.Instance().getById(chapterIndex.ToString(), "level_name");
                m_infoLockTips.GetComponent<Text>().text = level_title.Instance().getById(chapterIndex.ToString(), "level_unlock").Replace("d%", "\n");
            }
            else
            {
                vp_GlobalEvent<int>.Send(EventName.CURCHAPTER, chapterIndex+8);
                m_infoText.text = level_title.Instance().getById((chapterIndex+8).ToString(), "level_name");
                m_infoLockTips.GetComponent<Text>().text = level_title.Instance().getById((chapterIndex+8).ToString(), "level_unlock").Replace("d%", "\n");
            }
        }
    }

    //返回当前关卡所在的页数
    public int ReturnCurrentLevelPage()
    {
        // Top index to scan from: the end of the simple half, or the end of all levels when not
        // simple.
        int current;
        if(GlobalData.m_isSimple)
        {
            current = m_maxlevelCount / 2 - 1;
        }else
        {
             current = m_maxlevelCount - 1;
        }
        if (GlobalData.m_isfinishLevel)
        {
            // After a battle the page comes from GlobalData.levelNum. With 80 levels, level 47 is
            // difficult: it switches the offset and the difficulty images and gives 46 / 5 - 8 =
            // page 1. Level 13 gives page 12 / 5 = 2.
            if ((int)GlobalData.levelNum - 1 > m_maxlevelCount / 2 - 1)
            {
                m_difficultyNum = m_maxlevelCount / 2;
                transform.parent.parent.parent.Find("difficultyManager/ImageSimple").gameObject.SetActive(false);
                transform.parent.parent.parent.Find("difficultyManager/ImageDifficult").gameObject.SetActive(true);
                return ((int)GlobalData.levelNum - 1) / 5 - 8;
            }
            else
            {
                return ((int)GlobalData.levelNum - 1) / 5;
            }
        }
        // Otherwise the newest reached level, found by scanning downward, decides the page in the
        // same way; the result is 0 when no level is reached.
        for (int i = current; i >= 0; i--)
        {
            if (m_levelstatus[i] != (int)LevelData.LevelStatus.UnfinishLevel)
            {
                if(i > m_maxlevelCount / 2 - 1)
                {
                    m_difficultyNum = m_maxlevelCount / 2;
                    transform.parent.parent.parent.Find("difficultyManager/ImageSimple").gameObject.SetActive(false);
                    transform.parent.parent.parent.Find("difficultyManager/ImageDifficult").gameObject.SetActive(true);
                    return i / 5 - 8;
                }
                else
                {
                    return i / 5;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// 选择一个关卡界面
    /// </summary>
    /// <param name="levelNum"></param>
    public void ChooseLevel(int levelNum)
    {
        // levelNum is the button number within the half on show. Buttons 1 to 7 finish guide steps
        // 3 and 15 to 20.
        AudioMusicManager.PlayEffectByID("UI_button");
        transform.parent.parent.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
        if (levelNum == 1)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 3);
        }
        if (levelNum == 2)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 15);
        }
        if (levelNum == 3)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 16);
        }
        if (levelNum == 4)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 17);
        }
        if (levelNum == 5)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 18);
        }
        if (levelNum == 6)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 19);
        }
        if (levelNum == 7)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 20);
        }
        // The highlight node moves onto the button, and the absolute level is stored and shown,
        // e.g. button 3 plus offset 40 gives level 43.
        m_pressAnimation = transform.Find("ef_amin_node").transform;
        Vector3 pos = GameObject.Find("level_" + levelNum).transform.localPosition;
        m_pressAnimation.localPosition = pos;
        GlobalData.levelNum = levelNum + m_difficultyNum;
        RefreshMissionInfo(levelNum + m_difficultyNum);
    }

    /// <summary>
    /// 刷新关卡选择器
    /// </summary>
    /// <param name="levelNum"></param>
    public void RefreshLevelStatus(int levelNum)
    {
        // Takes an absolute level number; its button is levelNum minus the offset. GameObject.Find
        // returns only active objects, so if no button is found the highlight stays put, but the
        // level is still stored and its info shown.
        transform.parent.parent.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
        m_pressAnimation = transform.Find("ef_amin_node").transform;
        GameObject current = GameObject.Find("level_" + (levelNum - m_difficultyNum));
        if (current)
        {
            Vector3 pos = current.transform.localPosition;
            m_pressAnimation.localPosition = pos;
        }
        GlobalData.levelNum = levelNum;
        RefreshMissionInfo(levelNum);
    }

    //刷新第n章的信息
    private void RefreshInfoImage(int pageNum)
    {
        // The chapter image comes from the image column of the chapter's first level row
        // (pageNum*5+1, simple numbering), e.g. page 2 reads row 11, and is loaded as
        // chapter/chapter_<id>.
        int imgId = level.Instance().getIntById((pageNum*5+1).ToString(), "image");
        m_infoImage.sprite = IconManager.Instance.GetSpriteByImgName("chapter/chapter_"+imgId);
    }

    /// <summary>
    /// 刷新任务信息
    /// </summary>
    /// <param name="levelNum"></param>
    private void RefreshMissionInfo(int levelNum)
    {
        m_infoBoardManager.RefreshInfo(levelNum);
    }

    //跳转关卡
    public void gotoLevel(int level)
    {
        // level is absolute: difficulty and page are set first, then a difficult level is shifted
        // back by half the saved level count to its button number before ChooseLevel.
        SetDifficulty(GlobalData.isLevelSimple(level));
        m_directButton.setPageStatus(GlobalData.getLevelPage(level), level);
        if (!GlobalData.isLevelSimple(level))
        {
            level -= (int)SaveManager.Instance.m_maxLevelCount / 2;
        }
        ChooseLevel(level);
    }
}
