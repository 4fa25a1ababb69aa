/*
 * The bought flag lives in a static field and in PlayerPrefs under its own key, not in Data's
 * save. BuyBack sets both and credits point 24's coin count, and CheckBuy reads only the static
 * field.
 */
using UnityEngine;

/// <summary>
/// The gold pack (point 24): its coins (PaymentData), once; its flag is saved here, Data loads it.
/// </summary>
public class PanelGiftSpecialGold : PanelGiftBase
{
    private const string panelName = "PanelGiftSpecialGold";
    public static PanelGiftSpecialGold self;
    /// <summary>
    /// Stays false until BuyBack or a load from PlayerPrefs sets it.
    /// </summary>
    public static bool saveGiftSpecialGold;

    protected override int PayPoint { get { return 24; } }

    public static void OpenPanel(bool gamesuccesspop)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGiftSpecialGold>();
        }
        self.openPanel();
    }

    void OnDestroy()
    {
        self = null;
    }

    public static bool CheckBuy()
    {
        return saveGiftSpecialGold;
    }

    public static void BuyBack()
    {
        saveGiftSpecialGold = true;
        PlayerPrefs.SetInt("saveGiftSpecialGold", 1);
        Data.self.upateGameSaveData(Constant.T_IitemType.Coins, PaymentData.self.DicData[24].nums);
    }
}
