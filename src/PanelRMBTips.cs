/*
 * Opening stores the payment point, the item for the charge log and two callbacks, then puts the
 * point's price from PaymentData into the tip. Buy hands the point to Payment with a callback that
 * closes the panel, runs the ok action and logs the charge. Back closes the panel and runs the
 * cancel action if one was given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The real-money tip: buys a payment point through the billing; closing it (or a failed charge,
/// Payment) is the cancel.
/// </summary>
public class PanelRMBTips : PanelBase
{
    private const string panelName = "PanelRMBTips";
    public static PanelRMBTips self;
    public Text tipWord;
    public GameObject btnBuy;
    public GameObject btnBack;
    int payPoint;
    LogmentItemEnum itemEnum;
    Action okAction;
    Action cancelAction;

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    public static void OpenPanel(int payPoint, LogmentItemEnum itemEnum, Action okAction, Action cancelAction)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelRMBTips>();
        }
        self.openPanel(payPoint, itemEnum, okAction, cancelAction);
    }

    void Awake()
    {
        AddEventListener(btnBuy, btnBack);
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    public void openPanel(int payPoint, LogmentItemEnum itemEnum, Action okAction, Action cancelAction)
    {
        this.payPoint = payPoint;
        this.itemEnum = itemEnum;
        this.okAction = okAction;
        this.cancelAction = cancelAction;
        gameObject.SetActive(true);
        tipWord.text = "余额不足，是否花费" + PaymentData.self.DicData[payPoint].Price + "元购买？";
    }

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBuy)
            BtnBuy();
        else if (go == btnBack)
            BtnBack();
    }

    public override void BtnBack()
    {
        gameObject.SetActive(false);
        // A null cancelAction is allowed; the panel still closes.
        if (cancelAction != null)
            cancelAction();
    }

    void BtnBuy()
    {
        // Copied into locals so that the paid callback uses this purchase's values even if the
        // panel is reopened with others before the charge returns.
        Action ok = okAction;
        int point = payPoint;
        LogmentItemEnum item = itemEnum;
        Payment.self.SetBuy(point, () =>
        {
            gameObject.SetActive(false);
            // Called without a null check, so OpenPanel needs a non-null okAction.
            ok();
            Logment.self.setCharge(new ChargeLog(point, 1, item));
        });
    }
}
