/*
 * Shows a role's name, level and next-level price and raises the level by one through
 * Data.upLVGameRoleBuy, optionally for free when the free-upgrade tutorial opens it. openPanel
 * stores the role and the free flag, and showDetials reads them. A successful upgrade clears the
 * flag and redraws, so only the first level is free.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Upgrades a role by one level at the price of its level (free when the tutorial gives it).
/// </summary>
public class PanelUpdate : PanelBase
{
    private const string panelName = "PanelUpdate";
    public static PanelUpdate self;
    public Text roleName;
    public Text roleLv;
    public ShowCostBtn costBtn;
    public GameObject btnUPLV;
    public GameObject btnBack;
    RoleType roleType;
    int roleI;
    bool beFree;

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    public static void OpenPanel(RoleType roleType, int roleI, bool beFree)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelUpdate>();
        }
        self.openPanel(roleType, roleI, beFree);
    }

    void Awake()
    {
        AddEventListener(btnUPLV, btnBack);
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    public void openPanel(RoleType roleType, int roleI, bool beFree)
    {
        this.roleType = roleType;
        this.roleI = roleI;
        this.beFree = beFree;
        gameObject.SetActive(true);
        showDetials();
    }

    public void showDetials()
    {
        int level = roleType == RoleType.T_Tank ? Data.self._savePlayers[roleI].level : Data.self._saveFollowC[roleI].level;
        roleName.text = roleType == RoleType.T_Tank ? Constant.self.tankNamesStr[roleI] : Constant.self.planeNamesStr[roleI];
        roleLv.text = "Lv." + level;
        // At MaxLevel the upgrade button hides and no price is set.
        btnUPLV.SetActive(level < RoleCostData.self.MaxLevel);
        if (level < RoleCostData.self.MaxLevel)
        {
            // upLVCost is indexed by the current level, so each entry prices the step to level + 1
            // and must cover indexes up to MaxLevel − 1.
            RoleCostData.CostData cost = RoleCostData.self.upLVCost[level];
            // The shown amount is 0 when free, an RMB point's Price truncated to int (6.5 shows
            // 6), or otherwise costNum.
            costBtn.setShowBtn(cost.costType, beFree ? 0 : cost.costType == Constant.T_IitemType.RMB ? (int)PaymentData.self.DicData[cost.SdkId].Price : cost.costNum);
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnUPLV)
            BtnUpLv();
        else if (go == btnBack)
            BtnBack();
    }

    public override void BtnBack()
    {
        gameObject.SetActive(false);
    }

    void BtnUpLv()
    {
        Data.self.upLVGameRoleBuy(roleType, roleI, beFree, () =>
        {
            // Ends the free-upgrade tutorial step only when it is the step on show.
            if (beFree && PanelTeach.bePanelActive() && PanelTeach.self.teachEnum == TeachEnum.Teach_FreeUp)
            {
                PanelTeach.self.SetEndTeach(TeachEnum.Teach_FreeUp);
            }
            beFree = false;
            showDetials();
            // The level goal panel's role view is redrawn with the new level.
            if (PanelLevelGoal.bePanelActive())
                PanelLevelGoal.self.goalPush.showPushDetails();
        }, () => { });
    }
}
