/*
 * Decides whether a tutorial interface is still locked, and unlocks battle controls by finding
 * scene objects by name and switching their components. GetInterfaceIsLock compares an interface
 * number with the unlock_UI value of the guide's current step. unLockUIButton maps each numbered
 * step to one control, item slot or reward. Because GameObject.Find only returns active objects,
 * the named objects must be active when these methods run.
 */
using UnityEngine;

public class LevelLockManager
{
    public enum FatureType
    {
        CrouchRot = 3,
    }
    public static int btnId_BigSkill = 6;
    public static int btnId_ReloadSpecialBullet = 8;
    public static int btnId_Medikit = 9;
    public static int btnId_bazooka = 12;

    protected static LevelLockManager m_Instance;
  
    public LevelLockManager() { }

    /// <summary>
    /// Creates the instance lazily and runs InitData once, on first access.
    /// </summary>
    public static LevelLockManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new LevelLockManager();
            m_Instance.InitData();
        }
        return m_Instance;
    }

    void InitData()
    {

    }

    public bool GetInterfaceIsLock(int interfaceType)
    {
        // When the guide switch is off, no interface is locked.
        if (!FunctionSwitch.m_isGuide)
            return false;

        // Interfaces numbered at or below the current step's unlock_UI are open, so with unlock_UI
        // 5 interface 5 is open and 6 is locked.
        if (interfaceType <= guide.Instance().getIntById (GuideManager.Instance().GetCurrentID ().ToString (), "unlock_UI"))
            return false;

        return true;       
    }

    public void setReloadSpecialBullet(bool isShow)
    {
        // Requires an active ReloadSpecialBullet object that carries SpecialBulletButtonPress.
        GameObject go = GameObject.Find("ReloadSpecialBullet");
        go.GetComponent<SpecialBulletButtonPress>().SetIsVisiable(isShow);
    }
    
    public void setMedikitButton(bool isShow)
    {
        // Step 9 of unLockUIButton enables this same item_3 object.
        GameObject go = GameObject.Find("item_3");
        go.GetComponent<AddHpButton>().SetButtonStatus(isShow);
    }

    public void setBazookaButton(bool isShow)
    {
        // Step 10 enables this same item_1, and step 8 uses item_2 with the same ThrowGrenades
        // component.
        GameObject go = GameObject.Find("item_1");
        go.GetComponent<ThrowGrenades>().SetButtonStatus(isShow);
    }

    public void unLockUIButton(int startUI)
    {
        // Each step number is tested separately, and numbers with no branch, such as 11 and 15,
        // change nothing.
        if (startUI == 1)
        {
            GameObject go = GameObject.Find("joyStickControl");
            go.GetComponent<Joystick>().SetButtonStatus(true);
        }
        if (startUI == 2)
        {
            GameObject go = GameObject.Find("fireButton");
            go.GetComponent<FireButtonPress>().SetButtonStatus(true);
        }
        if (startUI == 3)
        {
            GameObject go = GameObject.Find("crouchButton");
            go.GetComponent<CrouchButtonPress>().SetButtonStatus(true);
        }
        if (startUI == 4)
        {
            GameObject go = GameObject.Find("addBulletButton");
            go.GetComponent<AddBulletButtonPress>().SetButtonStatus(true);
        }
        if (startUI == 5)
        {
            GameObject go = GameObject.Find("rightDirection");
            go.GetComponent<RightDirectionButtonPress>().SetButtonStatus(true);
        }
        if (startUI == 6)
        {
            GameObject go = GameObject.Find("leftDirection");
            go.GetComponent<LeftDirectionButtonPress>().SetButtonStatus(true);
        }
        if (startUI == 7)
        {
            // Steps 7, 12, 13 and 14 open item slots by deactivating their greyShader overlay
            // rather than by calling a button component.
            GameObject go = GameObject.Find("itemChooseBoard_4/greyShader");
            go.SetActive(false);
        }
        if (startUI == 8)
        {
            GameObject go = GameObject.Find("item_2");
            go.GetComponent<ThrowGrenades>().SetButtonStatus(true);
            
        }
        if(startUI == 9)
        {
            GameObject go = GameObject.Find("item_3");
            go.GetComponent<AddHpButton>().SetButtonStatus(true);
        }
        if (startUI == 10)
        {
            GameObject go = GameObject.Find("item_1");
            go.GetComponent<ThrowGrenades>().SetButtonStatus(true);
        }
        if (startUI == 12)
        {
            GameObject go = GameObject.Find("itemChooseBoard_2/greyShader");
            go.SetActive(false);
        }
        if (startUI == 13)
        {
            GameObject go = GameObject.Find("itemChooseBoard_3/greyShader");
            go.SetActive(false);
        }
        if (startUI == 14)
        {
            GameObject go = GameObject.Find("itemChooseBoard_1/greyShader");
            go.SetActive(false);
        }
        //bigSkill
        if (startUI == 16)
        {
            // Grants one unit of item 901, then sends the skill update and show events in that
            // order.
            ItemManager.instance.AddItem(901, 1);
            vp_GlobalEvent.Send(EventName.PLAYSKILLUPDATE);
            vp_GlobalEvent.Send(EventName.SHOW_BIG_SKILL);
        }
        //special bullet
        if (startUI == 17)
        {
            // Fetches player data through the global event system to grant one of the current
            // weapon's bullet item, shows the reload button, and then broadcasts the
            // special-bullet update.
            PlayerData pd = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            ItemManager.instance.AddItem((int)pd.WeaponData.BulletItem.item_ID, 1);
            Instance().setReloadSpecialBullet(true);
            vp_GlobalEvent.Send(EventName.UPDATESPECIALBULLET);
        }


    }


}
