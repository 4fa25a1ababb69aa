/// <summary>
/// The fox enemy (Data.curAttackFox).
/// </summary>
public class Monster5 : Enemy
{
}
