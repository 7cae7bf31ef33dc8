using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 关卡数据
/// </summary>

[System.Serializable]
public class LevelData
{
    //关卡状态 0：未达到 1：当前关卡 2：已完成关卡
    public enum LevelStatus
    {
        /// <summary>
        /// The values 0, 1 and 2 match the ints stored in the saved level status array.
        /// </summary>
        UnfinishLevel,
        CurrentLevel,
        FinishLevel
    }

    public static LevelStatus levelStatus;
}
