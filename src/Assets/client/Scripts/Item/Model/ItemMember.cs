/*
 * Holds one owned item: its id, its count kept as an ObscuredInt, and the UI tile that shows it in
 * the item grid.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemMember
{
    private int m_ID;
    private ObscuredInt m_num = 0;
    private GameObject m_objControl;

    public ItemMember(int id, int sNum)
    {
        m_ID = id;
        m_num = sNum;
    }


    public void levelUp()
    {
    }

    /// <summary>
    /// A negative amount lowers the count.
    /// </summary>
    public void addNum(int addNum)
    {
        m_num = m_num + addNum;
    }
    public int getId()
    {
        return m_ID;
    }
    public int getNum()
    {
        return m_num;
    }
    public void setControl(GameObject obj)
    {
        m_objControl = obj;
    }
    public GameObject getConrtol()
    {
        return m_objControl;
    }
}
