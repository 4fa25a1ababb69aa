/// <summary>
/// Five constants, numbered 0 to 4 in the order declared.
/// </summary>
public enum ChapterTargetType
{
    Resuce_Boss,
    Resuce_Animal,
    Resuce_Animal_Mode,
    Limit_Time,
    Reach_End,
}
