using UnityEngine;

/// <summary>
/// The supreme-VIP top-up offer (point 27), shown by the gift popups.
/// </summary>
public class PanelDynamicGift : PanelGiftBase
{
    private const string panelName = "PanelDynamicGift";
    public static PanelDynamicGift self;

    protected override int PayPoint { get { return 27; } }

    public static void OpenPanel(bool gamesuccesspop)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelDynamicGift>();
        }
        self.openPanel();
    }

    void OnDestroy()
    {
        self = null;
    }
}
