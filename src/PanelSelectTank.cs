/*
 * Drives the tank selection screen shown over the carport scene: it chooses the current tank, lets
 * the player browse with buttons or swipes, and sends start, back and shop buttons on to other
 * panels. OpenPanel fetches the panel from UiMgr once and caches it in self; openPanel may then
 * force a recommended or best tank, activate PanelCarport, and either run a quick camera move or
 * show the details at once. Browsing changes Data.self.curPlayerI, saves it and runs a coroutine
 * that moves the carport holder out, refreshes the details and moves it back in. canClick holds
 * off input while the panel opens and while animations play.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class PanelSelectTank : PanelBase
{
    /// <summary>
    /// Key passed to UiMgr.GetPanel to find this panel.
    /// </summary>
    private const string panelName = "PanelSelectTank";

    /// <summary>
    /// 单例 ：）
    /// </summary>
    public static PanelSelectTank self;

    public SpriteNumber powerNums;//武力值
    public SortCompent sortCompent;
    public TanksBtnCntrl tanksBtnContrl;
    public SelectPoint selectPoints;
    public SlideEventTrigger slideEventTrigger;

    public Transform btnStartTF;//按钮尺寸获取
    public Button btnBack;
    public Button btnStart;
    public Button btnLeft;
    public Button btnRight;
    public Button btnFindTreasure;
    public Button btnVip;
    public Button btnUnLock;
    public Button btnRepair;
    public Button btnUpgrade;
    public Button btnMonth;
    public Button btnMaxLevel;
    public Button btnVideo;

    /// <summary>
    /// True when opened from chapter select; decides whether Back and Start return there or go on
    /// to the main menu or plane selection.
    /// </summary>
    [NonSerialized]
    public bool showSelectChapter;
    /// <summary>
    /// Recommended tank index from the last openPanel without properties, -1 for none; showDetials
    /// points the unlock tutorial at it while it is selected.
    /// </summary>
    int pushRoleI = -1;//推荐角色i
    /// <summary>
    /// Start button scale read in Awake; OnEnable scales from it, so repeated enables do not
    /// compound the shrink.
    /// </summary>
    private Vector3 initStartScale;//开始按钮的初始尺寸
    private bool showVip = false;



    /// <summary>
    /// 临时方法：判断面板是否已经打开，打开就不做任何操作
    /// </summary>
    /// <returns>The panel active.</returns>
    public static bool bePanelActive()
    {
        // False both before the first OpenPanel and after destruction, since OnDestroy clears
        // self.
        if (self == null || !self.gameObject.activeSelf) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 打开并初始化坦克选择界面
    /// </summary>
    /// <param name="showproperty">If set to <c>true</c> 是否展示属性.</param>
    /// <param name="bebackplane">If set to <c>true</c> 是否是返回飞机界面.</param>
    public static void OpenPanel(bool showSelectChapter, bool showproperty, bool bebackplane)
    {

        // Looks the panel up only while no instance is cached; later calls reuse self.
        if (self == null) {
            Transform panelTF = UiMgr.self.GetPanel(panelName);
            self = panelTF.GetComponent<PanelSelectTank>();
        }

        self.openPanel(showSelectChapter, showproperty, bebackplane);
    }

    void Awake()
    {
        // Swipes call the same left, right and click handlers as the buttons, so they share the
        // canClick checks.
        slideEventTrigger.setMoveAction(BtnLeft, BtnRight, BtnClickRole);
        initStartScale = btnStartTF.localScale;
        AddEventListener(btnBack.gameObject, btnStart.gameObject, btnLeft.gameObject, btnRight.gameObject, btnFindTreasure.gameObject,
            btnVip.gameObject, btnUnLock.gameObject, btnRepair.gameObject, btnUpgrade.gameObject, btnMonth.gameObject, btnMaxLevel.gameObject, btnVideo.gameObject);
        SetControlPhoneBack();
    }

    void OnEnable()
    {
        // Clicks stay off until openPanel enables them, either at once or 0.8 s after the quick
        // camera move.
        canClick = false;
        float screenRatio = Tool.GetScreen();
        // Below a ratio of 1.68 the start button shrinks to 80% of its initial scale; at 1.5 a
        // scale of 1 becomes 0.8.
        if (screenRatio < 1.68) {
            btnStartTF.localScale = initStartScale * 0.8f;
        } else {
            btnStartTF.localScale = initStartScale;
        }

        if (!PanelBuyMonth.BeShowBuyMonthGift) {
            btnMonth.gameObject.SetActive(false);
        } else {
            btnMonth.gameObject.SetActive(true);
        }

        // Null-checked because the treasure button may be unassigned; it is hidden while the
        // lottery is switched off.
        if (btnFindTreasure && InitSet.self.BeDisappearLottery) {
            btnFindTreasure.gameObject.SetActive(false);
        } else if (btnFindTreasure) {
            btnFindTreasure.gameObject.SetActive(true);
        }
        SDKManager.instance.OpenScreenAdvertisement(3);

        // The video button shows only when the SDK reports an ad for CarShow.
        if (SDKManager.instance.GetADType(PushType.CarShow)) {
            btnVideo.gameObject.SetActive(true);
        } else {
            btnVideo.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // Clears the static instance so the next OpenPanel fetches the panel again.
        self = null;
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="showproperty">If set to <c>true</c> 是否展示属性.</param>
    /// <param name="bebackplane">If set to <c>true</c> 是否是返回飞机界面.</param>
    public void openPanel(bool showSelectChapter,bool showproperty, bool bebackplane)
    {
        gameObject.SetActive(true);
        // With properties hidden, the recommended tank is checked first and the forced pick comes
        // second.
        if (!showproperty) {
            // GetPushRole's result is treated as one-based: 3 checks _savePlayers[2], and if that
            // tank's level is 0, tank 2 becomes both current and pushRoleI.
            int roleI = Constant.self.GetPushRole(RoleType.T_Tank, Data.self.savePassChapterI + 2);
            pushRoleI = -1;

            if (roleI != -1 && Data.self._savePlayers[roleI - 1].level == 0) {
                pushRoleI = roleI - 1;
                Data.self.curPlayerI = roleI - 1;
                Data.self.SetSaveData();
            } else if (Data.self.beChangeRole1) {
                //如果是强制引导，需要进行强制选定
                Data.self.curPlayerI = Data.self.GetBestRole(RoleType.T_Tank);
                // The forced pick happens once; the flag is cleared and saved with the new choice.
                Data.self.beChangeRole1 = false;
                Data.self.SetSaveData();
            }
        }
        this.showSelectChapter = showSelectChapter;
        // The carport scene is started with a normal camera move only if it is not already
        // running.
        if (!PanelCarport.self.gameObject.activeSelf) {
            PanelCarport.self.gameObject.SetActive(true);
            PanelCarport.self.setCameraMoveChange(CameraMoveType.NOMAL);
        }
        
        // showDetials(false) runs at once and leaves the model unchanged; the callback of the
        // quick camera move switches the model, drops in tanks 5 and 6, and enables clicks and the
        // gift prompt 0.8 s later.
        if (bebackplane) {
            PanelCarport.self.setCameraMoveChange(CameraMoveType.QUICK, 1, () => {
                PanelCarport.self.tankCarport.ShowChangeRoles(Data.self.curPlayerI);
                if (Data.self.curPlayerI == 5 || Data.self.curPlayerI == 6) {
                    PanelCarport.self.tankCarport.moveRightInRoles();
                }
                Tool.SetCoroutine(this, () => {
                    canClick = true;
                    ShowPushGift();
                }, 0.8f);
            });
            showDetials(false);
        } else {
            // i is 0 when properties are shown, so the model is switched only when properties are
            // hidden: in effect showDetials(!showproperty).
            int i;
            if (showproperty) {
                i = 0;
            } else {
                i = 1;
            }

            showDetials(i != 0);
            canClick = true;
            // The drop-in for tanks 5 and 6 runs only on the path where the model was just
            // switched.
            if (Data.self.curPlayerI == 5 || Data.self.curPlayerI == 6) {
                if (!showproperty) {
                    PanelCarport.self.tankCarport.moveRightInRoles();
                }
            }
           
            ShowPushGift();
        }
        // savePassChapterI of -1, before any chapter is cleared, points the tutorial at the start
        // button; showDetials handles the other progress values.
        if (Data.self.savePassChapterI + 1 == 0) {
            PanelTeach.self.SetFreeTeach(btnStartTF, Vector3.zero, true);
        }
    }

    public void exitPanel()
    {
        this.gameObject.SetActive(false);
    }

    public void showDetials(bool change)
    {
        sortCompent.showSort(RoleType.T_Tank, Data.self.curPlayerI);
        if (change) {
            PanelCarport.self.tankCarport.ShowChangeRoles(Data.self.curPlayerI);
        }

        tanksBtnContrl.showBtn(false);

        selectPoints.init(Data.self.curPlayerI, Data.MaxPlayer);

        // Once a chapter is cleared, the tutorial points at the unlock button only while the
        // recommended tank is selected, and is cleared for any other tank.
        if (Data.self.savePassChapterI + 1 > 0) {
            if (pushRoleI == Data.self.curPlayerI) {
                PanelTeach.self.SetFreeTeach(tanksBtnContrl.btnUnLockTF.transform, Vector3.zero, true);
            } else {
                PanelTeach.self.SetFreeTeach(null, Vector3.zero, false);
            }
        }
    }
    
    protected override void OnButtonClick(GameObject go)
    {
        if (!canClick) {
            return;
        }

        // Start plays the click sound, and every other button plays the back sound before being
        // dispatched.
        if (go == btnStart.gameObject) {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Click);
            BtnStart(true);
        } else {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
            if (go == btnBack.gameObject) {
                BtnBack();
            } else if (go == btnLeft.gameObject) {
                BtnLeft();
            } else if (go == btnRight.gameObject) {
                BtnRight();
            } else if (go == btnFindTreasure.gameObject) {
                BtnFindTreasure();
            } else if (go == btnUnLock.gameObject) {
                tanksBtnContrl.BtnUnLock();
            } else if (go == btnRepair.gameObject) {
                tanksBtnContrl.BtnRepair();
            } else if (go == btnUpgrade.gameObject) {
                tanksBtnContrl.BtnLoadProperty();
            } else if (go == btnVip.gameObject) {
                BtnVip();
            } else if (go == btnMaxLevel.gameObject) {
                tanksBtnContrl.BtnMaxLv();
            } else if (go == btnMonth.gameObject) {
                PageLog pg = new PageLog(PageEnum.Page_Btn, "尊贵礼包", LogmentPathEnum.Path_Month);
                Logment.self.setPageGoto(pg);
                PanelBuyMonth.OpenPanel(false);
            }else if(go == btnVideo.gameObject) {
                GetVideoAward();
            }
        } 
    }


    //获得视频奖励
    public void GetVideoAward()
    {
        SDKManager.instance.OnVideoGiftPackgeClick(-1, VideoCallBack, VideoFailueCallBack);
    }

    public void VideoCallBack()
    {
        // A watched video grants 10 diamonds and shows a matching tip.
        Data.self.upateGameSaveData(Constant.T_IitemType.Diamonds, 10);
        UiMgr.self.panelShowTips.ShowWordTips("获得10个钻石");
    }

    public void VideoFailueCallBack()
    {
        // PLAY_SIZELIMIT gets the daily-limit message, and any other result the generic load
        // failure message.
        if (SDKManager.instance.adResType == AdPlayResultCode.PLAY_SIZELIMIT) {
            UiMgr.self.panelShowTips.ShowWordTips("今日视频已经看完了，明天再看吧");
        } else {
            UiMgr.self.panelShowTips.ShowWordTips("视频加载失败，请稍后再试！");
        }
    }

    public override void BtnBack()
    {
        exitPanel();
        if (showSelectChapter) { //表示从关卡选择界面跳转过来
            // Before going back to chapter select, an unowned current tank (level 0 or below) is
            // replaced by GetRoleILock's choice; the carport is hidden on both paths.
            if (Data.self._savePlayers[Data.self.curPlayerI].level <= 0) {
                Data.self.curPlayerI = Data.self.GetRoleILock(RoleType.T_Tank);
            }
            PanelSelectChapter.OpenPanel(false, false, false);
        } else {
            PanelMainMenu.OpenPanel();
        }
        PanelCarport.self.gameObject.SetActive(false);
        
    }

    /// <summary>
    /// 点击开始
    /// </summary>
    /// <param name="showTip">If set to <c>true</c> 是否弹出尚未购买弹层.</param>
    public void BtnStart(bool showTip)
    {
        PanelTeach.self.SetFreeTeach(null, Vector3.zero, false);
        // An unowned tank either resets to tank 0 with a browse animation and tip, or opens the
        // purchase prompt, depending on the channel check and bePopRole.
        if (showTip && Data.self._savePlayers[Data.self.curPlayerI].level <= 0) {
            //角色尚未购买
            if (AldeniaManager.self.JudgeChannel() ||
                !AldeniaManager.self.bePopRole) {
                Data.self.curPlayerI = 0;
                changeRoleShow(true);
                UiMgr.self.panelShowTips.ShowWordTips("角色尚未购买！");
            } else {
                PanelBuyRoleTips.OpenPanel(RoleType.T_Tank, Data.self.curPlayerI);
            }
        } else {//可进入游戏
            if (!showSelectChapter) {//page 介入
                     PageLog pg = new PageLog(PageEnum.Page_Btn, "开始", LogmentPathEnum.Path_SelectPlane);
                Logment.self.setPageGoto(pg);
            }

            exitPanel();
            // Chapter select hides the carport, while the plane selection path leaves it active.
            if (showSelectChapter) {
                PanelSelectChapter.OpenPanel(showSelectChapter, false, false);
                PanelCarport.self.gameObject.SetActive(false);
            } else {
                PanelSelectPlane.OpenPanel(false, false, true);
            }
        }
    }

    public void BtnLeft()
    {
        if (!canClick) {
            return;
        }
        // Wraps from index 0 to MaxPlayer - 1.
        Data.self.curPlayerI--;
        if (Data.self.curPlayerI < 0) {
            Data.self.curPlayerI = Data.MaxPlayer - 1;
        }
        changeRoleShow(false);
    }

    public void BtnRight()
    {
        if (!canClick) {
            return;
        }

        // Wraps from MaxPlayer - 1 back to 0.
        Data.self.curPlayerI++;
        if (Data.self.curPlayerI >= Data.MaxPlayer) {
            Data.self.curPlayerI = 0;
        }
        changeRoleShow(true);
    }

    public void BtnFindTreasure()
    {
        PageLog pg = new PageLog(PageEnum.Page_Btn, "寻宝", LogmentPathEnum.Path_Lucky);
        Logment.self.setPageGoto(pg);
        PanelLucky.OpenPanel();
    }

    public void BtnVip()
    {
        PageLog pg = new PageLog(PageEnum.Page_Btn, "VIP", LogmentPathEnum.Path_Vip);
        Logment.self.setPageGoto(pg);
        PanelVip.OpenPanel(false);
    }

    public void BtnClickRole()
    {
        if (!canClick) {
            return;
        }
        PanelCarport.self.tankCarport.ShowSpecialAni();
    }

    private void changeRoleShow(bool right)
    {
        // Input is blocked and the new index saved before the animation starts.
        canClick = false;
        Data.self.SetSaveData();
        StartCoroutine(roleShowMoveAni(right));
    }

    IEnumerator roleShowMoveAni(bool right)
    {
        // Browsing right exits through the left corner and re-enters from the right; browsing left
        // does the reverse.
        if (right) {
            PanelCarport.self.tankCarport.moveLeftOutRoles();
        } else {
            PanelCarport.self.tankCarport.moveRightOutRoles();
        }

        // The model and details are swapped 0.3 s after the exit move starts.
        yield return new WaitForSeconds(0.3f);
        
        ///展示角色UI面板
        
        showDetials(true);

        if (right) {
            PanelCarport.self.tankCarport.moveRightInRoles();
        } else {
            PanelCarport.self.tankCarport.moveLeftInRoles();
        }

        // Clicks come back 0.8 s after the entry move starts.
        yield return new WaitForSeconds(0.8f);
        canClick = true;
    }

    //展示推送礼包
    private void ShowPushGift() {
        ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_SelectTank);
    }
}
