using UnityEngine;

//激光挂点：CreateLaser 生成的激光挂在此节点下，射击时显示或隐藏
public class LaserOwer : MonoBehaviour
{
    /// <summary>
    /// Any positive show turns every child laser on; zero or negative hides them all.
    /// </summary>
    public void Shoot(int show)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(show > 0);
        }
    }
}
