using System;

// A chapter boss's HP per bar.
[Serializable]
public class BoosHpConfigue
{
    public BossType bossType;
    public int BossHpOfOne;
}
