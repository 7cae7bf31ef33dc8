/*
 * Toggles this object's active state and ties game pausing to it. Hiding it resumes the game,
 * sends GUIDE_FINISH with 46 and restores sound effects; showing it pauses the game, sends
 * GUIDE_FINISH with 45, pauses effects and hides the battle event mask.
 */
using UnityEngine;


/// <summary>
/// 切换物体的显示或隐藏
/// </summary>
public class ActiveStateToggler : MonoBehaviour {


    public void ToggleActive()
    {
        if (this.gameObject.activeSelf)
        {
            // The two branches mirror each other, so repeated calls alternate between the paused
            // and running states.
            this.gameObject.SetActive(false);
			PauseGameManager.Instance().ResumeGame();
            vp_GlobalEvent<int>.Send( "GUIDE_FINISH",46);
            AudioMusicManager.PlayEffectByID("UI_button");
            AudioMusicManager.isPause = false;
            AudioMusicManager.RecoverAllEffect();
        }
        else
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            this.gameObject.SetActive(true);
			PauseGameManager.Instance().PauseGame();
			vp_GlobalEvent<int>.Send( "GUIDE_FINISH" , 45 );
            AudioMusicManager.isPause = true;
            AudioMusicManager.PauseAllEffect();
            BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
        }
    }
}
