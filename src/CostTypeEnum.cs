/// <summary>
/// Cost kind that LogData carries into ConsumeLog; values 0 to 4.
/// </summary>
public enum CostTypeEnum
{
    Cost_Coins,
    Cost_Diamond,
    Cost_Gold,
    Money,
    Ticket,
}
