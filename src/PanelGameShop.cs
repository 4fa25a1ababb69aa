using UnityEngine;

/// <summary>
/// The shop; its gift list is refreshed when a role's level changes (Data.UpRoleLv).
/// </summary>
public class PanelGameShop : PanelBase
{
    public static PanelGameShop self;
    public GiftScrollView giftScrollView;
    public DiamondScrollView diamondScrollView;
    public CardScrollView cardScrollView;

    void Awake()
    {
        self = this;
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
}
