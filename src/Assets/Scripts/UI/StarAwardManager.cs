/*
 * Shows the chapter's star box: stars collected out of StarAwardPg.MAX_STAR_COUNT and the box's
 * state, refreshed whenever a CURCHAPTER event arrives. The saved diamond flag drives the box: 0
 * means not earned, 1 earned but unclaimed, and 2 claimed. Clicking the box opens the StarAwardPg
 * page and passes a callback that switches the box to its claimed look.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StarAwardManager : MonoBehaviour
{
    private Image m_awardImg;
    private Text m_starCount;
    
    // 当前积累的星数
    int StarCount { get; set; }
    // 当前关卡的章节
    int ChaPter { get; set; }
    
    // 星星奖励图片
    private Transform m_starAwardPg;
    // 星星领取界面
    private StarAwardPg m_starpg;
    // 星星奖励图片位置
    private Transform m_awardTrans;
    // 特效
    private Transform m_boxEffect;

    // 每个宝箱对应的资源
    public Sprite[] m_sprites;

    void Awake()
    {
        m_awardImg = transform.Find("AwardImage").GetComponent<Image>();
        m_starCount = transform.Find("StarCount").GetComponent<Text>();

        m_boxEffect = transform.Find("Box/ef_baoxiang_texiao");

        vp_GlobalEvent<int>.Register(EventName.CURCHAPTER, SetChapter);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.CURCHAPTER, SetChapter);
    }
    // 设置章节，拿到当前积累的星星数，设置当前关卡的章节奖励领取状态
    public void SetChapter(int chapter) {
        ChaPter = chapter;
        
        int modeType = (int)GlobalData.CurModeType;
        ModeData data = SaveManager.Instance.ModeGroup[modeType];
        // Stars are counted from the save data for the current game mode, not for all modes.
        StarCount = data.GetPassLevelStart(ChaPter);

        int flag = SaveManager.Instance.GetChapterDimandFlag(ChaPter);
        
        if (!m_awardImg.gameObject.activeSelf) {
            m_awardImg.gameObject.SetActive(true);
        }
        if (!m_boxEffect.gameObject.activeSelf) {
            m_boxEffect.gameObject.SetActive(true);
        }
        // 当奖励没领取才，根据显示宝箱
        if (flag == 0) {
            int bflag;
            
            // Only a full count, 15 of 15, earns the box and saves flag 1. Any lower count hides
            // the box image and writes 0 back.
            if (StarCount == StarAwardPg.MAX_STAR_COUNT) {
                m_awardImg.sprite = m_sprites[0];
                bflag = 1;
            }else {
                m_awardImg.gameObject.SetActive(false);
                bflag = 0;
            }
            SaveManager.Instance.SetChapterDimandFlag(ChaPter, bflag);
        } else if (flag == 1) { // 为1的时候，表示宝箱没领取
            m_awardImg.sprite = m_sprites[0];
            m_awardImg.SetNativeSize();  
        } else if (flag == 2) { // 宝箱领取
            m_awardImg.sprite = m_sprites[1];
            m_awardImg.SetNativeSize();
            m_boxEffect.gameObject.SetActive(false);
        }
        m_starCount.text = string.Format("{0}/{1}", StarCount, StarAwardPg.MAX_STAR_COUNT);
        
    }

    // 点击后
    public void BoxBtnClick() {
        m_starAwardPg = transform.parent.Find("StarAwardPg");
        // The page is found on every click under the path StarAwardPg/StarAwardPg. Setting
        // CurChapter makes the page load that chapter's diamond count and buttons.
        m_starpg = m_starAwardPg.Find("StarAwardPg").GetComponent<StarAwardPg>();
        m_starAwardPg.gameObject.SetActive(true);
        m_starpg.CurChapter = ChaPter;
        // Replaced on every click, so only the latest opener is notified when diamonds are
        // claimed.
        m_starpg.OnGetDiamondCall = OnUpdateUI;
    }
    // 回调
    void OnUpdateUI() {
        m_awardImg.sprite = m_sprites[1];
        m_awardImg.SetNativeSize();
        m_boxEffect.gameObject.SetActive(false);
    }
    
}
