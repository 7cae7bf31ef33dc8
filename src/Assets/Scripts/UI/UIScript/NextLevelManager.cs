/*
 * Refreshes the next-level board with nextLevelNum, then makes that level the current one.
 */
using UnityEngine;

public class NextLevelManager : MonoBehaviour {
	public void RefreshNextLeve(){
        transform.parent.parent.Find("nextLevelBoard").GetComponent<InfoBoardManager>().RefreshInfo((int)GlobalData.nextLevelNum);
        GlobalData.levelNum = GlobalData.nextLevelNum;
	}
}
