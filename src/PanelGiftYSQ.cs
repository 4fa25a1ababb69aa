/*
 * Opens the pack panel for payment point 15, fetching it through UiMgr on first use and reusing it
 * after; showing the price, buying and closing come from PanelGiftBase.
 */
using UnityEngine;

/// <summary>
/// The red-envelope pack (point 15); PaymentData records it as paid.
/// </summary>
public class PanelGiftYSQ : PanelGiftBase
{
    private const string panelName = "PanelGiftYSQ";
    public static PanelGiftYSQ self;

    protected override int PayPoint { get { return 15; } }

    public static void OpenPanel(bool fromShop)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGiftYSQ>();
        }
        self.openPanel();
    }

    void OnDestroy()
    {
        // Cleared so the next OpenPanel fetches the panel again.
        self = null;
    }
}
