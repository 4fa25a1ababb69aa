/*
 * Holds the role price and property tables set on the component and exposes the one instance
 * through self, which Awake sets and keeps across scene loads; getRoleFight computes a role's
 * fight value from these tables.
 */
using System;
using UnityEngine;

/// <summary>
/// Role prices: buying, levelling, max level and repair; role stars and fight values.
/// </summary>
public class RoleCostData : MonoBehaviour
{
    [Serializable]
    public class CostData
    {
        public Constant.T_IitemType costType;
        public int costNum;
        public int SdkId;
    }

    [Serializable]
    public class RoleProperty
    {
        public int starLv;
        public int baseFight;
        public int fightAddWithLevel;
    }

    public static RoleCostData self;

    public int MaxLevel;
    public RoleCost[] buyTankCost;
    public RoleCost[] buyPlaneCost;
    // Indexed by the level before the upgrade.
    public CostData[] upLVCost;
    public CostData maxLevelCost;
    public CostData[] repairCost;
    public RoleProperty[] tankProperty;
    public RoleProperty[] planeProperty;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
    }

    public int getRoleFight(RoleType roleType, int roleI, int level)
    {
        RoleProperty property = roleType == RoleType.T_Tank ? tankProperty[roleI] : planeProperty[roleI];
        // Fight grows linearly with level: baseFight 500 and fightAddWithLevel 50 at level 4 give
        // 700; roleI must index the chosen table.
        return property.baseFight + property.fightAddWithLevel * level;
    }
}
