/*
 * Stores each array in PlayerPrefs as one joined string under its key. Ints and bools are joined
 * with '|' (bools as "1"/"0"), strings with newlines, and each is split back on read.
 */
using System;
using UnityEngine;

//数组存档工具
public static class SaveUtilty
{
    private static string[] Load(string key, char split)
    {
        string value = PlayerPrefs.GetString(key);
        // A missing key reads as an empty string and yields an empty array; so does a saved string
        // array holding only "".
        return string.IsNullOrEmpty(value) ? new string[0] : value.Split(split);
    }

    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join("|", values));
    }

    public static int[] GetIntArray(string key)
    {
        // Throws if any stored piece is not an integer.
        return Array.ConvertAll(Load(key, '|'), int.Parse);
    }

    public static void SetBoolArray(string key, bool[] values)
    {
        PlayerPrefs.SetString(key, string.Join("|", Array.ConvertAll(values, v => v ? "1" : "0")));
    }

    public static bool[] GetBoolArray(string key)
    {
        // Any piece other than "1" reads as false.
        return Array.ConvertAll(Load(key, '|'), v => v == "1");
    }

    public static void SetStringArray(string key, string[] values)
    {
        PlayerPrefs.SetString(key, string.Join("\n", values));
    }

    public static string[] GetStringArray(string key)
    {
        // A saved string that itself contained a newline comes back as two elements.
        return Load(key, '\n');
    }
}
