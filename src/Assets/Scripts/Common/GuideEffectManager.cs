/*
 * Draws one tutorial step on screen, using the guide-table row keyed by the step ID captured in
 * Awake. GuideManager.CreateGuide instantiates the guide prefab and calls showGuide on this
 * component. showGuide freezes the joystick, shows the grey mask and lifts the target control into
 * this canvas. It then places the finger, the tip board and the camera close-up, and pauses the
 * game either at once or after a short delay. HighlightButtonBack and backGuidePause undo the
 * reparenting and the pause, and GuideManager calls both before destroying the prefab. Once armed,
 * a click on this object reports a TOUCH finish through the GUIDE_FINISH event.
 */
using UnityEngine;
using LogSystem;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class GuideEffectManager : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// Guide-table row ID used as the key for every lookup in this class. It is fixed in Awake, so
	/// later changes to GuideManager's step do not affect an instance already shown.
	/// </summary>
	private int m_currentID;
	/// <summary>
	/// Set only when the highlighted control was actually reparented, so HighlightButtonBack
	/// restores nothing in the other cases.
	/// </summary>
	private bool m_isHighlightChange;
	/// <summary>
	/// Scene control chosen by the "button" column. It stays null when that column is -1 or the
	/// lookup fails.
	/// </summary>
	private Transform m_Highlightbutton;
	/// <summary>
	/// This field and the three placement fields below save where the control sat before it was
	/// moved under this transform; HighlightButtonBack puts all four back.
	/// </summary>
	private Transform m_orginParent;
	/// <summary>
	/// Stays null when no object named joyStickControl exists; every use checks it first.
	/// </summary>
	private Joystick m_joyStick;
	private int m_orginIndex;
	private Vector3 m_orginLocalScale;
	private Vector3 m_orginLocalPos;
	/// <summary>
	/// Stays false until resumeTouch runs, so OnPointerClick ignores clicks during the first 0.5 s
	/// of a touch-finish step.
	/// </summary>
	private bool m_isTouch;

	void Awake ()
	{
		// CreateGuide compares GuideManager's step against this captured value to decide whether a
		// newer prefab is needed.
		m_currentID = GuideManager.Instance().GetCurrentID();
		GameObject temp_joyStick_obj = GameObject.Find("joyStickControl");
		if(temp_joyStick_obj)
		{
			m_joyStick = temp_joyStick_obj.GetComponent<Joystick>();
		}
		m_isTouch = false;
	}
	void Start ()
	{
	}
	
	public int GetCurrentID()
	{
		return m_currentID;
	}

	/// <summary>
	/// Timer callback scheduled by showGuide for TOUCH steps. It arms click handling and applies
	/// the game pause together, after the delay.
	/// </summary>
	void resumeTouch ()
	{
		m_isTouch = true;
		showGuidePause ();
	}
	
	/// <summary>
	/// Call order matters here. showHighlightButton must run before the abort check and before
	/// showHand, because the finger is positioned from the control's local position.
	/// </summary>
	public void showGuide()
	{
		showJoystickPause();
		showMasking();
		showHighlightButton();
		// A step that names a control but found none aborts here. It clears the shared guiding
		// flag so another guide can start, and skips the finger, board, camera and pause.
		// showHighlightButton has already asked GuideManager to hide the prefab.
		if(guide.Instance().getIntById(m_currentID.ToString(),"button") != -1 && m_Highlightbutton == null)
		{
			GuideManager.is_guideing = false;
			return;
		}
		showHand();
		showTipsBoard();
		showCloseUp();
		// TOUCH-finish steps wait 0.5 s (through TimerUtil) before pausing and accepting clicks.
		// Every other finish type pauses immediately.
		if (guide.Instance().getIntById (m_currentID.ToString(), "conditions_finish") == (int)GuideFinishType.TOUCH) {
			TimerUtil.In(0.5f,resumeTouch);
		} else {
			showGuidePause ();
		}
	}
	
	private void showMasking()
	{
		// Only the value 1 turns the shade on; any other value leaves greyShade as the prefab has
		// it.
		if(guide.Instance().getIntById(m_currentID.ToString(),"masking") == 1)
		{
			base.transform.Find("greyShade").gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Looks up the target control and, when masking is on, moves it under this transform so it
	/// shows above the shade.
	/// </summary>
	private void showHighlightButton()
	{
		if(guide.Instance().getIntById(m_currentID.ToString(),"button") != -1)
		{
			try
			{
				// ReturnHighLightButton reads .transform on lookup results, so a missing scene
				// object surfaces as NullReferenceException. The catch turns that into null.
				m_Highlightbutton = ReturnHighLightButton();
			}
			catch(System.NullReferenceException)
			{
				m_Highlightbutton = null;
			}
			// On failure this logs and asks GuideManager to hide the guide; showGuide then sees
			// the null and stops.
			if(m_Highlightbutton == null)
			{
				LogSystem.Logger.LogError("Get m_Highlightbutton Fialed!!!!");
				GuideManager.Instance().HideGuide();
			}
		}
			
		// Without masking the control stays in place and m_isHighlightChange stays false, so
		// restoring later is skipped.
		if(m_Highlightbutton && guide.Instance().getIntById(m_currentID.ToString(),"masking") == 1)
		{
			m_isHighlightChange = true;
			// The parent and sibling index must be saved before SetParent, since reparenting
			// changes both.
			m_orginParent = m_Highlightbutton.parent;
			m_orginIndex = m_Highlightbutton.GetSiblingIndex();
			m_orginLocalScale = m_Highlightbutton.localScale;
			m_orginLocalPos = m_Highlightbutton.localPosition;
	
			int button_type = guide.Instance().getIntById(m_currentID.ToString(),"button");
			// For these three types, worldPositionStays is false, so the saved local position and
			// scale are reused under the new parent. The other branch keeps the world placement
			// and recomputes the local values.
			if(button_type == (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_EQUIP_UPGRATE
				||button_type == (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_FUC_1
				||button_type == (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_FUC_2
				)
			{
				m_Highlightbutton.SetParent(base.transform,false);

			}
			else
			{
				m_Highlightbutton.SetParent(base.transform);
			}

		}
	}
	
	/// <summary>
	/// Restores the parent first, because SetParent keeps world placement and so alters local
	/// values. Only after that are the sibling index, scale and position overwritten with the saved
	/// values. Restoring in a different order would leave the control misplaced.
	/// </summary>
	public void HighlightButtonBack()
	{
		if(m_isHighlightChange)
		{
			m_Highlightbutton.SetParent(m_orginParent);
			m_Highlightbutton.SetSiblingIndex(m_orginIndex);
			m_Highlightbutton.localScale = m_orginLocalScale;
			m_Highlightbutton.localPosition = m_orginLocalPos;
		}
	}
	
	private void showHand()
	{
		// Only the value 1 shows the finger.
		if(guide.Instance().getIntById(m_currentID.ToString(),"finger") == 1)
		{
			Transform hand_parent = base.transform.Find("hand");
			hand_parent.gameObject.SetActive(true);
			int pos_x = guide.Instance().getIntById(m_currentID.ToString(),"finger_X");
			int pos_y = guide.Instance().getIntById(m_currentID.ToString(),"finger_Y");
			if(m_Highlightbutton)
			{
				// finger_X and finger_Y are offsets added to the control's local position. For
				// example, a control at (100, -50) with offsets 20 and 30 puts the hand at (120,
				// -20). The next line places the hand one sibling after the control. With no
				// control, the hand keeps its prefab position.
				hand_parent.localPosition = new Vector3(m_Highlightbutton.localPosition.x + pos_x,m_Highlightbutton.localPosition.y+pos_y,m_Highlightbutton.localPosition.z);
				hand_parent.SetSiblingIndex(m_Highlightbutton.GetSiblingIndex()+1);
			}

			// finger_ctrl selects the animator flags: up-down sets isSlider false, left-right sets
			// it true, and right-left sets isSliderLeft true. Any other value leaves the animator
			// defaults.
			if(guide.Instance ().getIntById (m_currentID.ToString (), "finger_ctrl") == (int)GuideFingerMove.GUIDE_FINGER_UP_DOWN) {
				hand_parent.Find ("handImage").GetComponent<Animator>().SetBool ("isSlider", false);
			}
			if(guide.Instance ().getIntById (m_currentID.ToString (), "finger_ctrl") == (int)GuideFingerMove.GUIDE_FINGER_LEFT_RIGHT) {
				hand_parent.Find ("handImage").GetComponent<Animator>().SetBool ("isSlider", true);
			}
			if(guide.Instance ().getIntById (m_currentID.ToString (), "finger_ctrl") == (int)GuideFingerMove.GUIDE_FINGER_RIGHT_LEFT) {
				hand_parent.Find ("handImage").GetComponent<Animator>().SetBool ("isSliderLeft", true);
			}
		}
	}
	
	/// <summary>
	/// The dialog column selects which board child to show, and only the matching one is activated
	/// and filled with guide_word. The system and chat boards keep their prefab position. The five
	/// small-board variants are moved to (dialog_X, dialog_Y, 0) in local space.
	/// </summary>
	private void showTipsBoard()
	{
		if(guide.Instance().getIntById(m_currentID.ToString(),"dialog") == (int)GuideExplainType.GUIDE_SYSTEM_BOARD)
		{
			Transform systemBoard = base.transform.Find("guideTips/systemBoard");
			systemBoard.gameObject.SetActive(true);
			systemBoard.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(),"guide_word");
		}
		
		if(guide.Instance().getIntById(m_currentID.ToString(),"dialog") == (int)GuideExplainType.GUIDE_CHAT_BOARD)
		{
			Transform chatBoard = base.transform.Find("guideTips/chatBoard");
			chatBoard.gameObject.SetActive(true);
			chatBoard.Find("boardText").GetComponent<Text>().text 
					= guide.Instance().getById(m_currentID.ToString(),"guide_word");
		}
		
		if(guide.Instance().getIntById(m_currentID.ToString(),"dialog") == (int)GuideExplainType.GUIDE_NORMAL_SMALL_BOARD_0)
		{
			int board_pos_x = guide.Instance().getIntById(m_currentID.ToString(),"dialog_X");
			int board_pos_y = guide.Instance().getIntById(m_currentID.ToString(),"dialog_Y");
			Transform smallBoard = base.transform.Find("normalSmallBoard");
			smallBoard.gameObject.SetActive(true);
			smallBoard.localPosition = new Vector3(board_pos_x,board_pos_y,0);
			smallBoard.Find("boardText").GetComponent<Text>().text 
					= guide.Instance().getById(m_currentID.ToString(),"guide_word");
		}
		
		if(guide.Instance().getIntById(m_currentID.ToString(),"dialog") == (int)GuideExplainType.GUIDE_NORMAL_SMALL_BOARD_1)
		{
			int board_pos_x = guide.Instance().getIntById(m_currentID.ToString(),"dialog_X");
			int board_pos_y = guide.Instance().getIntById(m_currentID.ToString(),"dialog_Y");
			Transform smallBoard = base.transform.Find("normalSmallBoard_1");
			smallBoard.gameObject.SetActive(true);
			smallBoard.localPosition = new Vector3(board_pos_x,board_pos_y,0);
			smallBoard.Find("boardText").GetComponent<Text>().text 
					= guide.Instance().getById(m_currentID.ToString(),"guide_word");
		}
		
		if(guide.Instance().getIntById(m_currentID.ToString(),"dialog") == (int)GuideExplainType.GUIDE_NORMAL_SMALL_BOARD_2)
		{
			int board_pos_x = guide.Instance().getIntById(m_currentID.ToString(),"dialog_X");
			int board_pos_y = guide.Instance().getIntById(m_currentID.ToString(),"dialog_Y");
			Transform smallBoard = base.transform.Find("normalSmallBoard_2");
			smallBoard.gameObject.SetActive(true);
			smallBoard.localPosition = new Vector3(board_pos_x,board_pos_y,0);
			smallBoard.Find("boardText").GetComponent<Text>().text 
					= guide.Instance().getById(m_currentID.ToString(),"guide_word");
		}
		
		if(guide.Instance().getIntById(m_currentID.ToString(),"dialog") == (int)GuideExplainType.GUIDE_NORMAL_SMALL_BOARD_3)
		{
			int board_pos_x = guide.Instance().getIntById(m_currentID.ToString(),"dialog_X");
			int board_pos_y = guide.Instance().getIntById(m_currentID.ToString(),"dialog_Y");
			Transform smallBoard = base.transform.Find("normalSmallBoard_3");
			smallBoard.gameObject.SetActive(true);
			smallBoard.localPosition = new Vector3(board_pos_x,board_pos_y,0);
			smallBoard.Find("boardText").GetComponent<Text>().text 
					= guide.Instance().getById(m_currentID.ToString(),"guide_word");
		}
		
		if(guide.Instance().getIntById(m_currentID.ToString(),"dialog") == (int)GuideExplainType.GUIDE_NORMAL_SMALL_BOARD_4)
		{
			int board_pos_x = guide.Instance().getIntById(m_currentID.ToString(),"dialog_X");
			int board_pos_y = guide.Instance().getIntById(m_currentID.ToString(),"dialog_Y");
			Transform smallBoard = base.transform.Find("normalSmallBoard_4");
			smallBoard.gameObject.SetActive(true);
			smallBoard.localPosition = new Vector3(board_pos_x,board_pos_y,0);
			smallBoard.Find("boardText").GetComponent<Text>().text 
					= guide.Instance().getById(m_currentID.ToString(),"guide_word");
		}
	}
	
	private void showCloseUp()
	{
		if(guide.Instance().getIntById(m_currentID.ToString(),"camera") == 1)
		{
			// The prefab is reached at guideCanvas/guideSystem from its root, so parent.parent is
			// the prefab root that holds closeUp.
			Transform cloaseUp = base.transform.parent.parent.Find("closeUp");

			// getCloseUpObj repeats its scene search on every call, and it is called twice here.
			if(getCloseUpObj())
			{
				// When a target exists, the game state is switched to E_God before the close-up
				// starts on it.
				PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_God;
				cloaseUp.gameObject.SetActive(true);
				cloaseUp.GetComponent<CloseUpManager>().StartCloseUp(getCloseUpObj());
			}
			else
			{
				// With no target, the guiding flag is cleared while the rest of the step stays on
				// screen.
				GuideManager.is_guideing = false;
			}


		}
	}

	/// <summary>
	/// Freezes the joystick at once, even on TOUCH steps whose game pause is delayed.
	/// </summary>
	private void showJoystickPause(){
		if (guide.Instance().getIntById (m_currentID.ToString (), "pause") == 1) {
			if(m_joyStick)
			{
				m_joyStick.setJoystickCanMove(false);
			}
		}
	}

		
	/// <summary>
	/// Reads the same pause column as showJoystickPause, but pauses the game through
	/// PauseGameManager.
	/// </summary>
	private void showGuidePause()
	{
		if (guide.Instance().getIntById (m_currentID.ToString (), "pause") == 1) {
			PauseGameManager.Instance().PauseGame();
		}
	}

	/// <summary>
	/// Resumes the game and re-enables the joystick whether or not this step paused them.
	/// </summary>
	public void backGuidePause(){
		PauseGameManager.Instance().ResumeGame();
		if(m_joyStick)
		{
			m_joyStick.setJoystickCanMove(true);			
		}
	}
	
	/// <summary>
	/// Sends TOUCH to GuideManager.GuideFinish, which acts only if the current step's
	/// conditions_finish is TOUCH.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if (m_isTouch) {
			vp_GlobalEvent<int>.Send("GUIDE_FINISH",(int)GuideFinishType.TOUCH);
		}
	}

	/// <summary>
	/// Maps the "button" column to a scene object found by name, path or tag. Any unmatched value
	/// returns null. Several types share a target, such as BackBtn and itemChooseBoard_2/buy.
	/// </summary>
	private Transform ReturnHighLightButton()
	{
		switch(guide.Instance().getIntById(m_currentID.ToString(),"button"))
		{

			case (int)GuideHighlightButtonType.HIGHLIGHT_MAIN_SCENE :
				return GameObject.Find("SceneButton").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_MAIN_LEVEL_1 :
				return GameObject.Find("level_1").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_MAIN_BATTLE_START :
				return GameObject.Find("battleStart").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_ITEM_BATTLE :
				return GameObject.Find("itemBattleButton").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_JOYSTICK :
				return GameObject.Find("joystickImage").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_FIRE :
				return GameObject.Find("fireButton").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_OPERATION_ORDINARY :
				return GameObject.Find("crouchButton").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_ADD_BULLET :
				return GameObject.Find("addBulletButton").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_MAIN_LEVEL_BUY_1 :
				return GameObject.Find("itemChooseBoard_4/buy").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_OPERATION_RIGHT_HAND :
				return GameObject.Find("rightDirection").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_OPERATION_LEFT_HAND :
				return GameObject.Find("leftDirection").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_MAIN_LEVEL_BUY_0 :
				return GameObject.Find("itemChooseBoard_2/buy").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_ITEM_KNIFE :
				return GameObject.Find("item_2").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_OPERATION_HIGH :
				return GameObject.Find("CrouchCrosshair").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_LEVEL_2 :
				return GameObject.Find("level_2").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_LEVEL_3 :
			return GameObject.Find("level_3").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_LEVEL_4 :
			return GameObject.Find("level_4").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_LEVEL_5 :
			return GameObject.Find("level_5").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_RIGHT :
			return GameObject.Find("rightButton").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_LEVEL_6 :
			return GameObject.Find("level_6").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_LEVEL_7 :
			return GameObject.Find("level_7").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_ITEM_RADIO :
				return GameObject.Find("item_3").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_ITEM_FIRST_AID_KIT :
				return GameObject.Find("item_1").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_BULLET_CHANGE :
				return GameObject.Find("wp_change_button_1").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_FUC_1 :
				return GameObject.Find("Imagefuc1").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_FUC_2 :
				return GameObject.Find("Imagefuc5").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_EQUIP_UPGRATE :
				return GameObject.Find("Imagefuc2").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_UPGRATE_BUTTON :
				return GameObject.Find("weaponInfoPanel/upgrade").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_BACK :
				return GameObject.Find("BackBtn").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_TAB_RIFLE :
				return GameObject.Find("Icon3").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_UNLOCK_AWP :
				// This is the only case that searches by tag instead of by name.
				return GameObject.FindGameObjectWithTag("AWP_Buy_Icon").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_EQUIP_BACK :
				return GameObject.Find("BackBtn").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_EQUIP_BUTTON :
				return GameObject.Find("equip_0").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_EQUIP_UPGRATE_BUTTON :
				return GameObject.Find("upgradeButton").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_EQUIP_BACK_2 :
				return GameObject.Find("BackBtn").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_SUCESS_OK :
				return GameObject.Find("resultSucessImage/ok").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_FAIL_OK :
				return GameObject.Find("resultFailImage/exit").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_SHOP_SURE :
				return GameObject.Find("shopSure").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_MAIN_LEVEL_BUY__ :
				return GameObject.Find("itemChooseBoard_2/buy").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_MAIN_LEVEL_BUY__1 :
				return GameObject.Find("itemChooseBoard_3/buy").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_MAIN_LEVEL_BUY__2 :
				return GameObject.Find("itemChooseBoard_1/buy").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_PAUSE :
				return GameObject.Find("pauseButton").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_RESUME :
				return GameObject.Find("resumeGame").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_DIFFICULT :
				return GameObject.Find("difficult").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_PART_BUY :
				return GameObject.Find("partInfo/buttonGrid/upgradeButton").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_AIM_CHANGE :
				return GameObject.Find("aimSwitch").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_BIG_SKILL :
				return GameObject.Find("BigSkill").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_RELOAD_SPECICIL_BULLET :
				return GameObject.Find("ReloadSpecialBullet").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_WEAPON_FUC_3 :
				return GameObject.Find("Imagefuc4").transform;
			case (int)GuideHighlightButtonType.HIGHLIGHT_EXIT_FIRST_STEP :
				return GameObject.Find("exitButtonFirst").transform;
		}
		return null;
	}

	/// <summary>
	/// The camera_object column selects the close-up target. Each case returns the object's
	/// transform only if it exists, and otherwise falls through to null.
	/// </summary>
	public Transform getCloseUpObj()
	{
		switch(guide.Instance().getIntById(m_currentID.ToString(),"camera_object"))
		{
		//1_gren箱子
		case 1:
			if(GameObject.Find("grenderGuid"))
			{
				return GameObject.Find("grenderGuid").transform;
			}
			break;
			//2_物资箱
		case 2:
			GameObject crateObj = GameObject.Find("Pf_Crate01_Guide");
			// A crate target also requires that its SimpleDamage component does not report isDie.
			if(crateObj && !crateObj.GetComponent<SimpleDamage>().isDie())
			{
				return crateObj.transform;
			}
			break;
			//3_狙击箱子
		case 3:
			if(GameObject.Find("sniperGuid"))
			{
				return GameObject.Find("sniperGuid").transform;
			}
			break;
			//4_治疗箱子
		case 4:
			if(GameObject.Find("curerGuid"))
			{
				return GameObject.Find("curerGuid").transform;
			}
			break;
			//5_火箭炮箱子
		case 5:
			if(GameObject.Find("rockerGuid"))
			{
				return GameObject.Find("rockerGuid").transform;
			}
			break;
		// Values outside 1 to 5 give null, which showCloseUp treats as no target.
		default:
			return null;
		}
		return null;
	}

}
