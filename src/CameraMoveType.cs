/// <summary>
/// Garage camera moves: NOMAL snaps, QUICK uses quickTime, MOVEIN uses moveInOffset.
/// </summary>
public enum CameraMoveType
{
    NOMAL,
    QUICK,
    MOVEIN,
    MOVEOUT,
}
