/*
 * Fills a level-up popup with the hero's level and stats before and after the gain, and plays a
 * particle effect. Awake finds the text fields by child path and spawns the effect. Start reads
 * the old level kept in PopUiManager and the new level from player data, then writes the new level
 * back so the next popup starts from it. It also raises the energy limit through EnergyMgr, and
 * RemoveSelf closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayLvUp : MonoBehaviour
{
    private Text m_bmAftLv;
    private Text m_bmBefLv;
    private Text m_hpBef;
    private Text m_hpAft;
    private Text m_defenseBef;
    private Text m_defenseAft;
    private Text m_moveBef;
    private Text m_moveAft;
    private Text m_EnergyBef;
    private Text m_EnergyAft;

    private GameObject m_lvupEffect;
    [SerializeField]
    private GameObject m_effect;

    void Awake()
    {
        m_bmAftLv = transform.Find("lvUpBg/lvUpMatel/bmAfterLvup").GetComponent<Text>();
        m_bmBefLv = transform.Find("lvUpBg/lvUpMatel/bmBeforeLvup").GetComponent<Text>();
        m_hpBef = transform.Find("lvUpBg/lvUpInfoBg/hpbeforfText").GetComponent<Text>();
        m_hpAft = transform.Find("lvUpBg/lvUpInfoBg/hpafterText").GetComponent<Text>();
        m_defenseBef = transform.Find("lvUpBg/lvUpInfoBg/defensebeforfText").GetComponent<Text>();
        m_defenseAft = transform.Find("lvUpBg/lvUpInfoBg/defenseafterText").GetComponent<Text>();
        m_moveBef = transform.Find("lvUpBg/lvUpInfoBg/movebeforfText").GetComponent<Text>();
        m_moveAft = transform.Find("lvUpBg/lvUpInfoBg/moveafterText").GetComponent<Text>();

        m_EnergyBef = transform.Find("lvUpBg/lvUpInfoBg/itemUp/energybeforfText").GetComponent<Text>();
        m_EnergyAft = transform.Find("lvUpBg/lvUpInfoBg/itemUp/energyafterText").GetComponent<Text>();

        m_lvupEffect = GameObject.Instantiate(m_effect);
        m_lvupEffect.transform.position = new Vector3(17,-323,0);
       // Because worldPositionStays is false, (17, -323, 0) ends up as the effect's local position
       // inside this popup.
       m_lvupEffect.transform.SetParent(transform, false);
        
    
    }

    void Start()
    {
        AudioMusicManager.PlayEffectByID("UI_levelup_hero");
        int EndLevel = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
        int StarLevel = PopUiManager.GetInstance().m_exeLv;
        

        // Overwritten only after being read into StarLevel. For example, a rise from 4 to 5 shows
        // 4 → 5, and the next popup starts from 5.
        PopUiManager.GetInstance().m_exeLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
        m_bmBefLv.text = StarLevel.ToString();
        m_bmAftLv.text = EndLevel.ToString();

        HeroData heroDataAfterLevel = PlayerDataManager.GetInstance().GetHeroDataByLevel(EndLevel);
        m_hpAft.text = ((int)heroDataAfterLevel.hero_total_HP).ToString();
        m_defenseAft.text = ((int)heroDataAfterLevel.hero_total_def).ToString();
        m_moveAft.text = heroDataAfterLevel.hero_total_speed.ToString();
        // The energy shown is the level's energy max plus the base recover limit; for example, 20
        // plus 10 displays 30.
        m_EnergyAft.text = ((float)heroDataAfterLevel.hero_Energy_max + (int)EnergyMgr.Instance.m_myData.m_recoverLimitBase).ToString();
        
        EnergyMgr.Instance.UpdateEnergyLimitUp((int)heroDataAfterLevel.hero_Energy_max);
        
        HeroData heroDataBeforeLevel = PlayerDataManager.GetInstance().GetHeroDataByLevel(StarLevel);
        m_hpBef.text = ((int)heroDataBeforeLevel.hero_total_HP).ToString();
        m_defenseBef.text = ((int)heroDataBeforeLevel.hero_total_def).ToString();
        m_moveBef.text = heroDataBeforeLevel.hero_total_speed.ToString();
        m_EnergyBef.text = ((float)heroDataBeforeLevel.hero_Energy_max + (int)EnergyMgr.Instance.m_myData.m_recoverLimitBase).ToString();
        
        m_lvupEffect.GetComponent<ParticleSystem>().Play();
    }

    void Update()
    {
        
    }
    
    public void RemoveSelf()
    {
        vp_GlobalEvent<int>.Send("GUIDE_START",53);
        // Removes the parent object, so the popup's root sits one level above this component.
        PopUiManager.GetInstance().RemovePopUI(this.transform.parent.gameObject);
    }


}
