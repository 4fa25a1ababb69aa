using System;
using UnityEngine;

/// <summary>
/// A single offer for a payment point (a max level, a diamond pack): Buy charges it and runs the
/// caller's grant once paid.
/// </summary>
public class PanelGiftNoNormal : PanelGiftBase
{
    private const string panelName = "PanelGiftNoNormal";
    public static PanelGiftNoNormal self;
    int payPoint;
    Action buyBack;

    protected override int PayPoint { get { return payPoint; } }

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    // roleType and roleI name the role the offer is for; the grant itself is the caller's.
    public static void OpenPanel(int payPoint, RoleType roleType, int roleI, Action buyBack)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGiftNoNormal>();
        }
        self.payPoint = payPoint;
        self.buyBack = buyBack;
        self.openPanel();
    }

    void OnDestroy()
    {
        self = null;
    }

    protected override void BtnBuy()
    {
        Action back = buyBack;
        Payment.self.SetBuy(payPoint, () =>
        {
            back();
            BtnBack();
        });
    }
}
