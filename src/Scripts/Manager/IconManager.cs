/*
 * Loads item and frame sprites by name from Resources through GetSpriteByImgName, which logs each
 * failed load and returns null. Item ids first check a few special ids that have fixed image
 * names, then fall back to the items_pic value in the items table. Frame sprites are chosen by
 * quality, and the quality is read from the table only for component items.
 */
using UnityEngine;
using UnityEngine.UI;
using LogSystem;

public class IconManager
{
    private static IconManager m_instance = new IconManager();
    public static IconManager Instance
    {
        get { return m_instance; }
    }
    public IconManager()
    {
    }

    Sprite GetSpriteOfDiamond()
    {
        return GetSpriteByImgName("z_zuanshi");
    }

    Sprite GetSpriteOfGold()
    {
        return GetSpriteByImgName("z_jingbi");
    }
    
    public Sprite GetSpriteOfItemByItemId(int id)
    {
        // Special ids map to fixed sprite names, and any other id reads items_pic from its own
        // items row.
        if (id == (int)EN_Specail_ItemId.Diamond)
        {
            return GetSpriteOfDiamond();
        }
        else if (id == (int)EN_Specail_ItemId.Gold)
        {
            return GetSpriteOfGold();
        }
        else if (id == (int)EN_Specail_ItemId.BagLock)
        {
            return GetSpriteByImgName("icon_tl");
        }
        else if (id == (int)EN_Specail_ItemId.LuckBag)
        {
            return GetSpriteByImgName("luckBag");
        }
        string imgName = items.Instance().getById(id.ToString(), "items_pic");
        return GetSpriteByImgName(imgName);
    }
    
    public Sprite GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType type, int objId)
    {
        if (type == GameDefine.EN_ObjectType.ObjectItem)
        {
            // For component items, items_value is read as a quality id, and every other object
            // gets the default frame through -1.
            GameDefine.EN_ItemType itemType = (GameDefine.EN_ItemType)items.Instance().getIntById(objId.ToString(), "items_type");
            if (itemType == GameDefine.EN_ItemType.ItemComponent)
            {
                int typeId = items.Instance().getIntById(objId.ToString(), "items_value");
                return GetSpriteOfColorById(typeId);
            }
        }
        return GetSpriteOfColorById(-1);
    }

    /// <summary>
    /// Unknown quality ids, including -1, get the same normal frame as White.
    /// </summary>
    Sprite GetSpriteOfColorById(int qualityId)
    {
        switch (qualityId)
        {
            case (int)EN_QualityType.White:
                return GetSpriteByImgName("contianer_bag_normal");
            case (int)EN_QualityType.Green:
                return GetSpriteByImgName("contianer_bag_green");
            case (int)EN_QualityType.Blue:
                return GetSpriteByImgName("contianer_bag_blue");
            case (int)EN_QualityType.Purple:
                return GetSpriteByImgName("contianer_bag_perpul");
            default:
                return GetSpriteByImgName("contianer_bag_normal");
        }
    }

    public Sprite GetSpriteByImgName(string name)
    {
        // When no Sprite with this name is found, the error is logged and the caller receives
        // null.
        Sprite icon = Resources.Load(name, typeof(Sprite)) as Sprite;
        if (icon == null)
        {
             LogSystem.Logger.LogError("can not load " + name);
        }
        return icon;
    }
}
