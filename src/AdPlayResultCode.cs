/// <summary>
/// Four result codes for an ad play, listed in declaration order.
/// </summary>
public enum AdPlayResultCode
{
    ADPlayED,
    AdPlayResult_ClickAdClose,
    LIMIT,
    PLAY_SIZELIMIT,
}
