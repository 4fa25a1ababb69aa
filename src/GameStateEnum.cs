/// <summary>
/// Two values, 0 and 1, in the order declared.
/// </summary>
public enum GameStateEnum
{
    ST_MainMenu,
    ST_GamePanel,
}
