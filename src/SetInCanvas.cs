/// <summary>
/// Nine canvas placements: the center, four edge centers and four corners.
/// </summary>
public enum SetInCanvas
{
    Center,
    Left_Top,
    Left_Center,
    Left_Bottom,
    Right_Top,
    Right_Center,
    Right_Bottom,
    Top_Center,
    Bottom_Center,
}
