/*
 * Exposes one shared AdManage, and its toExit simply quits the application.
 */
using UnityEngine;

//广告SDK接口（无SDK时直接退出）
public class AdManage
{
    public static readonly AdManage _AdManage = new AdManage();

    public void toExit()
    {
        Application.Quit();
    }
}
