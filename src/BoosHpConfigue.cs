using System;

/// <summary>
/// A chapter boss's HP per bar.
/// </summary>
[Serializable]
public class BoosHpConfigue
{
    public BossType bossType;
    public int BossHpOfOne;
}
