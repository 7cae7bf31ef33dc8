//掉落物品
public class DropItem
{
    /// <summary>
    /// Filled from the drop table's drop_item and drop_num columns by EnemyModel.Drop.
    /// </summary>
    public int itemId;
    public int itemCount;
}
