/*
 * Drives boss guides from this enemy's HP each frame. Below the percentage set by setBlood, it
 * sends GUIDE_START with the given guide id. On level 1, a KINGSHIELD boss under about 10% HP,
 * with no guide running and the special guide not yet saved, once turns invincible, is forced into
 * skill "1304" and broadcasts PLAYER_DOWN_ACTION.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelBoosAk : MonoBehaviour
{

    EnemyModel m_model;

    int blood1;//血量低于此百分比时触发引导
    int blood1_guide;
	bool m_special = false;
    bool m_inspecial = false;
    
    void Awake()
    {
        m_model = GetComponent<EnemyModel>();
		m_special = SaveManager.Instance.IsGuidSpecial("guid_boss_1_1_1");
    }

    void OnDestroy()
    {
    }

    public void setBlood(int blood1, int blood1_guide)
    {
        this.blood1 = blood1;
        this.blood1_guide = blood1_guide;
    }
    
    void LateUpdate()
    {
        // With blood1 30 and enemy_HP 1000, this fires every frame while HP is between 0 and 300.
        // Until setBlood is called, blood1 is 0 and it never fires.
        if(m_model.Loaded && m_model.Enemy_CurrentHp > 0 && m_model.Enemy_CurrentHp < blood1 * 0.01 * m_model.enemy_HP)
        {
        	GuideManager.Instance().GetCurrentID();
            vp_GlobalEvent<int>.Send("GUIDE_START", blood1_guide);
        }
        if(!m_special && m_model.Loaded && !GuideManager.Instance().isGuide() && m_model.Enemy_CurrentHp > 0 && m_model.Enemy_CurrentHp < 0.099999994f*m_model.enemy_HP&&!m_inspecial&&GlobalData.levelNum == 1&&m_model.enemy_type == (int)EnemyModel.E_ENEMY_TYPE.KINGSHIELD)
        {
        	m_inspecial = true;
            m_model.State = EnemyModel.E_ENEMY_STATE.Invincible;
			BehaviorDesigner.Runtime.SharedFloatDic skillCdTime = m_model.BehaviorTree.GetVariable("m_skillCdTime") as BehaviorDesigner.Runtime.SharedFloatDic;
            skillCdTime.Value["1304"] = Time.time;
            m_model.BehaviorTree.SetVariableValue("m_curSkillId", "1304");
            m_model.BehaviorTree.SetVariableValue("m_guidspecial",1);
            vp_GlobalEvent.Send(EventName.PLAYER_DOWN_ACTION);
        }
    }
}
