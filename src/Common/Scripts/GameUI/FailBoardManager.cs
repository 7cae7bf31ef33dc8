/*
 * Runs the failure board. It stops the music and plays the fail clip, then offers three buttons.
 * Each button sets a GlobalData flag for the menu to open and sends the game through the loading
 * scene toward MenuScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailBoardManager : MonoBehaviour
{
	
	private Button m_gotoEquipButton;
	private Button m_gotoWeaponButton;
	private Button m_gotoShopButton;

	private Transform m_trans;

	/// <summary>
	/// The child objects must be named exactly gotoEquipButton, gotoWeaponButton and
	/// gotoShopButton, or Find returns null and setup fails.
	/// </summary>
	void Awake ()
	{
			m_trans = transform;
			m_gotoEquipButton = m_trans.Find ("gotoEquipButton").GetComponent<Button> ();
			m_gotoWeaponButton = m_trans.Find ("gotoWeaponButton").GetComponent<Button> ();
			m_gotoShopButton = m_trans.Find ("gotoShopButton").GetComponent<Button> ();

			m_gotoEquipButton.onClick.AddListener (GotoEquip);
			m_gotoWeaponButton.onClick.AddListener (GotoWeapon);
			m_gotoShopButton.onClick.AddListener (GotoShop);
	}

	void OnEnable()
	{
	}

	private void GotoShop()
	{
		GlobalData.m_exitToShop = true;
		// Disabling the clicked button stops a second click from starting the load again.
		m_gotoShopButton.interactable = false;
		ReturnMainScene ();
	}
	
	private void GotoWeapon()
	{
		GlobalData.m_exitToWeapon = true;
		m_gotoWeaponButton.interactable = false;
		ReturnMainScene ();

	}
	
	private void GotoEquip()
	{
		GlobalData.m_exitToEquip = true;
		m_gotoEquipButton.interactable = false;
		ReturnMainScene ();
	}

	private void ReturnMainScene()
	{
		// Statistics are cleared and MenuScene is stored as the next scene before the loading
		// scene is requested. The game is then resumed from pause.
		GameStatistics.ResetData();
		GlobalData.m_nextScene = "MenuScene";
		Application.LoadLevel ("loading");
		PauseGameManager.Instance().ResumeGame ();
		AudioMusicManager.PlayEffectByID ("UI_button");
	}

	void Start () {
		// The global event stops the background music so the fail clip can play alone on this
		// object's own AudioSource.
		vp_GlobalEvent<bool>.Send (EventName.MUSICSTOP, true);
		AudioMusicManager.PlayEffectByID ("BG_fail", GetComponent<AudioSource>(), 0, false);
	}

	void OnDestroy()
	{
		m_gotoEquipButton.onClick.RemoveAllListeners ();
		m_gotoWeaponButton.onClick.RemoveAllListeners ();
		m_gotoShopButton.onClick.RemoveAllListeners ();
	}
}
