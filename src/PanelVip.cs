using UnityEngine;

/// <summary>
/// The VIP hub: the three tiers, each bought on its own panel (PanelVip_Gold, _Diamond, _ZhiZun), and the shop.
/// </summary>
public class PanelVip : PanelBase
{
    private const string panelName = "PanelVip";
    public static PanelVip self;
    public GameObject btnVip1;
    public GameObject btnVip2;
    public GameObject btnVip3;
    public GameObject btnShop;
    public GameObject btnBack;

    // Every caller opens it outside a win (false).
    public static void OpenPanel(bool gamesuccesspop)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelVip>();
        }
        self.gameObject.SetActive(true);
    }

    // The tier's flag, saved: 0 gold, 1 diamond, 2 supreme (their coin bonus is SettleReward's).
    public static void BuyVip(int vipI)
    {
        if (vipI == 0)
            Data.self.saveVip1 = true;
        else if (vipI == 1)
            Data.self.saveVip2 = true;
        else
            Data.self.saveVip3 = true;
        Data.self.SetSaveData();
    }

    void Awake()
    {
        AddEventListener(btnVip1, btnVip2, btnVip3, btnShop, btnBack);
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnVip1)
            PanelVip_Gold.OpenPanel(false);
        else if (go == btnVip2)
            PanelVip_Diamond.OpenPanel(false);
        else if (go == btnVip3)
            PanelVip_ZhiZun.OpenPanel(false);
        else if (go == btnShop)
            PanelGameShop.OpenPanel();
        else if (go == btnBack)
            BtnBack();
    }

    public override void BtnBack()
    {
        gameObject.SetActive(false);
    }
}
