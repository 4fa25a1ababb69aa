/// <summary>
/// Five values, numbered 0 to 4 in declaration order.
/// </summary>
public enum GiftBoxPathEnum
{
    Path_LoginClose,
    Path_SelectChapter,
    Path_SelectPlane,
    Path_SelectTank,
    Path_Settle,
}
