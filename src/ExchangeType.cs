/// <summary>
/// Three values, numbered 0 to 2 in declaration order.
/// </summary>
public enum ExchangeType
{
    兑换熊大,
    兑换熊二,
    兑换道具,
}
