/// <summary>
/// Three states numbered 0, 1 and 2 in declaration order.
/// </summary>
public enum CombinationType
{
    聚气中,
    聚气满,
    使用中,
}
