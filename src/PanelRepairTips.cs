/*
 * Opens a repair prompt for one tank or follower role, prices the repair from how much health the
 * role has lost, and on confirm either sends the player to a top-up offer or charges the price,
 * restores full health and saves. OpenPanel caches the panel instance and calls openPanel, which
 * stores the role and the price. BtnRepair later reads that stored state, so the price is fixed
 * when the panel opens. After a repair, RepairBack refreshes whichever role panels are on screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Repairs a role to full health; the price grows with the damage (repairCost, by tenths lost up to
/// the last entry for a wreck).
/// </summary>
public class PanelRepairTips : PanelBase
{
    private const string panelName = "PanelRepairTips";
    public static PanelRepairTips self;
    public Text tipWord;
    public GameObject btnRepair;
    public GameObject btnBack;
    /// <summary>
    /// Set by openPanel and read by GetSavePlayer, so they pick the same role for pricing and for
    /// repairing.
    /// </summary>
    protected RoleType roleType;
    protected int roleI;
    Constant.T_IitemType costType;
    int costNum;

    public static void OpenPanel(RoleType roleType, int roleI)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelRepairTips>();
        }
        self.openPanel(roleType, roleI);
    }

    protected void Awake()
    {
        AddEventListener(btnRepair, btnBack);
        SetControlPhoneBack();
    }

    public void openPanel(RoleType roleType, int roleI)
    {
        this.roleType = roleType;
        this.roleI = roleI;
        gameObject.SetActive(true);
        Data.SavePlayer sp = GetSavePlayer();
        RoleCostData.CostData[] costs = RoleCostData.self.repairCost;
        // The lost fraction picks an entry. With 10 entries and 70 of 100 health, (0.3 × 10) −
        // 0.001 = 2.999, which truncates to 2. The − 0.001 keeps an exact boundary such as 90 of
        // 100 in the lower entry (0).
        int costI = (int)((1f - (float)sp.Hp / sp.MaxHp) * costs.Length - 0.001f);
        // Health above maximum gives a negative index and health below zero one past the end; both
        // are clamped into range.
        if (costI < 0)
            costI = 0;
        if (costI >= costs.Length)
            costI = costs.Length - 1;
        costType = costs[costI].costType;
        costNum = costs[costI].costNum;
        tipWord.text = "是否花费" + costNum + Constant.self.getObjStr(costType) + "修复？";
    }

    Data.SavePlayer GetSavePlayer()
    {
        return roleType == RoleType.T_Tank ? Data.self._savePlayers[roleI] : Data.self._saveFollowC[roleI];
    }

    public void exitPanel()
    {
        gameObject.SetActive(false);
    }

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnRepair)
            BtnRepair();
        else if (go == btnBack)
            BtnBack();
    }

    public override void BtnBack()
    {
        exitPanel();
    }

    // Short of the price, the top-up tip opens instead and nothing is repaired.
    public void BtnRepair()
    {
        if (!Data.self.costMenoyEnough(costType, costNum))
        {
            // The top-up point follows the short currency: 13 for diamonds, otherwise 18 or 11 by
            // ShowBigGold. PaymentData turns these into diamonds or coins respectively.
            int sdkId = costType == Constant.T_IitemType.Diamonds ? 13 : AldeniaManager.self.ShowBigGold ? 18 : 11;
            PanelRMBTips.OpenPanel(sdkId, LogmentMgr.self.GetRoleEnumType(roleType, roleI, LogmentMgr.RoleLogmentType.Relive), () =>
            {
                PaymentData.self.BuyPaymentItem(sdkId, 1);
            }, () => { });
            return;
        }
        // Charges first, then restores health, so the single SetSaveData stores both.
        Data.self.upateGameSaveData(costType, -costNum);
        Data.SavePlayer sp = GetSavePlayer();
        sp.Hp = sp.MaxHp;
        Data.self.SetSaveData();
        Logment.self.setConsumeLog(new ConsumeLog(LogmentMgr.self.GetRoleEnumType(roleType, roleI, LogmentMgr.RoleLogmentType.Relive),
            costType == Constant.T_IitemType.Coins ? CostTypeEnum.Cost_Coins : CostTypeEnum.Cost_Diamond, costNum, ItemTypeEnum.Item_Buy, sp.level));
        exitPanel();
        RepairBack();
    }

    // The panels that show the role's health catch up.
    protected virtual void RepairBack()
    {
        if (PanelSelectTank.bePanelActive())
            PanelSelectTank.self.tanksBtnContrl.showBtn(false);
        if (PanelSelectPlane.bePanelActive())
            PanelSelectPlane.self.planeBtnContrl.showBtn(false);
        if (PanelGameSuccess.bePanelActive())
            PanelGameSuccess.self.settleBtnContrl.updateBtn();
        if (PanelGameFail.bePanelActive())
            PanelGameFail.self.settleBtnContrl.updateBtn();
        if (PanelLevelGoal.bePanelActive())
            PanelLevelGoal.self.goalPush.showPushDetails();
        if (PanelBattlePKGoal.bePanelActive())
            PanelBattlePKGoal.self.goalPush.showPushDetails();
    }
}
