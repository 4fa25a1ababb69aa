/// <summary>
/// Carrier channel identifiers; declaration order gives them the values 0 to 4.
/// </summary>
public enum ChannelID
{
    移动,
    电信,
    联通,
    移动MM,
    通用,
}
