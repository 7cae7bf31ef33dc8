/*
 * Lazily creates a single shared instance that copies each row of the StateTranslate table into
 * four parallel lists: behaviour ID, event ID, end behaviour and condition ID. Row i sits at index
 * i of every list, so code must read the lists with a shared index.
 */
using System.Collections.Generic;

public class StateData
{
	private static StateData m_StateData;

	public List<int> m_ActionList = new List<int>();

	public List<int> m_EventList = new List<int>();

	public List<GameDefine.RoleActionType> m_EndActionList = new List<GameDefine.RoleActionType>();

	public List<GameDefine.ConditiopnID> m_ConditionIDList = new List<GameDefine.ConditiopnID>();

	public StateData()
	{
		this.initAllData();
	}

	public static StateData GetInstance()
	{
		if (StateData.m_StateData == null)
		{
			StateData.m_StateData = new StateData();
		}
		return StateData.m_StateData;
	}

	/// <summary>
	/// Appends without clearing, so another call after construction duplicates every row.
	/// </summary>
	public void initAllData()
	{
		for (int i = 0; i < StateTranslate.Instance().num(); i++)
		{
			this.m_ActionList.Add(StateTranslate.Instance().getInt(i, "BehaveID"));
			this.m_EventList.Add(StateTranslate.Instance().getInt(i, "EventID"));
			this.m_EndActionList.Add((GameDefine.RoleActionType)StateTranslate.Instance().getInt(i, "EndBehaveID"));
			this.m_ConditionIDList.Add((GameDefine.ConditiopnID)StateTranslate.Instance().getInt(i, "ConditionID"));
		}
	}
}
