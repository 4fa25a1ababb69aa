using UnityEngine;

/// <summary>
/// The shop: gift bundles, diamond packs and item cards, opened from the VIP hub (PanelVip); its gift
/// list is refreshed when a role's level changes (Data.UpRoleLv).
/// </summary>
public class PanelGameShop : PanelBase
{
    private const string panelName = "PanelGameShop";
    public static PanelGameShop self;
    public GameObject btnBack;
    public GiftScrollView giftScrollView;
    public DiamondScrollView diamondScrollView;
    public CardScrollView cardScrollView;

    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGameShop>();
        }
        self.gameObject.SetActive(true);
    }

    void Awake()
    {
        self = this;
        AddEventListener(btnBack);
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    public void ShowGiftScrollView()
    {
        giftScrollView.gameObject.SetActive(true);
        giftScrollView.ShowDetials();
    }

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBack)
            BtnBack();
    }

    public override void BtnBack()
    {
        gameObject.SetActive(false);
    }
}
