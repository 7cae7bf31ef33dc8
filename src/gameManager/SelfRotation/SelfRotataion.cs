/*
 * Sizes a UI weapon model to match the weapon currently selected in WeaponDataManager, and
 * reapplies the scale on each WEAPONUIREFRESH event from Start until the object is destroyed.
 */
using UnityEngine;
/// <summary>
/// UI武器模型缩放组件
/// </summary>
public class SelfRotataion : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Pins the local x at -12 and keeps y and z.
        transform.localPosition = new Vector3(-12, transform.localPosition.y, transform.localPosition.z) ;
        vp_GlobalEvent.Register(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
        SetUiWeaponScale();
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void SetUiWeaponScale()
    {
        // An index outside 0 to 8 matches no case and leaves the previous scale in place.
        switch (WeaponDataManager.instance.m_currentDataIndex)
        {
            case 0:
                transform.localScale = new Vector3(9, 9, 9);
                break;
            case 1:
            case 2:
                transform.localScale = new Vector3(8, 8, 8);
                break;
            case 3:
            case 4:
            case 5:
                transform.localScale = new Vector3(6, 6, 6);
                break;
            case 6:
            case 7:
            case 8:
                transform.localScale = new Vector3(7, 7, 7);
                break;
        }
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.WEAPONUIREFRESH, SetUiWeaponScale);
    }
}
