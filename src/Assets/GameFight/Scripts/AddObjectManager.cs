/*
 * Grants reward objects to the player and adds energy when a time check lands inside one of four
 * daily windows. The static instance is built when the class is first used, and its constructor
 * subscribes OnCheckTime to the CAN_GET_ENERGY global event. AddObjectByObjectInfo sends each
 * reward, by its type, to the player, item, energy or weapon manager. The list overload applies
 * the rewards one by one, in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AddObjectManager
{
    public AddObjectManager()
    {
        vp_GlobalEvent<bool, DateTime, object>.Register(EventName.CAN_GET_ENERGY, OnCheckTime);
    }

    /// <summary>
    /// obj must be a GameDefine.ObjectInfo, because the cast below is direct.
    /// </summary>
    void OnCheckTime(bool can, DateTime dateTime, object obj)
    {
        if (can)
        {
            var info = (GameDefine.ObjectInfo)obj;
            // DateTime.Parse of a time-only string returns today's date at that time, so each
            // window covers only today. For example, 09:00 today falls in 07:55–10:55 and adds
            // objectNum energy. Both ends of every window are inclusive.
            if (dateTime >= DateTime.Parse("07:55") && dateTime <= DateTime.Parse("10:55"))
            {
                EnergyMgr.Instance.AddEnergy((int)info.objectNum);
            }
            else if (dateTime >= DateTime.Parse("11:55") && dateTime <= DateTime.Parse("14:55"))
            {
                EnergyMgr.Instance.AddEnergy((int)info.objectNum);
            }
            else if (dateTime >= DateTime.Parse("17:55") && dateTime <= DateTime.Parse("19:55"))
            {
                EnergyMgr.Instance.AddEnergy((int)info.objectNum);
            }
            else if (dateTime >= DateTime.Parse("20:55") && dateTime <= DateTime.Parse("22:55"))
            {
                EnergyMgr.Instance.AddEnergy((int)info.objectNum);
            }
            // The save and the PLAYERDATACHANGE broadcast run whenever can is true, even when no
            // window matched and no energy was added.
            EnergyMgr.Instance.SaveEnergyTask();
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }

    }

    public static AddObjectManager Instance
    {
        get
        {
            return m_instance;
        }
    }
    /// <summary>
    /// Creating the instance here runs the constructor once, and that single run registers the
    /// event handler.
    /// </summary>
    private static AddObjectManager m_instance = new AddObjectManager();

    /// <summary>
    /// 获得馈赠物
    /// </summary>
    /// <param name="info"></param>
    public void AddObjectByObjectInfo(GameDefine.ObjectInfo info)
    {
        switch (info.objectType)
        {
            case GameDefine.EN_ObjectType.ObjectDiamond:

                PlayerDataManager.GetInstance().DiamondsChange(info.objectNum);
                break;
            case GameDefine.EN_ObjectType.ObjectGold:

                PlayerDataManager.GetInstance().MoneyChange(info.objectNum);
                break;
            case GameDefine.EN_ObjectType.ObjectItem:
                ItemManager.instance.AddItem(info.objectId, (int)info.objectNum);
                break;
            case GameDefine.EN_ObjectType.ObjectEnergy:
                EnergyMgr.Instance.AddEnergy((int)info.objectNum);
                EnergyMgr.Instance.SaveEnergyTask();
                break;
            case GameDefine.EN_ObjectType.ObjectWeapen:
                // Weapon 1201 also sets guide mode status 3 before the weapon is unlocked.
                if (info.objectId == 1201)
                {
                    GuideManager.Instance().SetGuideModeStatus(3);
                }
                WeaponDataManager.instance.weaponUnLock(info.objectId);
                break;

            // Unknown object types are ignored.
            default:
                break;
        }
    }
    /// <summary>
    /// 获得馈赠物
    /// </summary>
    /// <param name="infoArr"></param>
    public void AddObjectByObjectInfoList(List<GameDefine.ObjectInfo> infoArr)
    {
        // An empty list grants nothing, and a null list throws in foreach.
        foreach (GameDefine.ObjectInfo item in infoArr)
        {
            AddObjectByObjectInfo(item);
        }
    }
}
