using System;

/// <summary>
/// A reward; percent is its weight in a lucky draw.
/// </summary>
[Serializable]
public class RewardDatas
{
    public Constant.T_IitemType rewardType;
    public int rewardNums;
    public int percent;
}
