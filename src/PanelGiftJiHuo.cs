using UnityEngine;

/// <summary>
/// The activation pack (point 1): once paid (Payment lifts the limit), the start that asked for it
/// goes on.
/// </summary>
public class PanelGiftJiHuo : PanelGiftBase
{
    private const string panelName = "PanelGiftJiHuo";
    public static PanelGiftJiHuo self;
    bool beStart;

    protected override int PayPoint { get { return 1; } }

    public static void OpenPanel(bool beStart, bool gamesuccesspop)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGiftJiHuo>();
        }
        self.beStart = beStart;
        self.openPanel();
    }

    void OnDestroy()
    {
        self = null;
    }

    protected override void BuyOver()
    {
        base.BuyOver();
        if (beStart && PanelSelectChapter.bePanelActive())
            PanelSelectChapter.self.BtnStart();
    }
}
