/*
 * Pages the four shop tabs sideways, one page being a 1280-unit shift of that tab's content, and
 * keeps the left and right arrows in step with the page. Awake counts shop rows per goods type to
 * get page counts, finds the four content transforms, and listens for tab changes. Arrow clicks
 * and drag calls tween the current content, lock both arrows, and move the page counter at once.
 * When the tween finishes, updateButtonStatus unlocks the arrows for the new page. Changing tab
 * resets that tab to page 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using static GameDefine;

public class DragEvent : MonoBehaviour 
{
	
	/// <summary>
	/// 拖拽子节点
	/// </summary>
	Image m_leftButtonimage;
	Image m_rightButtonimage;
	Button m_leftButton;
	Button m_rightButton;
	List<Transform> m_contents=new List<Transform>();
	//移动速率
	float m_moveSpeed=0.5f;

	//初始化数据
	EN_GoodType m_currentContentID=EN_GoodType.GoodWeapen;

	/// <summary>
	/// 每种商品对应的页数
	/// </summary>
	int[] m_currentPage=new int[]{1,1,1,1};
	/// <summary>
	/// 每种类型商品的最大页数
	/// </summary>
	int[] m_maxPage=new int[4];

	void Awake()
	{
		//计算最大页数
		for (int i=0; i<shop.Instance().num(); i++) {
			int type = shop.Instance().getInt(i, "type");
			// Type is 1-based and must be between 1 and 4, so type 3 counts into m_maxPage[2].
			m_maxPage[type-1]++;
		}
		for (int i = 0; i < m_maxPage.Length; i++) {
			// Four goods per page. For example, 9 weapons give 9/4 = 2.25, which rounds up to 3
			// pages, and a type with no rows gets 0.
			m_maxPage[i]=Mathf.CeilToInt((float)m_maxPage[i]/4.0f);
		}

		//注册事件拖延用切换商店选项卡
		vp_TargetEvent<EN_GoodType>.Register (this.transform,EventName.CURRENTSHOPCONTENT,SetCurrentContentID);
		//找太父级 摧毁是找到content
		for (int i = 1; i < 5; i++) {
			// The list is filled in order scoll1 to scoll4, so each goods type maps to index
			// (int)type-1.
			Transform content =this.transform.parent.Find("allScoll/scoll"+i+"/content");
			m_contents.Add(content);
		}
		//左右按钮界面设置，自身管理。
		GameObject leftButton=this.transform.Find("shopLeftButton").gameObject;
		GameObject rightButton=this.transform.Find("shopRightButton").gameObject;
		m_leftButtonimage =leftButton.GetComponent<Image>();
		m_leftButton=leftButton.GetComponent<Button>();
		m_rightButtonimage=rightButton.GetComponent<Image>();
		m_rightButton=rightButton.GetComponent<Button>();
		updateButtonStatus();
	}



	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	/// <summary>
	/// 左按钮点击
	/// </summary>
	public void leftButtonClick()
	{
		// An alpha of exactly 1 on the arrow image gates the click. Moving +1280 shows the
		// previous page.
		if(m_leftButtonimage.color.a==1)
		{
            //播放按钮音效
            AudioMusicManager.PlayEffectByID("UI_button");
			GetCurrentContent().DOLocalMoveX(GetCurrentContent().localPosition.x+1280,m_moveSpeed).OnComplete(updateButtonStatus);
			// Both arrows stay locked until the tween's OnComplete calls updateButtonStatus, so a
			// second click can't start an overlapping tween.
			setButtonStatusFalse();
			m_currentPage[(int)m_currentContentID-1]--;
		}
	}
	/// <summary>
	/// 右按钮点击
	/// </summary>
	public void rightButtonClick()
	{
		if(m_rightButtonimage.color.a==1)
		{
			//播放按钮音效
			AudioMusicManager.PlayEffectByID("UI_button");
            GetCurrentContent().DOLocalMoveX(GetCurrentContent().localPosition.x-1280,m_moveSpeed).OnComplete(updateButtonStatus);
			setButtonStatusFalse();
			m_currentPage[(int)m_currentContentID-1]++;
		}
	}
	///// <summary>
	///// 切换选项卡之后重置选项卡位置
	///// </summary>
	public void resetCurrentContent()
	{
		// Page 1 sits at x = -640, so with completed tweens page n is at -640 - 1280*(n-1). For
		// example, page 3 is at -3200.
		GetCurrentContent().localPosition=new Vector3(-640,20,0);
		m_currentPage[(int)m_currentContentID-1]=1;
	}

	/// <summary>
	/// 右滑
	/// </summary>
	/// <param name="originalPos">Original position.</param>
	public void rightMove(Vector3 originalPos)
	{
		if(m_rightButtonimage.color.a==1)
		{
            // The target comes from the position before the drag, not the dragged position, so a
            // partial drag still lands exactly one page over.
            GetCurrentContent().DOLocalMoveX(originalPos.x-1280,m_moveSpeed).OnComplete(updateButtonStatus);
			setButtonStatusFalse();
			m_currentPage[(int)m_currentContentID-1]++;
		}
	}
	/// <summary>
	/// 左滑
	/// </summary>
	/// <param name="originalPos">Original position.</param>
	public void leftMove(Vector3 originalPos)
	{
		if(m_leftButtonimage.color.a==1)
		{
			GetCurrentContent().DOLocalMoveX(originalPos.x+1280,m_moveSpeed).OnComplete(updateButtonStatus);
			setButtonStatusFalse();
			m_currentPage[(int)m_currentContentID-1]--;
		}
	}
	/// <summary>
	/// 恢复原来位置
	/// </summary>
	/// <param name="originalPos">Original position.</param>
	public void resumeOriginalPos(Vector3 originalPos)
	{
		// The page counter is unchanged. The snap-back takes 0.2s, faster than a page turn.
		GetCurrentContent().DOLocalMoveX(originalPos.x,0.2f).OnComplete(updateButtonStatus);
		setButtonStatusFalse();
	}
	/// <summary>
	/// 设置按钮状态为false
	/// </summary>
	public void setButtonStatusFalse()
	{
		m_leftButton.interactable=false;
		m_rightButton.interactable=false;
	}
	/// <summary>
	/// 更新按钮状态
	/// </summary>
	void updateButtonStatus()
	{
		// Both arrows are shown first, then the checks run in order. With one page (page 1, max
		// 1), the first check enables right, the second swaps that, and the third hides both
		// arrows.
		m_leftButtonimage.gameObject.SetActive(true);
		m_rightButton.gameObject.SetActive(true);
		if(GetCurrentContentPage()==1)
		{
			m_leftButton.interactable=false;
			m_rightButton.interactable=true;
		}
		if(GetCurrentContentPage()==GetCurrentContentMaxPage())
		{
			m_rightButton.interactable=false;
			m_leftButton.interactable=true;
		}
		if (GetCurrentContentPage()==GetCurrentContentMaxPage ()&& GetCurrentContentPage()==1) {
			m_leftButtonimage.gameObject.SetActive (false);
			m_rightButton.gameObject.SetActive (false);
		}
		if(GetCurrentContentPage()>1 &&GetCurrentContentPage()<GetCurrentContentMaxPage() )
		{
			m_rightButton.interactable=true;
			m_leftButton.interactable=true;
		}
	}
	/// <summary>
	/// 获取当前选中的选项卡
	/// </summary>
	/// <returns>The current content.</returns>
	public Transform GetCurrentContent()
	{
		return m_contents[(int)m_currentContentID-1];
	}
	/// <summary>
	/// 获取当前选项卡对应的商品所在的页数
	/// </summary>
	/// <returns>The current content page.</returns>
	public int GetCurrentContentPage()
	{
		return m_currentPage[(int)m_currentContentID-1];
	}
	/// <summary>
	/// 获取当前选项卡所有商品的最大页数
	/// </summary>
	/// <returns>The current content max page.</returns>
	public int GetCurrentContentMaxPage()
	{
		return m_maxPage[(int)m_currentContentID-1];
	}
	/// <summary>
	/// 设置currentContent
	/// </summary>
	public void SetCurrentContentID(EN_GoodType currentContent)
	{
		// The ID must be set before reset and update, because both act on whichever tab is
		// current.
		m_currentContentID=currentContent;
		resetCurrentContent();
		updateButtonStatus();
	}


	public void SetCurrentContentMaxPage(int maxPage)
	{
		// Replaces the Awake count for the current tab only. The arrows are not refreshed here.
		m_maxPage [(int)m_currentContentID - 1] = maxPage;
	}




	/// <summary>
	/// Removes the tab-change listener registered in Awake.
	/// </summary>
	void OnDestroy()
	{
		//注销事件拖延用切换商店选项卡
		vp_TargetEvent<EN_GoodType>.Unregister (this.transform,EventName.CURRENTSHOPCONTENT,SetCurrentContentID);
	}

}
