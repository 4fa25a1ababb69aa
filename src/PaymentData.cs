/*
 * Holds the payment points set in the inspector, indexes them by id in Awake, and applies what a
 * paid point grants. A grant may be energy, coins, diamonds, a gift panel's reward, a VIP tier, a
 * flag, a max-level tank, or a role unlock. The object survives scene loads, and grant amounts are
 * the point's nums times the count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The payment points (price in RMB and amount given) and what a paid point grants.
/// </summary>
public class PaymentData : MonoBehaviour
{
    [Serializable]
    public class PayPoint
    {
        public int id;
        public float Price;
        public int nums;
    }

    public static PaymentData self;

    public PayPoint[] payPoints;
    [NonSerialized] public Dictionary<int, PayPoint> DicData = new Dictionary<int, PayPoint>();

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
        foreach (PayPoint point in payPoints)
        {
            // Uses indexer assignment, so a repeated id keeps the last point instead of throwing.
            DicData[point.id] = point;
        }
    }

    public void BuyPaymentItem(int id)
    {
        BuyPaymentItem(id, 1);
    }

    // Called only after a paid answer, or for an order the SDK recovered.
    public void BuyPaymentItem(int id, int count)
    {
        switch (id)
        {
            case 1:
                // Amounts scale by count: nums 100 bought 3 times adds 300.
                EnargyMgr.self.AddEnargy(DicData[id].nums * count);
                break;
            case 11:
            case 18:
                Data.self.upateGameSaveData(Constant.T_IitemType.Coins, DicData[id].nums * count);
                break;
            case 12:
            case 13:
            case 14:
                Data.self.upateGameSaveData(Constant.T_IitemType.Diamonds, DicData[id].nums * count);
                break;
            case 3:
                PanelGiftRole1CJ.BuyBack();
                break;
            case 4:
                PanelGiftRole2WD.BuyBack();
                break;
            case 5:
                PanelGiftQGLW.BuyBack();
                break;
            case 21:
                PanelGiftRole2ZY_001.BuyBack();
                break;
            case 24:
                PanelGiftSpecialGold.BuyBack();
                break;
            case 25:
            case 26:
            case 27:
                // Ids 25, 26 and 27 map to VIP tiers 0, 1 and 2.
                PanelVip.BuyVip(id - 25);
                break;
            case 15:
                Data.self.beGiftYSQPayment = true;
                Data.self.SetSaveData();
                break;
            case 10:
                // Raises the current tank straight to MaxLevel.
                Data.self.UpRoleLv(RoleType.T_Tank, Data.self.curPlayerI, RoleCostData.self.MaxLevel);
                break;
            default:
                // Any unlisted id is tried as a role point.
                UnLockRole(id);
                break;
        }
    }

    // A role point unlocks the not yet owned role whose RMB price names it.
    void UnLockRole(int id)
    {
        // Both lists are searched, so an id matching a tank and a plane unlocks both.
        UnLockRole(RoleType.T_Tank, RoleCostData.self.buyTankCost, id);
        UnLockRole(RoleType.T_Plane, RoleCostData.self.buyPlaneCost, id);
    }

    void UnLockRole(RoleType roleType, RoleCost[] costs, int id)
    {
        // There is no break, so every matching index is unlocked.
        for (int i = 0; i < costs.Length; i++)
        {
            if (costs[i].buyRoleCost.costType == Constant.T_IitemType.RMB && costs[i].buyRoleCost.SdkId == id)
            {
                PanelGiftBase.UnLockRole(roleType, i);
            }
        }
    }
}
