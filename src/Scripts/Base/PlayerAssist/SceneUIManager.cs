/*
 * Locks HUD controls at scene start according to saved level progress, and later unlocks some of
 * them one at a time as guide conditions are met. Each control is found by child path under this
 * object, so the joystick is this transform itself. A saved status below 2 for a given level turns
 * off the controls tied to that level, such as level 2 for both direction buttons and level 8 for
 * the heal item.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class SceneUIManager : MonoBehaviour {
    Transform m_joystick;
    Transform m_addBulletButton;
    Transform m_fireButton;
    Transform m_crouchButton;
    Transform m_itemRpg;
    Transform m_itemGrenade;
    Transform m_itemAddHp;
    Transform m_leftDirection;
    Transform m_rightDirection;
	Transform m_wpChange;
    // Use this for initialization
    void Start () {
        m_joystick = transform;
        m_addBulletButton = transform.Find("addBulletButton");
        m_fireButton = transform.Find("fireButton");
        m_crouchButton = transform.Find("crouchButton");
        m_itemRpg = transform.Find("itemManager/item_1");
        m_itemGrenade = transform.Find("itemManager/item_2");
        m_itemAddHp = transform.Find("itemManager/item_3");

        m_leftDirection = transform.Find("leftDirection");
        m_rightDirection = transform.Find("rightDirection");

		m_wpChange = transform.Find ("wp_change");

        // Levels 1, 2, 3, 6, 7 and 8 each gate their own group of controls. The checks are
        // independent, so several groups can be locked at once.
        if ((int)SaveManager.Instance.loadLevelStatusForLevel(1) < 2)
        {
            m_joystick.GetComponent<Joystick>().SetButtonStatus(false);
            m_addBulletButton.GetComponent<AddBulletButtonPress>().SetButtonStatus(false);
            m_fireButton.gameObject.GetComponent<FireButtonPress>().SetButtonStatus(false);
            m_crouchButton.gameObject.GetComponent<CrouchButtonPress>().SetButtonStatus(false);
        }
        if ((int)SaveManager.Instance.loadLevelStatusForLevel(2) < 2)
        {
            m_leftDirection.GetComponent<LeftDirectionButtonPress>().SetButtonStatus(false);
            m_rightDirection.GetComponent<RightDirectionButtonPress>().SetButtonStatus(false);
        }
        if ((int)SaveManager.Instance.loadLevelStatusForLevel(3) < 2)
        {
            m_itemGrenade.GetComponent<ThrowGrenades>().SetButtonStatus(false);
        }
        if ((int)SaveManager.Instance.loadLevelStatusForLevel(6) < 2)
        {
            m_wpChange.GetComponent<ChangeWeapon>().SetButtonStatus(false);
        }
        if ((int)SaveManager.Instance.loadLevelStatusForLevel(7) < 2)
        {
            // item_1 and item_2 both carry ThrowGrenades, so one component type serves two
            // different item buttons.
            m_itemRpg.GetComponent<ThrowGrenades>().SetButtonStatus(false);
        }
        if ((int)SaveManager.Instance.loadLevelStatusForLevel(8) < 2)
        {
            m_itemAddHp.GetComponent<AddHpButton>().SetButtonStatus(false);
        }

    }

    /// <summary>
    /// 解锁
    /// </summary>
    /// <param name="finishConditions"></param>
    public void unLockUIButton(int finishConditions)
    {
        // Only values 6 to 9 have an effect, each enabling one control: 6 the joystick, 7 fire, 8
        // crouch and 9 add-bullet. Other values do nothing. This works only after Start has
        // resolved the child references.
        if (finishConditions == 6)
        {
            m_joystick.gameObject.GetComponent<Joystick>().SetButtonStatus(true);
        }
        if (finishConditions == 7)
        {
            m_fireButton.gameObject.GetComponent<FireButtonPress>().SetButtonStatus(true);
        }
        if (finishConditions == 8)
        {
            m_crouchButton.gameObject.GetComponent<CrouchButtonPress>().SetButtonStatus(true); ;
        }
        if (finishConditions == 9)
        {
            m_addBulletButton.GetComponent<AddBulletButtonPress>().SetButtonStatus(true);
        }
    }
}
