/*
 * Holds one mode's level progress as parallel zero-based arrays of level state and star count, and
 * converts them to and from a "state:stars|state:stars" save string. ArrayToString and
 * StringToArray are inverses for LevelCount entries. The query methods read the arrays to find the
 * first level in state 1, check whether a level is in state 2, and total stars per chapter on a
 * layout of five levels per chapter.
 */
using System.Text;

public class ModeData
{
    public int ID;//0简单，1中等，2高级
    public string ModeName;//模式名字
    public int LevelCount;//关卡数
    public int[] LevelStates;//关卡状态
    public int[] LevelStars;//关卡的星级
    public int LockState;

    /// <summary>
    /// 转化为string
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string ToString(int index)
    {
         // Emits one "state:stars" pair; a level in state 2 with 3 stars gives "2:3".
         return string.Format("{0}:{1}", LevelStates[index], LevelStars[index]);
    }

    public string ArrayToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // Joins only the first LevelCount pairs with "|", so states [2,1] and stars [3,0] give
        // "2:3|1:0".
        for (int i = 0; i < LevelCount; i++)
        {
            if (i == 0)
            {
                stringBuilder.Append(ToString(i));
            }
            else
            {
                stringBuilder.Append("|");
                stringBuilder.Append(ToString(i));
            }
        }
        return stringBuilder.ToString();
    }
    /// <summary>
    /// 转化为数组
    /// </summary>
    /// <param name="file"></param>
    public void StringToArray(string file)
    {
        // Parses into the already allocated arrays, so they need room for every segment, and each
        // segment needs an integer on both sides of the colon or Parse or indexing throws.
        string[] tStarArray = file.Split('|');
        for (int i = 0; i < tStarArray.Length; i++)
        {
            string[] tData = tStarArray[i].Split(':');

            LevelStates[i] = int.Parse(tData[0]);
            LevelStars[i] = int.Parse(tData[1]);
        }
    }
    /// <summary>
    /// 获取解锁关卡
    /// </summary>
    /// <returns></returns>
    public int GetUnlockLevel()
    {
        for (int i = 0; i < LevelCount; i++)
        {
            // Returns a 1-based level number: the first level in state 1 wins, and 1 is the
            // fallback when no level is in that state.
            if (LevelStates[i] == 1)
                return i + 1;
        }
        return 1;
    }
    /// <summary>
    /// 关卡是否解锁
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public bool GetlevelIsUnlock(int level)
    {
        // level is 1-based; values outside the array answer false instead of throwing.
        if (level < 1 || level > LevelStates.Length) return false;

        return LevelStates[level - 1] == 2;
    }

    /// <summary>
    /// 获取当前章解锁关卡
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    public int GetCurChapterAllStart(int chapter)
    {
        //一章节共5关
        return 5 * 3;
    }

    /// <summary>
    /// 获取当前章节最大星星
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    public int GetChapterTotalStart(int chapter)
    {
        //一章节共5关
        return chapter * 5 * 3;
    }
    /// <summary>
    /// 获取已经通关的星星数
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    public int GetPassLevelStart(int chapter)
    {
        //一章节共5关
        int start = chapter * 5;
        int count = 0;
        // Chapter is 1-based: for chapter 2, start is 10 and the loop sums indices 5 to 9,
        // counting stars only for levels in state 1 or 2.
        for (int i = start - 5; i < start; i++)
        {
            if (LevelStates[i] == 1 || LevelStates[i] == 2)
                count = count + LevelStars[i];
        }
        return count;
    }
}
