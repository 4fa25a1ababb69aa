/*
 * OpenPanel only shows the panel, so the caller fills it through SetRewardItem. That method takes
 * the icon and the name from Constant and writes the name, then "x", then the amount: coins with 5
 * show the coin name followed by x5.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a reward that was just granted (the battle-rank reward, BattleModeManager).
/// </summary>
public class PanelLotteryGet : PanelBase
{
    private const string panelName = "PanelLotteryGet";
    public static PanelLotteryGet self;
    public Image itemImg;
    public Text itemNum;
    public GameObject btnOK;

    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelLotteryGet>();
        }
        self.gameObject.SetActive(true);
    }

    void Awake()
    {
        AddEventListener(btnOK);
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    public void SetRewardItem(Constant.T_IitemType itemType, int nums)
    {
        UiMgr.SetSpriteCustom(itemImg, Constant.self.GetItemIcon(itemType));
        itemNum.text = Constant.self.getObjStr(itemType) + "x" + nums;
    }

    /// <summary>
    /// Only btnOK is registered, so any click here is that button and closes the panel.
    /// </summary>
    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        BtnBack();
    }

    public override void BtnBack()
    {
        gameObject.SetActive(false);
    }
}
