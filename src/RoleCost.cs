using System;

/// <summary>
/// What unlocking a role costs, and the debris that can unlock it instead.
/// </summary>
[Serializable]
public class RoleCost
{
    public RoleCostData.CostData buyRoleCost;
    public bool beUseDebris;
    public int costDedirsNum;
    public Constant.T_IitemType debrisType;
}
