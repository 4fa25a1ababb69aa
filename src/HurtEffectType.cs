/// <summary>
/// Normal, which is 0, is SetReceiveAttack's default hurtEffectType.
/// </summary>
public enum HurtEffectType
{
    Normal,
}
