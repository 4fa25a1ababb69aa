/*
 * Once point 5 is paid, BuyBack sets the bought flag and credits the pack's coin count from
 * PaymentData plus 50 diamonds.
 */
using UnityEngine;

/// <summary>
/// The birthday gift (point 5): its coins (PaymentData) and 50 diamonds, once.
/// </summary>
public class PanelGiftQGLW : PanelGiftBase
{
    private const string panelName = "PanelGiftQGLW";
    public static PanelGiftQGLW self;

    protected override int PayPoint { get { return 5; } }

    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGiftQGLW>();
        }
        self.openPanel();
    }

    void OnDestroy()
    {
        self = null;
    }

    public static void BuyBack()
    {
        // This method does not call SetSaveData itself.
        Data.self.saveBuyGiftQGLW = true;
        Data.self.upateGameSaveData(Constant.T_IitemType.Coins, PaymentData.self.DicData[5].nums);
        Data.self.upateGameSaveData(Constant.T_IitemType.Diamonds, 50);
    }
}
