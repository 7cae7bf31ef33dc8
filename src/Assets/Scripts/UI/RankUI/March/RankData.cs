/*
 * A leaderboard entry that round-trips through a comma-separated line. ToString writes the escaped
 * nickname, week score, record score and rank, and StringToData reads them back from split fields
 * in the same order. m_id is not part of the line.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RankData
{
    public ObscuredInt m_id;
    /// <summary>
    /// 昵称
    /// </summary>
    public string m_nikeName;
    public ObscuredInt m_weekScore;
    public ObscuredInt m_recodeScore;
    public ObscuredInt m_rank;

    public void StringToData(string[] file)
    {
        // The nickname is escaped, so a comma in it cannot split the line into extra fields.
        m_nikeName = WWW.UnEscapeURL(file[0]);
        m_weekScore = int.Parse(file[1]);
        m_recodeScore = int.Parse(file[2]);
        m_rank = int.Parse(file[3]);
    }
    public override string ToString()
    {
        return string.Format("{0},{1},{2},{3}", WWW.EscapeURL(m_nikeName), m_weekScore, m_recodeScore, m_rank);
    }
}
