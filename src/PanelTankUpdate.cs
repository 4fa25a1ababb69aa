/*
 * Shows the tank upgrade screen, with property details and unlock and upgrade buttons for the
 * current tank, and browses tanks the same way as the selection screen. openPanel only records
 * where Back should return and activates the object; OnEnable refreshes the details and runs a
 * staged reveal that enables clicks after 0.5 s. Back returns to PanelSelectTank with its
 * properties shown and moves the carport camera out, and back and browsing are ignored while the
 * camera is in MOVEIN state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelTankUpdate : PanelBase
{
    private const string panelName ="PanelTankUpdate";

    /// <summary>
    /// 单例 ：）
    /// </summary>
    public static PanelTankUpdate self;
    
    public TanksBtnCntrl tanksBtnCntrl;
    public SelectPoint selectPoints;
    public PropertyDetials propertyDetials;
    public SlideEventTrigger slideEventTrigger;

    public Transform btnBackTF;

    public Button btnBack;
    public Button btnLeft;
    public Button btnRight;
    public Button btnUnLock;
    public Button btnUpLv;
    public Button btnMaxLevel;

    /// <summary>
    /// Passed to PanelSelectTank.OpenPanel as showSelectChapter when leaving, so that panel knows
    /// where its own Back goes.
    /// </summary>
    private bool beBackSelectChapter;//从关卡选择返回

    /// <summary>
    /// 临时方法：判断面板是否已经打开，打开就不做任何操作
    /// </summary>
    /// <returns>The panel active.</returns>
    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 打开当前界面
    /// </summary>
    /// <param name="beBackSelectChapter">If set to <c>true</c> be back select chapter.</param>
    public static void OpenPanel(bool beBackSelectChapter)
    {

        if (self == null) {
            Transform panelTF = UiMgr.self.GetPanel(panelName);
            self = panelTF.GetComponent<PanelTankUpdate>();
        }

        self.openPanel(beBackSelectChapter);
    }

    void Awake()
    {
        slideEventTrigger.setMoveAction(BtnLeft, BtnRight, BtnClickRole);
        AddEventListener(btnBack.gameObject, btnLeft.gameObject, btnRight.gameObject, btnUnLock.gameObject, btnUpLv.gameObject, btnMaxLevel.gameObject);
        SetControlPhoneBack();
    }

    void OnEnable()
    {
        // The model is not switched here; only the buttons, page points and properties are
        // refreshed for the current tank.
        showDetials(false);
        initPanelAni();
    }

    void OnDisable()
    {
        // Clears any open tips so they do not stay over the next panel.
        UiMgr.self.panelShowTips.HideAll();
    }

    void OnDestroy()
    {
        self = null;
    }

    void openPanel(bool beBackSelectChapter)
    {
        // SetActive(true) triggers OnEnable only when the object was inactive; if it is already
        // active, nothing is refreshed.
        this.beBackSelectChapter = beBackSelectChapter;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the three parts so the reveal starts from an empty panel.
    /// </summary>
    void initPanel()
    {
        propertyDetials.gameObject.SetActive(false);
        tanksBtnCntrl.gameObject.SetActive(false);
        btnBackTF.gameObject.SetActive(false);
    }

    private void initPanelAni()
    {
        canClick = false;
        initPanel();
        StartCoroutine(showInitPanelAni());
    }

    /// <summary>
    /// Timeline: details at 0 s, buttons and their animation at 0.3 s, the back button and clicks
    /// at 0.5 s.
    /// </summary>
    IEnumerator showInitPanelAni()
    {
        propertyDetials.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        
        tanksBtnCntrl.gameObject.SetActive(true);
        tanksBtnCntrl.showInitAni();

        yield return new WaitForSeconds(0.2f);
        btnBackTF.gameObject.SetActive(true);
        canClick = true;
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (!canClick) {
            return;
        }

        if (go == btnBack.gameObject) {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
            BtnBack();
        } else {
            // Every button other than Back plays the back sound too.
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
            if (go == btnLeft.gameObject) {
                BtnLeft();
            } else if (go == btnRight.gameObject) {
                BtnRight();
            } else if (go == btnUnLock.gameObject) {
                tanksBtnCntrl.BtnUnLock();
            } else if (go == btnUpLv.gameObject) {
                tanksBtnCntrl.BtnUpdateLV();
            } else if (go == btnMaxLevel.gameObject) {
                tanksBtnCntrl.BtnMaxLv();
            }
        }
    }

    public override void BtnBack()
    {
        // Ignored while the camera is moving in.
        if (PanelCarport.self.camerachange.cameraMoveType == CameraMoveType.MOVEIN) {
            return;
        }
        //page记录
        PageLog pg = new PageLog(PageEnum.Page_Btn, "返回", LogmentPathEnum.Path_SelectTank);
        Logment.self.setPageGoto(pg);
        gameObject.SetActive(false);
        // showproperty true makes PanelSelectTank skip the recommended-tank logic and keep the
        // current model.
        PanelSelectTank.OpenPanel(beBackSelectChapter, true, false);
        PanelCarport.self.setCameraMoveChange(CameraMoveType.MOVEOUT);
    }

    public void BtnLeft()
    {
        if (PanelCarport.self.camerachange.cameraMoveType == CameraMoveType.MOVEIN) {
            return;
        }
        if (!canClick) {
            return;
        }
        // Wraps from index 0 to MaxPlayer - 1; BtnRight wraps the other way.
        Data.self.curPlayerI--;
        if (Data.self.curPlayerI < 0) {
            Data.self.curPlayerI = Data.MaxPlayer - 1;
        }
        changeRoleShow(false);
    }

    public void BtnRight()
    {
        if (PanelCarport.self.camerachange.cameraMoveType == CameraMoveType.MOVEIN) {
            return;
        }
        if (!canClick) {
            return;
        }

        Data.self.curPlayerI++;
        if (Data.self.curPlayerI >= Data.MaxPlayer) {
            Data.self.curPlayerI = 0;
        }

        changeRoleShow(true);
    }

    public void BtnClickRole()
    {
        if (!canClick) {
            return;
        }

        PanelCarport.self.tankCarport.ShowSpecialAni();
    }

    public void showDetials(bool change)
    {
        // The model is switched only when called from the browse coroutine.
        if (change) {
            PanelCarport.self.tankCarport.ShowChangeRoles(Data.self.curPlayerI);
        }
        tanksBtnCntrl.showBtn(true);

        selectPoints.init(Data.self.curPlayerI, Data.MaxPlayer);
        propertyDetials.showDetials(RoleType.T_Tank, Data.self.curPlayerI);
    }

    private void changeRoleShow(bool right)
    {
        canClick = false;
        Data.self.SetSaveData();
        StartCoroutine(roleShowMoveAni(right));
    }

    /// <summary>
    /// Same exit, swap and entry order as the selection screen, but clicks come back 0.4 s after
    /// the entry move starts.
    /// </summary>
    IEnumerator roleShowMoveAni(bool right)
    {
        if (right) {
            PanelCarport.self.tankCarport.moveLeftOutRoles();
        } else {
            PanelCarport.self.tankCarport.moveRightOutRoles();
        }

        yield return new WaitForSeconds(0.3f);
        showDetials(true);

        if (right) {
            PanelCarport.self.tankCarport.moveRightInRoles();
        } else {
            PanelCarport.self.tankCarport.moveLeftInRoles();
        }
        yield return new WaitForSeconds(0.4f);
        canClick = true;
    }

}
