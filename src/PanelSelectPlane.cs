/*
 * Drives the plane selection screen: it picks or forces the current plane slot, shows that slot's
 * stats, page dots and action buttons, and routes button, swipe and tap input to browsing,
 * purchasing, side panels or starting a run. The current slot lives in Data.self.curFollowCI,
 * which this panel and PlaneBtnContrl both read, so each change here is followed by SetSaveData
 * and showDetials. OpenPanel finds the single instance through UiMgr and caches it in self, which
 * OnDestroy clears. canClick blocks input while the camera move or the slide animation runs, and
 * the camera callback or the coroutine sets it back to true.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelSelectPlane : PanelBase
{
    /// <summary>
    /// 面板名称
    /// </summary>
    private const string panelName = "PanelSelectPlane";

    /// <summary>
    /// 面板静态类
    /// </summary>
    public static PanelSelectPlane self;

    /// <summary>
    /// 数字图集
    /// </summary>
    public SpriteNumber powerNums;

    /// <summary>
    /// 属性组件
    /// </summary>
    public SortCompent sortCompent;

    /// <summary>
    /// 选择点
    /// </summary>
    public SelectPoint selectPoints;

    /// <summary>
    /// 按钮组件
    /// </summary>
    public PlaneBtnContrl planeBtnContrl;

    /// <summary>
    /// 滑动组件
    /// </summary>
    public SlideEventTrigger slideEventTrigger;

    /// <summary>
    /// 开始按钮组件
    /// </summary>
    public Transform btnStartTF;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button btnBack;

    /// <summary>
    /// 开始按钮
    /// </summary>
    public Button btnStart;

    /// <summary>
    /// 左边按钮
    /// </summary>
    public Button btnLeft;

    /// <summary>
    /// 右边按钮
    /// </summary>
    public Button btnRight;

    /// <summary>
    /// 寻宝按钮
    /// </summary>
    public Button btnFindTreasure;

    /// <summary>
    /// vip按钮
    /// </summary>
    public Button btnVip;

    /// <summary>
    /// 解锁按钮
    /// </summary>
    public Button btnUnLock;

    /// <summary>
    /// 修理按钮
    /// </summary>
    public Button btnRepair;

    /// <summary>
    /// 升级按钮
    /// </summary>
    public Button btnUpgrade;

    /// <summary>
    /// 月卡礼包按钮
    /// </summary>
    public Button btnMonth;

    /// <summary>
    /// 最大级按钮
    /// </summary>
    public Button btnMaxLevel;

    /// <summary>
    /// 看视频送钻石按钮
    /// </summary>
    public Button btnVideo;

    /// <summary>
    /// 开始按钮缩放
    /// </summary>
    private Vector3 initStartScale;

    /// <summary>
    /// 显示选择界面
    /// </summary>
    public bool showSelectChapter;

    /// <summary>
    /// 推荐角色
    /// </summary>
    private int pushRoleI = -1;

    public static bool bePanelActive()
    {
        // False when the panel was never fetched, was destroyed, or is hidden; PlaneBtnContrl uses
        // this to choose its button layout and which panel to refresh.
        if (PanelSelectPlane.self == null || PanelSelectPlane.self.gameObject.activeSelf == false)
        {
            return false;
        }
        return true;
    }

    public static void OpenPanel(bool showSelectChapter, bool showproperty, bool bebacktank)
    {
        if (self == null)
        {
            // Only the first call looks the panel up by name; later calls reuse the cached
            // instance until OnDestroy clears self.
            Transform panelTF = UiMgr.self.GetPanel(panelName);
            self = panelTF.GetComponent<PanelSelectPlane>();
        }
        self.openPanel(showSelectChapter, showproperty, bebacktank);

    }

    void Awake()
    {
        // Swipes share the arrow handlers, so they pass through the same canClick check and
        // wrap-around; a tap on the plane plays its special animation.
        slideEventTrigger.setMoveAction(BtnLeft, BtnRight, BtnClickRole);
        // Captured once here because OnEnable overwrites the live scale and needs the unscaled
        // value each time it runs.
        initStartScale = btnStartTF.localScale;
        AddEventListener(btnBack.gameObject, btnStart.gameObject, btnLeft.gameObject, btnRight.gameObject, btnFindTreasure.gameObject, btnVip.gameObject, btnUnLock.gameObject, btnRepair.gameObject, btnUpgrade.gameObject, btnMonth.gameObject, btnMaxLevel.gameObject, btnVideo.gameObject);
        SetControlPhoneBack();
    }

    private void OnEnable()
    {
        // 处理由于UI遮罩导致的按钮缩放不到（过大又隐藏）问题
        float screenRatio = Tool.GetScreen();
        // Below the 1.68 threshold the start button shrinks to 80% of its captured scale, e.g.
        // (1,1,1) becomes (0.8,0.8,0.8); otherwise it is restored, so repeated enables never
        // compound the shrink.
        if (screenRatio < 1.68f)
        {
            btnStartTF.localScale = initStartScale * 0.8f;
        }
        else
        {
            btnStartTF.localScale = initStartScale;
        }


        if (!PanelBuyMonth.BeShowBuyMonthGift)
        {
            btnMonth.gameObject.SetActive(false);
        }
        else
        {
            btnMonth.gameObject.SetActive(true);
        }

        // The null check lets a layout leave the treasure button unassigned.
        if (btnFindTreasure && InitSet.self.BeDisappearLottery)
        {
            btnFindTreasure.gameObject.SetActive(false);
        }
        else if (btnFindTreasure)
        {
            btnFindTreasure.gameObject.SetActive(true);
        }

        // The screen ad request runs on every enable, before the video button's visibility is set
        // from the ad switch.
        SDKManager.instance.OpenScreenAdvertisement((int)PushType.SelectVideoShow);
        //视频按钮显示于广告开关
        if (SDKManager.instance.GetADType(PushType.VideoShow))
        {
            btnVideo.gameObject.SetActive(true);
        }
        else
        {
            btnVideo.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Clearing the static reference makes the next OpenPanel fetch the panel again instead of
        // touching a destroyed object.
        self = null;
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="showSelectChapter"></param>
    public void openPanel(bool showSelectChapter, bool showproperty, bool bebacktank)
    {


        // Forced selection runs only when the panel is not opened for the property view; pushRoleI
        // is reset here and otherwise keeps its previous value.
        if (!showproperty)
        {
            //设置推荐的飞机
            int roleI = Constant.self.GetPushRole(RoleType.T_Plane, Data.self.savePassChapterI + 2);
            pushRoleI = -1;
            // GetPushRole's result is used minus one as a slot index, and -1 means no
            // recommendation. The recommended plane is forced only while its level is 0; e.g. a
            // return of 3 with _saveFollowC[2].level == 0 selects slot 2 and marks it for the
            // unlock hint in showDetials.
            if (roleI != -1 && (int)Data.self._saveFollowC[roleI - 1].level == 0)//找到推荐的飞机，只在该角色未解锁时强制选择
            {
                Data.self.curFollowCI = roleI - 1;//直接定位到该飞机
                Data.self.SetSaveData();

                pushRoleI = roleI - 1;//教学指引提示
            }
            else if (Data.self.beChangeRole2)
            {
                // Otherwise a pending beChangeRole2 flag switches once to the best plane and is
                // cleared, so later opens keep the current selection.
                int bestRoleI = Data.self.GetBestRole(RoleType.T_Plane);

                Data.self.beChangeRole2 = false;
                Data.self.curFollowCI = bestRoleI;
                Data.self.SetSaveData();

            }
        }

        transform.gameObject.SetActive(true);
        this.showSelectChapter = showSelectChapter;

        // The showroom starts with a normal camera move only if it was hidden; an already visible
        // showroom keeps its camera state.
        if (!PanelCarport.self.gameObject.activeSelf)
        {
            PanelCarport.self.gameObject.SetActive(true);
            PanelCarport.self.setCameraMoveChange(CameraMoveType.NOMAL, 1, null);
        }

        if (bebacktank)
        {
            // Coming back from the tank screen, input stays blocked until the quick camera move
            // ends; only then are the current plane's models shown, clicks re-enabled and the gift
            // push checked.
            PanelCarport.self.setCameraMoveChange(CameraMoveType.QUICK, 0, () =>
            {
                PanelCarport.self.planeCarport.ShowChangeRoles(Data.self.curFollowCI);
                canClick = true;

                ShowPushGift();
            });

            // Models are not redrawn here because the camera callback does that.
            showDetials(false);
            canClick = false;
        }
        else
        {
            // The property view keeps the models already shown; a plain open redraws them for the
            // current slot.
            showDetials(showproperty ? false : true);

            ShowPushGift();
            canClick = true;

        }

        // savePassChapterI is -1 before any chapter is passed, so on a first run the finger hint
        // points at the start button.
        if (Data.self.savePassChapterI + 1 == 0)
        {
            PanelTeach.self.SetFreeTeach(btnStartTF, Vector3.zero, true, TeachFingerDic.F_LeftDown);
        }


    }


    /// <summary>
    /// 退出界面
    /// </summary>
    public void exitPanel()
    {
        transform.gameObject.SetActive(false);
    }



    /// <summary>
    /// 显示详细属性
    /// </summary>
    public void showDetials(bool change)
    {
        sortCompent.showSort(RoleType.T_Plane, Data.self.curFollowCI);
        if (change)
        {
            PanelCarport.self.planeCarport.ShowChangeRoles(Data.self.curFollowCI);
        }

        // Page dots mark the current slot out of Data.MaxFollowC.
        selectPoints.init(Data.self.curFollowCI, Data.MaxFollowC);
        planeBtnContrl.showBtn(false);


        // After the first chapter, the unlock button is hinted only while the recommended plane is
        // shown; any other plane clears the hint.
        if (Data.self.savePassChapterI + 1 > 0)
        {
            if (pushRoleI == Data.self.curFollowCI)
            {
                PanelTeach.self.SetFreeTeach(planeBtnContrl.btnUnLockTF.transform, Vector3.zero, true, TeachFingerDic.F_LeftDown);
            }
            else
            {
                PanelTeach.self.SetFreeTeach(null, Vector3.zero, false, TeachFingerDic.F_LeftDown);
            }


        }
    }



    /// <summary>
    /// 按钮点击方法
    /// </summary>
    /// <param name="go"></param>
    protected override void OnButtonClick(GameObject go)
    {
        // Every button is ignored while canClick is false during a camera move or slide animation.
        if (!canClick)
        {
            return;
        }

        if (go == btnStart.gameObject)
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Click);
            BtnStart(true);
        }
        else
        {
            // Every button except start plays the back sound before its action runs.
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
            if (go == btnBack.gameObject)
            {
                BtnBack();
            }
            else if (go == btnLeft.gameObject)
            {
                BtnLeft();
            }
            else if (go == btnRight.gameObject)
            {
                BtnRight();
            }
            else if (go == btnFindTreasure.gameObject)
            {
                BtnFindTreasure();
            }
            else if (go == btnUnLock.gameObject)
            {
                planeBtnContrl.BtnUnLock();
            }
            else if (go == btnRepair.gameObject)
            {
                planeBtnContrl.BtnRepair();
            }
            else if (go == btnUpgrade.gameObject)
            {
                planeBtnContrl.BtnLoadProperty();
            }
            else if (go == btnVip.gameObject)
            {
                BtnVip();
            }
            else if (go == btnMaxLevel.gameObject)
            {
                planeBtnContrl.BtnMaxLevel();
            }
            else if (go == btnMonth.gameObject)
            {
                PageLog _log = new PageLog(PageEnum.Page_Btn, "尊贵礼包", LogmentPathEnum.Path_Month);
                Logment.self.setPageGoto(_log);

                PanelBuyMonth.OpenPanel(false);
            }
            else if (go == btnVideo.gameObject)
            {
                GetVideoAward();
            }
        }
    }

    /// <summary>
    /// 视频按钮点击事件
    /// </summary>
    public void GetVideoAward()
    {
        // On success VideoCallBack grants the reward; on failure VideoFailueCallBack tells the
        // player why.
        SDKManager.instance.OnVideoGiftPackgeClick(-2, VideoCallBack, VideoFailueCallBack);
    }

    /// <summary>
    /// 视频播放成功返回给10个钻石
    /// </summary>
    public void VideoCallBack()
    {
        //获得10个钻石
        Data.self.upateGameSaveData(Constant.T_IitemType.Diamonds, 10);
        UiMgr.self.panelShowTips.ShowWordTips("获得10个钻石");

    }

    /// <summary>
    /// 视频播放失败回调函数
    /// </summary>
    public void VideoFailueCallBack()
    {
        // The limit result code gets a come-back-tomorrow message; any other failure gets a
        // generic retry message.
        if (SDKManager.instance.adResType == AdPlayResultCode.LIMIT)
        {
            UiMgr.self.panelShowTips.ShowWordTips("今日视频已经看完了，明天再看吧");
        }
        else
        {
            UiMgr.self.panelShowTips.ShowWordTips("视频加载失败，请稍后再试！");
        }
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public override void BtnBack()
    {

        // The back step is logged only on the path that returns to the tank screen, matching the
        // start logging in BtnStart.
        if (!showSelectChapter)
        {
            PageLog _log = new PageLog(PageEnum.Page_Btn, "返回", LogmentPathEnum.Path_SelectTank);
            Logment.self.setPageGoto(_log);
        }

        exitPanel();

        if (showSelectChapter)
        {
            //确保选择有解锁的飞机。否则初始化一架
            if ((int)Data.self._saveFollowC[Data.self.curFollowCI].level <= 0)
            {
                // A slot with level 0 or below must not reach chapter select, so GetRoleILock
                // supplies a replacement before that screen opens.
                Data.self.curFollowCI = Data.self.GetRoleILock(RoleType.T_Plane);
            }
            PanelSelectChapter.OpenPanel(false, false, false);
            PanelCarport.self.gameObject.SetActive(false);
        }
        else
        {
            PanelSelectTank.OpenPanel(false, false, true);
        }
    }


    /// <summary>
    /// 开始按钮
    /// </summary>
    public void BtnStart(bool showTip)
    {

        // 第一次进入临时教学
        PanelTeach.self.SetFreeTeach(null, Vector3.zero, false, TeachFingerDic.F_LeftDown);
        //当角色未解锁时，购买角色界面并且关闭界面直接进入游戏
        if (showTip && (int)Data.self._saveFollowC[Data.self.curFollowCI].level <= 0)
        {

            // With showTip false this lock check is skipped. On the checked channel or with
            // bePopRole off, the selection jumps to slot 0 with a slide and a not-purchased tip;
            // otherwise the buy popup opens for the locked plane. Either way the run does not
            // start.
            if (AldeniaManager.self.JudgeChannel() || AldeniaManager.self.bePopRole == false)
            {///当渠道为100商店时,或者开关为假，则显示需要解锁角色
                Data.self.curFollowCI = 0;
                changeRoleShow(true);
                UiMgr.self.panelShowTips.ShowWordTips("角色尚未购买！");
            }
            else
            {
                PanelBuyRoleTips.OpenPanel(RoleType.T_Plane, Data.self.curFollowCI);
            }
            return;
        }

        if (!showSelectChapter)
        {
            PageLog _log = new PageLog(PageEnum.Page_Btn, "开始", LogmentPathEnum.Path_SelectChapter);
            Logment.self.setPageGoto(_log);
        }

        exitPanel();
        // The panel hides, game data loads with showSelectChapter passed on, and then the showroom
        // is hidden.
        UiMgr.self.loadGameData(showSelectChapter, false);

        PanelCarport.self.gameObject.SetActive(false);

    }

    /// <summary>
    /// 向左按钮
    /// </summary>
    public void BtnLeft()
    {
        if (!canClick)
        {
            return;
        }
        // The decrement wraps: with MaxFollowC of 5, slot 0 becomes 4. canClick is checked again
        // here because swipes call this directly.
        Data.self.curFollowCI--;
        if (Data.self.curFollowCI < 0)
        {
            Data.self.curFollowCI = Data.MaxFollowC - 1;
        }

        changeRoleShow(false);
    }

    /// <summary>
    /// 向右按钮
    /// </summary>
    public void BtnRight()
    {
        if (!canClick)
        {
            return;
        }
        // The increment wraps from MaxFollowC - 1 back to 0.
        Data.self.curFollowCI++;
        if (Data.self.curFollowCI >= Data.MaxFollowC)
        {
            Data.self.curFollowCI = 0;
        }

        changeRoleShow(true);
    }

    /// <summary>
    /// 寻宝按钮
    /// </summary>
    public void BtnFindTreasure()
    {
        PageLog _log = new PageLog(PageEnum.Page_Btn, "寻宝", LogmentPathEnum.Path_Lucky);
        Logment.self.setPageGoto(_log);

        PanelLucky.OpenPanel();
    }

    /// <summary>
    /// vip按钮
    /// </summary>
    public void BtnVip()
    {
        PageLog _log = new PageLog(PageEnum.Page_Btn, "VIP", LogmentPathEnum.Path_Vip);
        Logment.self.setPageGoto(_log);

        PanelVip.OpenPanel(false);
    }

    public void BtnClickRole()
    {
        if (!canClick)
        {
            return;
        }

        PanelCarport.self.planeCarport.ShowSpecialAni();
    }


    /// <summary>
    /// 改变角色展示
    /// </summary>
    private void changeRoleShow(bool right)
    {
        // Input is locked and the new slot saved before the animation, so a second press cannot
        // start an overlapping slide.
        canClick = false;
        Data.self.SetSaveData();
        StartCoroutine(roleShowMoveAni(right));
    }

    /// <summary>
    /// 飞机切换动画
    /// </summary>
    /// <returns>The show move.</returns>
    private IEnumerator roleShowMoveAni(bool right)
    {

        // true slides the old models out to the left and the new ones in from the right; false
        // mirrors that.
        if (right)
        {
            PanelCarport.self.planeCarport.moveLeftOutRoles();
        }
        else
        {
            PanelCarport.self.planeCarport.moveRightOutRoles();
        }

        yield return new WaitForSeconds(0.3f);

        // Details and models switch to the new slot at the 0.3 s midpoint while the old models are
        // off screen; clicks come back 0.4 s later, 0.7 s after the press.
        showDetials(true);

        if (right)
        {
            PanelCarport.self.planeCarport.moveRightInRoles();
        }
        else
        {
            PanelCarport.self.planeCarport.moveLeftInRoles();
        }

        yield return new WaitForSeconds(0.4f);

        canClick = true;
    }

    #region 礼包模块
    /// <summary>
    /// 显示推送礼包。在飞机选择界面显示礼包
    /// </summary>
    private void ShowPushGift()
    {
        if (ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_SelectPlane))
        {
        }
    }
    #endregion
}
