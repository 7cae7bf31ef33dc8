/*
 * Loads a CSV text asset from Resources and serves its rows by position or by first-column id.
 * Read skips the first line, takes the second as column names and turns each later row into a
 * name-to-value dictionary; Load then indexes those rows by their first cell. The ById getters
 * fall back to "-1" or -1 when a value is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;


public class CSVReader
{
	/// <summary>
	/// Splits on a comma only when an even number of double quotes follows it, so commas inside
	/// quoted cells stay; the quotes stay in the value.
	/// </summary>
	static string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
	/// <summary>
	/// The two-character endings come first so a CRLF pair is not split into an extra empty line.
	/// </summary>
	static string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
	List<Dictionary<string, string>> m_dataList = new List<Dictionary<string, string>>();
	Dictionary<string, Dictionary<string, string>> m_datadic = new Dictionary<string, Dictionary<string, string>>();
	/// <summary>
	/// Column names from the second line; stays null if the resource is absent or has fewer than
	/// two lines.
	/// </summary>
	string[] m_keys;
	string m_fileName = string.Empty;
	
	public CSVReader()
	{
		
	}
	
	public CSVReader(string fileName)
	{
		Load(fileName);
	}
	
	/// <summary>
	/// 返回键为"key"的Dictionary
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> Datadic
	{
		get { return m_datadic; }
	}
	
	/// <summary>
	/// 返回Dictionary的列表。每一项对应一行数据记录
	/// </summary>
	public List<Dictionary<string, string>> DataList
	{
		get { return m_dataList; }
	}

    /// <summary>
    /// Keys each row by its first-column value; on a duplicate key the first row stays and the
    /// later one is only logged.
    /// </summary>
    public void RefreshDataDic()
    {
        m_datadic.Clear();
        for (int i = 0; i < m_dataList.Count; i++)
        {
            Dictionary<string, string> item = m_dataList[i];
            string key = m_keys[0];
             string skey = "-1";
             item.TryGetValue(key, out skey);
            Dictionary<string, string> olditem;
            if (m_datadic.TryGetValue(skey, out olditem))
            {
                Debug.LogError(m_fileName + " " + key + "   " + skey + "  have added");
            }
            else
            {
                m_datadic.Add(skey, item);
            }

        }
    }

    public void Load(string fileName)
    {
        m_fileName = fileName;
        Read(m_fileName);
        RefreshDataDic();
    }

	/// <summary>
	/// Rows are appended to m_dataList without clearing it, so every further Load adds the rows
	/// again.
	/// </summary>
	private void Read(string file)
	{
		TextAsset data = Resources.Load(file) as TextAsset;
		if (data != null)
		{
			string[] lines = Regex.Split(data.text, LINE_SPLIT_RE);
			if (lines.Length <= 1)
			{
			return;
			}
		
			 // The first line is skipped, the second supplies the column names, and data starts at
			 // index 2.
			 string[] keys = Regex.Split(lines[1], SPLIT_RE);
             m_keys = keys;
 		    for (int i = 2; i < lines.Length; i++)
			{
				
				string[] values = Regex.Split(lines[i], SPLIT_RE);
				// Rows whose first cell is empty, such as a trailing blank line, are dropped.
				if (values.Length == 0 || values[0] == string.Empty)
				{
					continue;
				}

				Dictionary<string, string> entry = new Dictionary<string, string>();
				for (int j = 0; j < keys.Length && j < values.Length; j++)
				{
					string value = values[j];
					entry[keys[j]] = value;
				}
				m_dataList.Add(entry);
			}
		} 
	}
	
	public void PrintData()
	{
  
	}
	
    public int num()
    {
        return m_dataList.Count;
    }

    public int keynum()
    {
        return m_keys.Length;
    }

    /// <summary>
    /// Gives string.Empty for an out-of-range index and null for an unknown column, because
    /// TryGetValue then sets the out value to null.
    /// </summary>
    public string get(int dataIdx, string typeName)
	{
		string str=string.Empty;
		if (dataIdx >= 0 && dataIdx < m_dataList.Count)
		{
			Dictionary<string, string> item = m_dataList[dataIdx];
            item.TryGetValue(typeName, out str);

		}

		return str;
	}
	
	public int getInt(int dataIdx, string typeName)
	{

		string value = get(dataIdx,typeName);
		
		return int.Parse(value);
	}
	
	public float getFloat(int dataIdx, string typeName)
	{
		string value = get(dataIdx, typeName);

		return float.Parse(value);
	}

    /// <summary>
    /// should use your table 's first column is index and index is unique anyway
    /// </summary>
    /// <param name="id"></param>
    /// <param name="typeName">要获取的列名</param>
    /// <returns></returns>
     public string getById(string id, string typeName)
	{
        // "-1" comes back when nothing was loaded, the id or column is missing, or the cell is
        // empty; a cell that holds -1 looks the same.
        if (m_keys == null)
        {
            return "-1";
        }
		 Dictionary<string, string> item;
        m_datadic.TryGetValue(id, out item);
        string value = "-1";
        if (item != null)
        {
            item.TryGetValue(typeName, out value);
        }
		if (string.IsNullOrEmpty(value))
		{
			value="-1";
		}
		
		return value;
	}
	
	/// <summary>
	/// Any parse failure yields -1; "12" gives 12, while "abc" gives -1.
	/// </summary>
	public int getIntById(string id, string typeName)
	{

		string value = getById(id, typeName);
        int result = -1;
        try
        {
            result = int.Parse(value);
        }
        catch
        {
        }
		return result;
	}
	
	public float getFloatById(string id, string typeName)
	{

		string value = getById(id, typeName);
        float result = -1f;
        try
        {
            result = float.Parse(value);
		}
        catch
        {
            Debug.Log(id + " " + typeName + " " + result);
        }
		return result;
	}

  
	
	// /返回数组.如果读取失败，数组长度为0。如果需要数组元素为float 。需要修改CSVReader
	public string[] getArrayById(string id, string typeName)
	{
		
		// The "-1" marker becomes an empty array; otherwise "1|2|3" splits into three strings.
		string value=getById(id, typeName);
		if (value=="-1")
		{
			return new string[0];
		}
		else
		{
			return value.Split('|');
		}
		
	}
	

	
	
	
	/// <summary>
	///  " x|y|z "格式化得到Vector3
	/// </summary>
	/// <returns>Vector3</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="typeName">Type name.</param>
	public Vector3 GetVect3ById(string id, string typeName)
	{
		string[] r =getArrayById(id, typeName);

        // Exactly three parts are needed: "1|2.5|3" gives (1, 2.5, 3), while "1|2" or a missing
        // cell gives Vector3.zero; a non-numeric part makes float.Parse throw.
        if (r.Length ==3)
        {
            Vector3 v3 = new Vector3(float.Parse(r[0]), float.Parse(r[1]), float.Parse(r[2]));
            return v3;
        }
        else 
        {
            return Vector3.zero;
        }
	}
	
}
