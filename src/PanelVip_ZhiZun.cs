/*
 * Popup for the VIP tier tied to Data.self.saveVip3 and payment item 27, sharing the open, pause
 * and exit flow of the other tier panels. It adds a beStrong mode. When opened that way outside a
 * game win and the tier is owned, closing the popup calls SetShowStrong(false) on an active battle
 * settle panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelVip_ZhiZun : PanelBase
{

    #region 定义
    //***************************************************************  
    //界面GameObject
    private const string panelName = "PanelVip_ZhiZun";
    public static PanelVip_ZhiZun self;

    public Button btnBack;
    public Button btnVIP_YG;
    public Button btnVIP_KS;

    bool beGameSuccessPop;
    /// <summary>
    /// Set on every open and defaulting to false, so an open without the argument clears an earlier
    /// true.
    /// </summary>
    bool beStrong;
    //***************************************************************

    //***** OPERATION STATIC *****

    public static void OpenPanel(bool gamesuccesspop, bool beStrong = false)
    {

        if (self == null)
        {
            Transform _panel = UiMgr.self.GetPanel(panelName);
            self = _panel.GetComponent<PanelVip_ZhiZun>();
        }
        self.openPanel(gamesuccesspop, beStrong);

    }

    //***** MONO FUNC *****

    public void Awake()
    {
        AddEventListener(btnBack.gameObject, btnVIP_KS.gameObject, btnVIP_YG.gameObject);
        SetControlPhoneBack();//设置手机返回键的间隔时间
    }

    void OnDestroy()
    {
        self = null;
    }
    #endregion

    public void openPanel(bool gamesuccesspop, bool beStrong = false)
    {

        gameObject.SetActive(true);
        beGameSuccessPop = gamesuccesspop;
        ShowDetials();
        if (beGameSuccessPop)
            TimeScale.SetPause(true);
        // Only exitPanel reads this value, so it is stored after the pause without affecting
        // openPanel itself.
        this.beStrong = beStrong;
    }
    public void exitPanel()
    {
        gameObject.SetActive(false);
        if (beGameSuccessPop)
        {
            TimeScale.SetPause(false);
            if (PanelStoryDialog.OpenPanel(Data.self.selectChapterI, DialogPath.Path_ChapterEnd))
                return;
            PanelGameSuccess.OpenPanel();
        }
        else if (beStrong && Data.self.saveVip3 && PanelBattleSettle.bePanelActive())
        {
            // This runs only outside the win flow, when beStrong is set, the tier is owned and the
            // settle panel reports itself active.
            PanelBattleSettle.self.SetShowStrong(false);
        }
    }

    void ShowDetials()
    {
        btnVIP_YG.gameObject.SetActive(!Data.self.saveVip3);
        btnVIP_KS.gameObject.SetActive(!Data.self.saveVip3);
    }


    protected override void OnButtonClick(GameObject go)
    {

        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);


        if (go == btnBack.gameObject)
            BtnBack();

        else if (go == btnVIP_YG.gameObject || go == btnVIP_KS.gameObject)
            BtnVIP();

    }

    public override void BtnBack()
    {
        exitPanel();
    }

    //领取会员电量点击及跳转
    public void BtnVIP()
    {
        if (Data.self.saveVip3)
            return;

        // Key 27 matches the price VipGold shows when beVIP3 is set. The callback grants tier
        // index 2 through PanelVip.BuyVip, then logs the charge and closes the panel.
        Payment.self.SetBuy(27, () =>
        {

            PanelVip.BuyVip(2);
            ShowDetials();
            ChargeLog newLog = new ChargeLog(27, 1);
            Logment.self.setCharge(newLog);
            exitPanel();
        });
    }

}
