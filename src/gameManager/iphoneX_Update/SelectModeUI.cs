/*
 * Mode-selection screen with a story button and an endless button. The endless button's lock mask
 * is lifted in the editor, in debug builds, or once ModeGroup[0].GetUnlockLevel() reaches 10.
 * Clicks do nothing while the matching ModeGroup entry has LockState -1; otherwise they play a
 * sound and broadcast events that animate the main UI, swap a header button and, for story mode,
 * advance the tutorial. Enter and exit animations play on the attached Animation, and the exit can
 * be followed by a callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 选择游戏模式界面
/// </summary>
public class SelectModeUI : MonoBehaviour
{
    private Button m_sceneButton;
    private Button m_infiniteButton;

    private GameObject m_infiniteImage;
    private Transform m_caechTrans;

    public float duration;
    Animation m_anim;

    private void Awake()
    {
        m_caechTrans = transform;

        m_sceneButton = m_caechTrans.Find("Mode/SceneButton").GetComponent<Button>();
        m_infiniteButton = m_caechTrans.Find("Mode/InfiniteButton").GetComponent<Button>();
        m_infiniteImage = m_caechTrans.Find("Mode/InfiniteButton/mask").gameObject;
        m_anim = GetComponent<Animation>();
    }
    /// <summary>
    /// 关闭Infinite关卡 按钮遮罩。
    /// </summary>
    public void CloseInfiniteMask()
    {
        m_infiniteImage.SetActive(false);
    }
    void OnEnable()
    {
        UnlockInfinite();
        m_sceneButton.onClick.AddListener(GotoSceneMode);
        m_infiniteButton.onClick.AddListener(GotoinfiniteMode);
    }

    void OnDisable()
    {
        m_sceneButton.onClick.RemoveAllListeners();
        m_infiniteButton.onClick.RemoveAllListeners();
    }
    /// <summary>
    /// 符合解锁条件解锁infinite模式
    /// </summary>
    void UnlockInfinite()
    {//编辑器及调试版本直接解锁。
        // Runs on every enable, so the mask follows save progress each time the screen opens.
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Debug.isDebugBuild)
        {
            CloseInfiniteMask();
        }
        else if (SaveManager.Instance.ModeGroup[0].GetUnlockLevel() >= 10)
        {
            m_infiniteImage.SetActive(false);
        }
        else
        {
            m_infiniteImage.SetActive(true);
        }
    }

    void GotoSceneMode()
    {

        // ModeGroup[0] gates story mode here, while GotoinfiniteMode checks ModeGroup[1].
        if (SaveManager.Instance.ModeGroup[0].LockState != -1)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            GlobalData.SetModeType(EN_MODETYPE.E_Adventure);
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Adventure);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
			
			// Finishes guide step 2, then starts step 1.
			vp_GlobalEvent<int>.Send("GUIDE_FINISH",2);
			vp_GlobalEvent<int>.Send("GUIDE_START",1);
    
        }
    }

    void GotoinfiniteMode()
    {
        if (SaveManager.Instance.ModeGroup[1].LockState != -1)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Infinite);
			vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
			
            PushManager.Instance.PushPoint("endnessPush", "all");
        }
    }

    public void PlayEnterAnimation()
    {
        m_anim.Play("SelectMode");
    }

    public void PlayExitAnimation(TweenCallback action=null)
    {
        m_anim.Play("SelectMode_tui");
        if (action != null)
        {
            // Calls the callback after the length of the "SelectMode_tui" clip that was just
            // started.
            DOVirtual.DelayedCall(m_anim["SelectMode_tui"].length, action);
        }
    }
}
