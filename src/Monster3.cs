/// <summary>
/// An enemy that the player's auto-aim targets even while it is invincible.
/// </summary>
public class Monster3 : Enemy
{
}
