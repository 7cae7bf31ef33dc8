//活动任务配置
public struct ST_ACTTASK
{
    public int m_chapter;        //章节
    public int m_chapterCount;   //章节内第几个任务
    public string m_Desciption;  //任务描述
    public int m_readType;       //1 取当前值 2 累加
    public int m_cdtType;        //达成条件类型
    public int m_cdtCount;       //达成条件数量
}
