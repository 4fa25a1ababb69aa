using System;
using UnityEngine;
using UnityEngine.UI;

// A single offer for a payment point (a max level, a diamond pack): Buy charges it and runs the caller's grant once paid.
public class PanelGiftNoNormal : PanelBase
{
    private const string panelName = "PanelGiftNoNormal";
    public static PanelGiftNoNormal self;
    public Text priceTX;
    public GameObject btnBuy;
    public GameObject btnBack;
    int payPoint;
    Action buyBack;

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
        self.gameObject.SetActive(true);
        self.priceTX.text = PaymentData.self.DicData[payPoint].Price + "元";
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

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBuy)
        {
            Action back = buyBack;
            Payment.self.SetBuy(payPoint, () =>
            {
                back();
                BtnBack();
            });
        }
        else if (go == btnBack)
        {
            BtnBack();
        }
    }

    public override void BtnBack()
    {
        gameObject.SetActive(false);
    }
}
