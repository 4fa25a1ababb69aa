using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the gift-pack panels share: the price of their payment point, and Buy through the billing,
/// which grants the pack once paid (PaymentData).
/// </summary>
public abstract class PanelGiftBase : PanelBase
{
    public Text priceTX;
    public GameObject btnBuy;
    public GameObject btnBack;

    protected abstract int PayPoint { get; }

    protected void Awake()
    {
        AddEventListener(btnBuy, btnBack);
        SetControlPhoneBack();
    }

    public void openPanel()
    {
        gameObject.SetActive(true);
        priceTX.text = PaymentData.self.DicData[PayPoint].Price + "元";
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
    }

    protected virtual void BtnBuy()
    {
        int point = PayPoint;
        Payment.self.SetBuy(point, () =>
        {
            PaymentData.self.BuyPaymentItem(point, 1);
            Logment.self.setCharge(new ChargeLog(point, 1));
            BuyOver();
        });
    }

    protected virtual void BuyOver()
    {
        BtnBack();
    }

    // Pack contents (and PaymentData's role points): a role not owned yet is unlocked.
    public static void UnLockRole(RoleType roleType, int roleI)
    {
        if ((roleType == RoleType.T_Tank ? Data.self._savePlayers[roleI].level : Data.self._saveFollowC[roleI].level) <= 0)
            Data.self.UpRoleLv(roleType, roleI, 1);
    }
}
