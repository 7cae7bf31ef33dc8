/*
 * Static helpers for number handling and screen fitting: -1 as an absent-value marker,
 * decimal-based float formatting, and uniform scaling of a background against a 1280x720 reference
 * size.
 */
using System;
using UnityEngine;

/// <summary>
/// 工具
/// </summary>
public static class Tools
{
    public const int m_none = -1;
    public const float m_width = 1280f;
    public const float m_height = 720f;

    #region 数值验证和转换
    /// <summary>
    /// 返回有效数值，无效默认为0
    /// </summary>
    public static int getEffectiveValue(int value)
    {
        // Only -1 is mapped to 0; any other negative value, such as -5, passes through unchanged.
        if (value != m_none)
        {
            return value;
        }

        return 0;
    }

    /// <summary>
    /// 浮点转百分数(到小数点左后7位)
    /// </summary>
    public static string getPercentToFloat(float value)
    {
        // Going through decimal keeps float noise out of the text, and the format drops trailing
        // zeros, so 0.25f becomes 25.00 and then "25%".
        Decimal arg0 = Convert.ToDecimal(value);
        Decimal arg1 = Convert.ToDecimal(100);

        return (arg0 * arg1).ToString("0.############################") + "%";
    }

    /// <summary>
    /// 两个浮点数相加(到小数点左后7位)
    /// </summary>
    public static string GetTwoValueAdd(float arg0, float arg1)
    {
        Decimal value0 = Convert.ToDecimal(arg0);
        Decimal value1 = Convert.ToDecimal(arg1);

        // For example, 0.1f and 0.2f add as decimals to 0.3 and print as "0.3".
        return (value0 + value1).ToString("0.############################");
    }
    #endregion

    #region 界面适配
    /// <summary>
    /// 调整背景尺寸适配屏幕
    /// </summary>
    public static void setFitBGScale(Transform bg)
    {
        // The larger of the two ratios is used so the background covers the whole screen; at
        // 2560x1080 the width ratio 2 beats the height ratio 1.5, so every axis scales by 2.
        float wScale = Screen.width / m_width;
        float hScale = Screen.height / m_height;
        
        if (wScale > hScale)
        {
            bg.localScale = new Vector3(wScale, wScale, wScale);
        }
        else
        {
            bg.localScale = new Vector3(hScale, hScale, hScale);
        }
    }
    #endregion
}
