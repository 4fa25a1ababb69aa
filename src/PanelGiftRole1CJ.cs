/*
 * BuyBack unlocks tank 4 only if it is not owned yet, sets the flag that CheckBuy reads, and
 * saves. OpenPanel records whether the offer came from the loss screen, and BuyOver checks that
 * after closing.
 */
using UnityEngine;

/// <summary>
/// The combination pack (point 3): tank 4, once.
/// </summary>
public class PanelGiftRole1CJ : PanelGiftBase
{
    private const string panelName = "PanelGiftRole1CJ";
    public static PanelGiftRole1CJ self;
    /// <summary>
    /// True when opened from the loss screen's offer; it keeps that value until the next OpenPanel.
    /// </summary>
    bool beStrong;

    protected override int PayPoint { get { return 3; } }

    public static void OpenPanel(bool gamesuccesspop, bool beStrong)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGiftRole1CJ>();
        }
        self.beStrong = beStrong;
        self.openPanel();
    }

    void OnDestroy()
    {
        self = null;
    }

    public static bool CheckBuy()
    {
        return Data.self.saveBuyGiftCJX_30;
    }

    public static void BuyBack()
    {
        // Level 0 or below counts as not owned; an owned tank 4 keeps its level.
        UnLockRole(RoleType.T_Tank, 4);
        Data.self.saveBuyGiftCJX_30 = true;
        Data.self.SetSaveData();
    }

    // Bought from the loss screen's "get stronger" offer, that offer moves on.
    protected override void BuyOver()
    {
        base.BuyOver();
        if (beStrong && PanelBattleSettle.bePanelActive())
            PanelBattleSettle.self.SetShowStrong(false);
    }
}
