/// <summary>
/// Holds only a static int, ShowShoesAudioNum, shared across the program.
/// </summary>
public class SpecialEnemy
{
    public static int ShowShoesAudioNum;
}
