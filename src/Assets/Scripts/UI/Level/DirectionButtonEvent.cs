/*
 * Pages a level map left and right one page width at a time, using a DOTween move on the map's
 * local x. m_currentLevel is the page index, from 0 to m_maxLevel. Button clicks and the
 * leftMove/rightMove calls, which take a position recorded earlier, follow the same path: disable
 * both buttons, start the tween and change the index. When the tween completes, the buttons are
 * re-enabled according to the page bounds, the page dots are updated and LevelManager is told
 * which page to select. The scene references are looked up only on the first enable, so every
 * other method assumes OnEnable has already run once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DirectionButtonEvent : MonoBehaviour {
	/// <summary>
	/// Zero-based page index. It changes as soon as a move starts, while the tween is still
	/// running.
	/// </summary>
	int m_currentLevel;

	int m_maxLevel = 7;
	float m_moveSpeed = 0.5f;
	/// <summary>
	/// The width of one page. Page p sits at map x = -438 - 875 * p.
	/// </summary>
	float m_itemWidth = 875;

	RectTransform m_allMap;
	
	Image m_leftButtonimage;
	Image m_rightButtonimage;
	
	Button m_leftButton;
	Button m_rightButton;
	
	LevelPointManager m_levelPointManager;
	LevelManager m_levelManager;


	private bool m_isFirstEnable = true;
	
	void OnEnable()
	{
		if (m_isFirstEnable) {
			m_allMap = GameObject.Find ("allMap").GetComponent<RectTransform>();
			GameObject leftButton = gameObject.transform.Find ("leftButton").gameObject;
			GameObject rightButton = gameObject.transform.Find ("rightButton").gameObject;
			
			m_leftButtonimage = leftButton.GetComponent<Image>();
			m_leftButton = leftButton.GetComponent<Button> ();
			m_rightButtonimage = rightButton.GetComponent<Image>();
			m_rightButton = rightButton.GetComponent<Button>();
			
			m_levelPointManager = GameObject.Find("chapterPoint").GetComponent<LevelPointManager>();
			m_levelManager = transform.parent.Find ("scollNode/allMap/level").GetComponent<LevelManager> ();
			updateDefaultPageStatus ();
		}
		m_isFirstEnable = false;
	}

	public void leftButtonClick()
	{
		// An image alpha of exactly 1 is what decides whether the move happens. The Button's
		// interactable flag is not checked here.
		if (m_leftButtonimage.color.a == 1.0f) {
			m_allMap.DOLocalMoveX (m_allMap.localPosition.x + m_itemWidth,m_moveSpeed).OnComplete(updateButtonStatus);
			m_currentLevel--;

			// Both buttons stay non-interactable until the tween's OnComplete calls
			// updateButtonStatus, which blocks repeated clicks mid-move.
			setButtonStatusFalse();
			AudioMusicManager.PlayEffectByID ("UI_button");
		}
	}
	
	public void rightButtonClick()
	{
		if (m_rightButtonimage.color.a == 1.0f) {
			transform.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
			m_allMap.DOLocalMoveX (m_allMap.localPosition.x - m_itemWidth,m_moveSpeed).OnComplete(updateButtonStatus);
			m_currentLevel++;
			setButtonStatusFalse ();
			AudioMusicManager.PlayEffectByID ("UI_button");
		}
	}
	/// <summary>
	/// The target is computed from the position recorded before the drag, not from the map's
	/// current position. This way the map lands exactly one page past where it started.
	/// </summary>
	public void rightMove(Vector3 originalPos)
	{
		if (m_rightButtonimage.color.a == 1.0f) {
			vp_GlobalEvent<int>.Send("GUIDE_FINISH", 21);
			transform.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
			m_allMap.DOLocalMoveX (originalPos.x - m_itemWidth,m_moveSpeed).OnComplete(updateButtonStatus);
			m_currentLevel++;
			setButtonStatusFalse ();
			GetComponent<AudioSource> ().Play ();
		}
	}
	
	public void leftMove(Vector3 originalPos)
	{
		if (m_leftButtonimage.color.a == 1.0f) {

			m_allMap.DOLocalMoveX (originalPos.x+m_itemWidth,m_moveSpeed).OnComplete(updateButtonStatus);
			m_currentLevel--;
			setButtonStatusFalse ();
			GetComponent<AudioSource> ().Play ();
		}
	}
	/// <summary>
	/// Snaps back to the recorded position in 0.2 s without changing the page index. The OnComplete
	/// callback still refreshes the buttons and selects the same page.
	/// </summary>
	public void resumeOriginalPos(Vector3 originalPos)
	{
		m_allMap.DOLocalMoveX (originalPos.x,0.2f).OnComplete(updateButtonStatus);
		setButtonStatusFalse ();
	}
	public void setButtonStatusFalse()
	{
		m_leftButton.interactable = false;
		m_rightButton.interactable = false;
	}
	public int getCurrentPage()
	{
		return m_currentLevel;
	}


	public void updateDefaultPageStatus()
	{
		m_currentLevel = m_levelManager.ReturnCurrentLevelPage ();
		// Places the map directly, with no tween. For example, page 2 gives x = -438 - 875 * 2 =
		// -2188.
		m_allMap.localPosition = new Vector3 (-438 - m_itemWidth * m_currentLevel, m_allMap.localPosition.y, m_allMap.localPosition.z);
		updateButtonStatus (true);
	}

	public void setPageStatus(int page,int level)
	{
		// The incoming page is 1-based. It is converted to the 0-based index used everywhere else.
		page -= 1;
		m_currentLevel = page;
		m_allMap.localPosition = new Vector3 (-438 - m_itemWidth * page, m_allMap.localPosition.y, m_allMap.localPosition.z);
		updateButtonStatus (true);
	}

	private void updateButtonStatus()
	{
		updateButtonStatus (false);
	}
	
	private void updateButtonStatus(bool isFirst)
	{
		// At page 0 only the right button works, at page 7 only the left one, and in between both
		// work.
		if(m_currentLevel == 0)
		{
			m_leftButton.interactable = false;
			m_rightButton.interactable = true;
		}
		else if(m_currentLevel == m_maxLevel)
		{
			m_rightButton.interactable = false;
			m_leftButton.interactable = true;
		}
		else
		{
			m_rightButton.interactable = true;
			m_leftButton.interactable = true;
		}
		
		m_levelPointManager.PointChange(m_currentLevel);
		// The initial placement (isFirst true) only moves the dots. LevelManager is told to choose
		// a page only after a tween finishes.
		if (!isFirst) {
		m_levelManager.ChoosPageLevel (m_currentLevel);
		}
	}



}
