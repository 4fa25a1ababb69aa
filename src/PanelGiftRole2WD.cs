/*
 * BuyBack unlocks plane 4 when its level is 0 or less, sets the flag that CheckBuy returns, and
 * writes the save.
 */
using UnityEngine;

/// <summary>
/// The transformation pack (point 4): plane 4, once.
/// </summary>
public class PanelGiftRole2WD : PanelGiftBase
{
    private const string panelName = "PanelGiftRole2WD";
    public static PanelGiftRole2WD self;

    protected override int PayPoint { get { return 4; } }

    public static void OpenPanel(bool gamesuccesspop)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGiftRole2WD>();
        }
        self.openPanel();
    }

    void OnDestroy()
    {
        self = null;
    }

    public static bool CheckBuy()
    {
        return Data.self.saveBuyGiftWDX_30;
    }

    public static void BuyBack()
    {
        // An owned plane 4 keeps its level; only the flag and the save change.
        UnLockRole(RoleType.T_Plane, 4);
        Data.self.saveBuyGiftWDX_30 = true;
        Data.self.SetSaveData();
    }
}
