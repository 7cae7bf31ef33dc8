/*
 * Shows a level's energy cost on the start-battle panel each time the panel is enabled, and starts
 * an adventure battle when the player can pay it. Both steps read the "energy" column of the level
 * table for GlobalData.levelNum, where -1 means the level has no cost.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开始战斗时的界面
/// </summary>
public class StartBattle : MonoBehaviour
{
    // 体力对象
    private GameObject m_energyGo;

    // 体力值消耗对象
    private GameObject m_needEnergyObject;

    // 体力值消耗文本
    private Text m_needEnergyText;

    void Awake() {
        m_energyGo = transform.Find("Energy").gameObject;
        m_needEnergyObject = transform.Find("Energy/Text").gameObject;
        if (m_needEnergyObject) {
            m_needEnergyText = m_needEnergyObject.GetComponent<Text>();
        }
    }

    void OnEnable() {
        ShowNeedEnergy();
    }
    /// <summary>
    /// 显示需要的体力值
    /// </summary>
    private void ShowNeedEnergy() {
        int needEnergy = level.Instance().getIntById(GlobalData.levelNum.ToString(), "energy");
        if (needEnergy == -1) {
            // A value of -1 hides the whole energy display instead of showing "-0".
            m_energyGo.SetActive(false);
            return;
        }
        m_energyGo.SetActive(true);
        if (m_needEnergyText) {
            m_needEnergyText.text = string.Format("-{0}", needEnergy);
        }
    }



	/// <summary>
	/// 开始战斗
	/// </summary>
	public void StartLoading() {
		int[] starLevel = SaveManager.Instance.loadLevelStatus();
		
		// levelNum is 1-based here; for example, level 3 reads starLevel[2]. A status of 2 sets
		// GlobalData.m_isfinishLevel.
		if (starLevel[(int)GlobalData.levelNum-1] == 2) { // 已经克服的关卡不消耗体力
			GlobalData.m_isfinishLevel = true;
		}
        
        int needEnergy = level.Instance().getIntById(GlobalData.levelNum.ToString(), "energy");
        needEnergy = needEnergy == -1? 0 : needEnergy;

        // The scene is loaded only when UseEnergy succeeds; otherwise the energy purchase board
        // opens.
        if (EnergyMgr.Instance.UseEnergy(needEnergy)) {
            GlobalData.SetModeType(EN_MODETYPE.E_Adventure);
            Application.LoadLevel("loading");
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 5);
            
        }else {// 弹出购买体力界面
            EnergyMgr.Instance.ShowBuyBoard("Insufficient motivation");
        }
	}
}
