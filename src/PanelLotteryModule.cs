using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lottery wheel's tip line; a failed charge puts it back (Payment).
/// </summary>
public class PanelLotteryModule : MonoBehaviour
{
    public static PanelLotteryModule self;
    public Text tipsTX;
    string initTips;

    void Awake()
    {
        self = this;
        initTips = tipsTX.text;
    }

    void OnDestroy()
    {
        self = null;
    }

    public static void SetPaymentFailLottery()
    {
        if (self)
            self.tipsTX.text = self.initTips;
    }
}
