/// <summary>
/// Kind of spending that LogData carries into the ConsumeLog record.
/// </summary>
public enum ItemTypeEnum
{
    Item_Buy,
    Item_UpRole,
}
