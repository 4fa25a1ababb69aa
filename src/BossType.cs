/// <summary>
/// The boss kind in BoosHpConfigue; it has no members, so its fields default to 0.
/// </summary>
public enum BossType
{
}
