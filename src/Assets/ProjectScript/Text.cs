/*
 * Fixed display strings for the equipment screen: five attribute labels, a maximum-level marker,
 * and the upgrade and consumption captions.
 */
using UnityEngine;

/// <summary>
/// 文字表
/// </summary>
public static class TextAll
{
    //装备属性中文名字
    public static readonly string[] EQUIP_OTHER_NAME = { "暴击率:", "装填速度:", "道具冷却:", "移动速度:", "额外增益:" };
  
    public static readonly string EQIP_MAX = "MAX";

    public static readonly string EQIP_LEVELUP = "Equipment upgrade";
    public static readonly string EQIP_LEVELUPCCONSUME = "Consumption:";
   

}
