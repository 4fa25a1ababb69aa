using System;

/// <summary>
/// What one lucky draw costs and how many cards it turns.
/// </summary>
[Serializable]
public class CostLuckyDatas
{
    public Constant.T_IitemType costType;
    public int costNums;
    public int findNums;
}
