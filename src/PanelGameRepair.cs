using UnityEngine;

/// <summary>
/// A wrecked tank cannot duel: it is repaired here, then the duel goes on.
/// </summary>
public class PanelGameRepair : PanelRepairTips
{
    private const string panelName = "PanelGameRepair";
    public static new PanelGameRepair self;

    public static new void OpenPanel(RoleType roleType, int roleI)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGameRepair>();
        }
        self.openPanel(roleType, roleI);
    }

    protected override void RepairBack()
    {
        base.RepairBack();
        PanelBattlePKGoal.self.exitPanel();
        PanelMatchRival.OpenPanel();
    }
}
