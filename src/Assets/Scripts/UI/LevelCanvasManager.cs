/*
 * Controls the level screen's info board: it switches between the level info panels and the item
 * choice panel, and adds the star reward widgets at start-up. While enabled it listens for
 * MAINMENUBACK on its own transform. A back press therefore first closes an open item choice and
 * only leaves the screen when none is open.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡主界面控制
/// </summary>
public class LevelCanvasManager : MonoBehaviour
{
    private GameObject m_itemChoose;
    private GameObject m_levelInfo;
    private GameObject m_unLockInfo;
    private GameObject m_startFight;

    void Awake()
    {
        m_itemChoose = transform.Find("background/infoBoard/itemChoose").gameObject;
        m_levelInfo = transform.Find("background/infoBoard/info").gameObject;
        m_unLockInfo = transform.Find("background/infoBoard/unlockInfo").gameObject;
        m_startFight = transform.Find("background/infoBoard/itemBattleButton").gameObject;
		Transform backgroundTransform = transform.Find ("background");

        // The StarAward and StarAwardPg prefabs are loaded from Resources, parented under
        // background without keeping world position, and pinned at fixed anchored positions.
        GameObject StarAward = (GameObject)Instantiate(Resources.Load<GameObject>("mainUI/StarAward"), Vector3.zero, Quaternion.identity);
        StarAward.name = "StarAward";
        StarAward.transform.SetParent(backgroundTransform, false);
        StarAward.transform.localScale = Vector3.one;
        RectTransform StarAwardRectTransform = (RectTransform)StarAward.transform;
        StarAwardRectTransform.anchoredPosition3D = new Vector3(145.5f, 178.2f, 0f);

        GameObject StarAwardPg = (GameObject)Instantiate(Resources.Load<GameObject>("mainUI/StarAwardPg"), Vector3.zero, Quaternion.identity);
        StarAwardPg.name = "StarAwardPg";
        StarAwardPg.transform.SetParent(backgroundTransform, false);
        StarAwardPg.transform.localScale = Vector3.one;
        RectTransform StarAwardPgRectTransform = (RectTransform)StarAwardPg.transform;
        StarAwardPgRectTransform.anchoredPosition3D = new Vector3(3f, -1f, 0f);
    }

    void OnEnable()
    {
        // Registration is paired with the Unregister in OnDisable, so the handler is attached only
        // while this canvas is enabled.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFormLevel);
    }

    void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFormLevel);
    }

    private void backFormLevel()
    {
        //返回关卡界面
        if (m_itemChoose.activeSelf)
        {
            // Item choice is open: restore level info and unlock info, and hide item choice and
            // the fight button.
            m_levelInfo.SetActive(true);
            m_unLockInfo.SetActive(true);
            m_itemChoose.SetActive(false);
            m_startFight.SetActive(false);
        }
        else//返回主界面
        {
			// Nothing to close, so leave to the main screen.
			MainFunc.back ();
        }
    }

    public void ItemChooseReturn()
    {
        // Same panel reset as backFormLevel but without the fallback; nothing happens when item
        // choice is already hidden.
        if (m_itemChoose.activeSelf)
        {
            m_levelInfo.SetActive(true);
            m_unLockInfo.SetActive(true);
            m_itemChoose.SetActive(false);
            m_startFight.SetActive(false);
        }
    }
}
