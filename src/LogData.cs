/// <summary>
/// What spending an item was for, logged by ItemManager.UseItem.
/// </summary>
public class LogData
{
    public ItemTypeEnum itemType;
    public int itemId;
    public int costNum;
    public CostTypeEnum costType;
    public int page;

    public LogData(ItemTypeEnum itemType, int itemId, int costNum, CostTypeEnum costType, int page)
    {
        this.itemType = itemType;
        this.itemId = itemId;
        this.costNum = costNum;
        this.costType = costType;
        this.page = page;
    }
}
