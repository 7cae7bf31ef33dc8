/*
 * Builds and refreshes the online-time reward list. Awake saves and then reloads online data. It
 * reads one reward ID per config row, and it clones the hidden ActivityItem template once per
 * entry in SaveManager.OnlineStates, so that array must not be longer than the reward config.
 * OnEnable wires the close button and pushes the current states. Update then, roughly once a
 * second, sends each item its remaining time (condition minus accumulated online time) along with
 * its state.
 */
using UnityEngine;
using UnityEngine.UI;
public class OnlineUI : MonoBehaviour
{
    private ActivityItem m_item;
    private Button m_closeButton;
    private int[] m_rewardsArray;
    private GridLayoutGroup m_grid;
    private ActivityItem[] m_itemArray;
    private GameObject go;
    private float m_beginTime = 0;
    /// <summary>
    /// Update refreshes once m_beginTime passes this value, then resets the timer to 0.
    /// </summary>
    private float m_intervalTime = 0.99f;
    void Awake()
    {
        SaveManager.Instance.SaveOnlineData();
        SaveManager.Instance.LoadOnlineData();
        m_item = transform.Find("ActivityItem").GetComponent<ActivityItem>();
        m_item.gameObject.SetActive(false);
        m_grid = transform.Find("scrollrect/grid").GetComponent<GridLayoutGroup>();
        m_closeButton = transform.Find("CloseBtn").GetComponent<Button>();
        // Config rows are keyed by the strings "1" to "n", hence the 1-based loop writing into
        // index i-1.
        m_rewardsArray = new int[online_time_reward.Instance().num()];
        for (int i = 1; i <= m_rewardsArray.Length; i++)
        {
            m_rewardsArray[i - 1] = online_time_reward.Instance().getIntById(i.ToString(), "reward_ID");
        }
        m_itemArray = new ActivityItem[SaveManager.Instance.OnlineStates.Length];
        for (int i = 0; i < m_itemArray.Length; i++)
        {
            m_itemArray[i] = CreateItem();
            m_itemArray[i].CreateAward(m_rewardsArray[i]);
        }
    }
    private ActivityItem CreateItem()
    {
        // go is a field but only serves as scratch space here.
        go = GameObject.Instantiate(m_item.gameObject) as GameObject;
        go.SetActive(true);
        // SetParent keeps the world transform by default, so local position, rotation and scale
        // are reset afterwards to sit in the grid.
        go.transform.SetParent(m_grid.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        ActivityItem script = go.GetComponent<ActivityItem>();
        return script;
    }
    private void OnEnable()
    {
        // The timer starts from MainUiControl.m_beginTime rather than 0, so the first refresh
        // follows that shared value.
        m_beginTime = MainUiControl.m_beginTime;
        m_closeButton.onClick.AddListener(CloseUI);
        for (int i = 0; i < m_itemArray.Length; i++)
        {
            m_itemArray[i].UpdateUI((int)SaveManager.Instance.OnlineStates[i], i);
        }
    }
    private void OnDisable()
    {
        // The listener is added on every enable and removed here, so reopening the panel never
        // stacks extra CloseUI calls.
        m_closeButton.onClick.RemoveAllListeners();
    }
    private void CloseUI()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        this.gameObject.SetActive(false);
    }
    void Update()
    {
        m_beginTime += Time.deltaTime;
        if (m_beginTime > m_intervalTime)
        {
            // Resetting to 0 instead of subtracting the interval drops the overshoot, so refreshes
            // come slightly later than every 0.99 s.
            m_beginTime = 0;
            for (int i = 0; i < m_itemArray.Length; i++)
            {
                m_itemArray[i].UpdateTime(SaveManager.Instance.m_onlineCondition[i] - SaveManager.Instance.OnlineTime);
                m_itemArray[i].UpdateUI((int)SaveManager.Instance.OnlineStates[i], i);
            }
        }
    }
}
