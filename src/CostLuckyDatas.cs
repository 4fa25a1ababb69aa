using System;

// What one lucky draw costs and how many cards it turns.
[Serializable]
public class CostLuckyDatas
{
    public Constant.T_IitemType costType;
    public int costNums;
    public int findNums;
}
