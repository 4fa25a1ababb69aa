/*
 * Built on the base repair tip, it adds a start button that skips the repair. A finished repair
 * and the skip both close the duel goal panel and open rival matching.
 */
using UnityEngine;

/// <summary>
/// Before a duel with a tank under half health: repair it, or fight as it is.
/// </summary>
public class PanelPKRepairTips : PanelRepairTips
{
    private const string panelName = "PanelPKRepairTips";
    public static new PanelPKRepairTips self;
    public GameObject btnStart;

    public static new void OpenPanel(RoleType roleType, int roleI)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelPKRepairTips>();
            // Registered only when the panel is first looked up, so the listener is added once.
            self.AddEventListener(self.btnStart);
        }
        self.openPanel(roleType, roleI);
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == btnStart)
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Click);
            exitPanel();
            StartMatch();
            return;
        }
        // Other buttons fall through to the repair tip's own handling.
        base.OnButtonClick(go);
    }

    protected override void RepairBack()
    {
        base.RepairBack();
        StartMatch();
    }

    static void StartMatch()
    {
        PanelBattlePKGoal.self.exitPanel();
        PanelMatchRival.OpenPanel();
    }
}
