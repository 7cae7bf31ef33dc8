/// <summary>
/// Turns a level's objectives into display text and checks them against GameStatistics. Each
/// objective is read from the level table, with the level number as the id and keys "obj_N_type"
/// and "obj_N_param". The type code picks both the text in GetMissionText and the test in
/// isFinishMission. GetMissonAward reads coin or exp rewards from the same table.
/// </summary>
public class MissionInfo
{
    public static string GetMissionInfo(int levelNum, int missionCount)
    {
        // For level 4 and missionCount 2, this reads keys "obj_2_type" and "obj_2_param" from row
        // "4".
        int missionType = level.Instance().getIntById(levelNum.ToString(), "obj_" + missionCount.ToString() + "_type");
        int missionValue = level.Instance().getIntById(levelNum.ToString(), "obj_" + missionCount.ToString() + "_param");
        return GetMissionText(missionType, missionValue);
    }

    public static float GetMissonAward(int levelNum, int awardType)
    {
        // awardType 1 reads the coin reward and 2 reads the exp reward; any other value returns 0
        // without reading the table.
        if (awardType == 1)
        {
            return level.Instance().getFloatById(levelNum.ToString(), "reward_coin");
        }
        else if (awardType == 2)
        {
            return level.Instance().getFloatById(levelNum.ToString(), "reward_exp");
        }
        return 0;
    }

    static string GetMissionText(int missionType, float missionValue)
    {
        if(missionType == 1)
        {
            return "击杀所有的敌人";
        }
        else if(missionType == 2)
        {
            return "连续击杀 " + missionValue + " 敌人";
        }
        else if(missionType == 3)
        {
            return "爆头 " + missionValue + " 敌人";
        }
        else if(missionType == 4)
        {
            return "打破 " + missionValue + " 油桶";
        }
        else if(missionType == 5)
        {
            return "爆头 " + missionValue + " 持手榴弹的敌人";
        }
        else if(missionType == 6)
        {
            return "爆头 " + missionValue + " 狙击手";
        }
        else if(missionType == 7)
        {
            return "生命值不低于 " + missionValue + "% 完成关卡";
        }
        else if(missionType == 8)
        {
            return "完成关卡不超过 " + missionValue + " 时间";
        }
        else if (missionType == 10)
        {
			return "使用 " + missionValue + " 手榴弹";
        }
        else if (missionType == 11)
        {
			return "使用 " + missionValue + " 治疗";
        }
        else if(missionType == 12)
        {
			return "使用 " + missionValue + " 火箭筒";
        }
        else if(missionType == 13)
        {
			return "爆头 " + missionValue + " 医疗兵";
        }
        else if(missionType == 14)
        {
			return "爆头 " + missionValue + " 火箭兵";
        }
        else if(missionType == 16)
        {
			return "爆头 " + missionValue + " 机枪兵";
        }
        // Type 9 is checked after the chain, which never matches it. Its value picks the one
        // allowed weapon class, 1, 2 or 3. Any other value, like any unknown type, gives an empty
        // string.
        if(missionType == 9)
        {
            if (missionValue == 1)
            {
                return "只使用突击步枪";
            }
            else if(missionValue == 2)
            {
                return "只使用狙击步枪";
            }
            else if(missionValue == 3)
            {
                return "只使用机关枪";
            }
        }
        return string.Empty;
    }

    public static bool isFinishMission(int missionType, float missionValue)
    {
        // Player data is fetched through a global event on every call, though only type 9 uses it.
        PlayerData data = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        if (missionType == 1)
        {
            return GameStatistics.GetKillAllEnemy();
        }
        else if (missionType == 2)
        {
            if (GameStatistics.GettMaxCommboCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == 4)
        {
            if (GameStatistics.GetCrateCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == 3 || missionType == 5 || missionType == 6 || missionType == 13 || missionType == 14 || missionType == 16)
        {
            if (GameStatistics.GetHitHeadCount(missionType) >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == 7)
        {
            if (GameStatistics.GetHpPercent() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == 8)
        {
            // A cost time of 0 means no time was recorded, so the check fails: with a limit of
            // 120, a cost of 95 passes while 0 does not.
            if (GameStatistics.GetCostTime() != 0 && GameStatistics.GetCostTime() <= missionValue)
            {
                return true;
            }
        }
        else if (missionType == 10)
        {
            if (GameStatistics.GetGreanadeCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == 11)
        {
            if (GameStatistics.GetHpItemCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == 12)
        {
            if (GameStatistics.GetRPGCount() >= missionValue)
            {
                return true;
            }
        }
        else if (missionType == 9)
        {
            // Passes only when the current weapon's type equals the required class and
            // GameStatistics reports that only that weapon was used.
            if ((int)data.WeaponData.wpn_type == missionValue)
            {
                return GameStatistics.getIsOnlyWeapon();
            }
        }
        // Unknown types, including 15, and unmet thresholds end here as not finished.
        return false;
    }
}
