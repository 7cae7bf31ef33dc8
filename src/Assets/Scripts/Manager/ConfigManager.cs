/*
 * Keeps one CSVReader per table name: the first GetCsvData call for a name constructs it, and
 * later calls return that same instance.
 */
using System.Collections.Generic;

//按表名取配置表
public static class ConfigManager
{
    private static Dictionary<string, CSVReader> m_tables = new Dictionary<string, CSVReader>();

    public static CSVReader GetCsvData(string name)
    {
        CSVReader reader;
        if (!m_tables.TryGetValue(name, out reader))
        {
            reader = new CSVReader(name);
            m_tables.Add(name, reader);
        }
        return reader;
    }
}
