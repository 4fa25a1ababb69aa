/// <summary>
/// Red is SetReceiveAttack's default hurtType; None is the zero value.
/// </summary>
public enum HurtType
{
    None,
    Red,
    Stun,
    Forzen,
    SpecialHurt,
    HardHurt,
    Immobilize,
    BeDamageDebuff,
}
