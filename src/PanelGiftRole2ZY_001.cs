/*
 * BuyBack grants plane 1 when its level is 0 or less, sets the pack's bought flag in Data and
 * writes the save; opening shows point 21's price.
 */
using UnityEngine;

/// <summary>
/// The support pack (point 21): plane 1, once.
/// </summary>
public class PanelGiftRole2ZY_001 : PanelGiftBase
{
    private const string panelName = "PanelGiftRole2ZY_001";
    public static PanelGiftRole2ZY_001 self;

    protected override int PayPoint { get { return 21; } }

    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGiftRole2ZY_001>();
        }
        self.openPanel();
    }

    void OnDestroy()
    {
        self = null;
    }

    public static void BuyBack()
    {
        UnLockRole(RoleType.T_Plane, 1);
        // The flag is set even when the plane was already owned.
        Data.self.saveBuyGift_001 = true;
        Data.self.SetSaveData();
    }
}
