/*
 * Runs the chapter-selection hub. OpenPanel resolves the single instance, and openPanel activates
 * it and uses tutorial state and InitSet flags to decide which of the red-packet, endless and
 * battle-mode buttons show and whether a tutorial is started. Only when no tutorial panel ends up
 * active does it open a goal panel chosen by the caller's flags, or else try a pushed gift box.
 * Clicks go through OnButtonClick, gated by canClick, to handlers that log a page event and open
 * other panels. Tank and plane selection first route through purchase panels when the carport gift
 * flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using static Constant;
using DG.Tweening;

public class PanelSelectChapter : PanelBase
{

    //structs------------------------------
    [System.Serializable]
    public class ChapterBtnType
    {
        public ChapterTargetType targetType;
        public Sprite[] chapterImg;
    }

    //properties------------------------------

    //command------------------------------
    private const string panelName = "PanelSelectChapter";
    public static PanelSelectChapter self;
    [Header("Target")]
    public Transform btnStartTF;
    public ChaptersMap chapterMap;
    public Transform btnYSQTF;
    public ChapterBtnType[] chapterImgType;
    /// <summary>
    /// Static, so it outlives panel instances. ShowPushGift reads it and then sets it back to true,
    /// so a caller that sets it to false suppresses only the next push attempt.
    /// </summary>
    public static bool bePushGift = true;
    //component------------------------------
    public Button btnStart;
    public Button btnBack;
    public Button btnTank;
    public Button btnPlane;
    public Button btnLeft;
    public Button btnRight;
    public Button btnFindTreasure;
    public Button btnVip;
    public Button btnGift;
    public Button btnWuJin;
    public Button btnFlowerExchange;
    public Button btnBattleMode;
    public Button btnVideo;
    public GameObject btnBattleEffect;
    public GameObject btnBattleTWEffect;
    /// <summary>
    /// Captured in Awake as the battle-mode button's resting position. openPanel restores it before
    /// any entrance animation, so the animation always starts from the same place.
    /// </summary>
    private RectTransform btnBattleModeTF;
    private Vector3 initPos;
    /// <summary>
    /// Set when the battle-mode tutorial starts from openPanel.
    /// </summary>
    private bool beShowBattleModeTeach;
    //functions------------------------------
    #region Action
    #region Open
    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf) return false;
        else return true;
    }

    /// <summary>
    /// Lazily resolves the instance. The flags choose which goal panel openPanel shows, provided no
    /// tutorial is active.
    /// </summary>
    public static void OpenPanel(bool beShowGoal, bool beShowEndlessGoal,bool beShowPkGoal = false)
    {
        if (self == null)
        {
            Transform panelTF = UiMgr.self.GetPanel(panelName);
            self = panelTF.GetComponent<PanelSelectChapter>();
        }

        self.openPanel(beShowGoal, beShowEndlessGoal, beShowPkGoal);
    }
    #endregion

    private void Awake()
    {
        // Assigns the instance itself and reparents under the UI canvas with worldPositionStays
        // false, so the panel keeps its local layout.
        self = this;
        transform.SetParent(UiMgr.self.uiCanvas.transform, false);
        SetControlPhoneBack();
        AddEventListener(new GameObject[] { btnStart.gameObject,btnBack.gameObject,btnTank.gameObject,btnPlane.gameObject,btnLeft.gameObject,btnRight.gameObject,
            btnFindTreasure.gameObject,btnVip.gameObject,btnGift.gameObject,btnWuJin.gameObject,btnFlowerExchange.gameObject,btnBattleMode.gameObject,btnVideo.gameObject});

        // Decided once in Awake, so the flower exchange button reflects beLaborDay as it was when
        // the panel was created.
        btnFlowerExchange.gameObject.SetActive(AldeniaManager.self.beLaborDay);

        btnBattleModeTF = btnBattleMode.GetComponent<RectTransform>();
        // Resting position recorded before any tween can move the button.
        initPos = new Vector3(btnBattleModeTF.anchoredPosition3D.x, btnBattleModeTF.anchoredPosition3D.y, btnBattleModeTF.anchoredPosition3D.z);
    }

    private void OnEnable()
    {
        // The Unity object test also fails for a destroyed or unassigned button. In that case
        // neither branch touches it.
        if (btnFindTreasure && InitSet.self.BeDisappearLottery)
        {
            btnFindTreasure.gameObject.SetActive(false);
        }
        else if (btnFindTreasure)
        {
            btnFindTreasure.gameObject.SetActive(true);
        }
        // The card-use flags are cleared every time the hub is shown.
        Data.self.beUseCardAddCoin = false;
        Data.self.beUseCardShield = false;
        Data.self.beUseCardAddTime = false;

        btnBattleEffect.SetActive(false);

        // The screen ad request and the video button's visibility are re-evaluated on each enable,
        // using the ChestResult ad type.
        SDKManager.instance.OpenScreenAdvertisement((int)PushType.selectCapter);
        if (SDKManager.instance.GetADType(PushType.ChestResult))
        {
            btnVideo.gameObject.SetActive(true);
            
        }
        else
        {
            btnVideo.gameObject.SetActive(false);

        }
    }

    void OnDestroy()
    {
        self = null;
    }

    #region 视频按钮
    /// <summary>
    /// Requests a rewarded video. On success VideoCallBack adds 10 diamonds through
    /// upateGameSaveData and shows a tip; on failure VideoFailueCallBack shows a message.
    /// </summary>
    public void GetVideoAward()
    {
        //播放视频，回调中需要直接更新身上的钻石数量
        SDKManager.instance.OnVideoGiftPackgeClick(-3, VideoCallBack, VideoFailueCallBack);


    }
    public void VideoCallBack()
    {
        Data.self.upateGameSaveData(T_IitemType.Diamonds, 10);
        UiMgr.self.panelShowTips.ShowWordTips("获得10个钻石");
    }
    public void VideoFailueCallBack()
    {
        // An adResType of ADPlayED selects the daily-limit message; any other result selects the
        // load-failure message.
        if (SDKManager.instance.adResType == AdPlayResultCode.ADPlayED)
        {
            UiMgr.self.panelShowTips.ShowWordTips("今日视频已经看完了，明天再看吧");
        }
        else
        {
            UiMgr.self.panelShowTips.ShowWordTips("视频加载失败，请稍后再试！");
        }
    }

    #endregion
    public void openPanel(bool beShowGoal, bool beShowEndlessGoal,bool beShowPKGoal = false)
    {
        gameObject.SetActive(true);

        // Holds only when savePassChapterI is -1, so the next chapter index is 0. In that case the
        // free tutorial finger points at the start button.
        if (Data.self.savePassChapterI + 1 == 0)
        {
            PanelTeach.self.SetFreeTeach(btnStartTF,Vector3.zero, true, TeachFingerDic.F_LeftDown);
        }

        // The red-packet button shows once its tutorial is over. Otherwise it stays hidden while
        // its tutorial opens with the next chapter index.
        if (btnYSQTF.GetComponent<BtnYSQ>().beShowYSQBtn)
        {
            if (TeachMgr.self.CheckTeachOver(TeachEnum.Teach_YSQ))
            {
                btnYSQTF.gameObject.SetActive(true);
            }
            else
            {
                btnYSQTF.gameObject.SetActive(false);
                PanelTeach.OpenPanel(TeachEnum.Teach_YSQ, btnYSQTF, Data.self.savePassChapterI + 1);

            }
        }
        else
        {
            btnYSQTF.gameObject.SetActive(false);
        }

        if (InitSet.self.beDisappearEndLess)
        {
            btnWuJin.gameObject.SetActive(false);
        }
        else
        {
            // The endless button is hidden first. The endless tutorial is attempted only when no
            // tutorial panel is already active, thanks to short-circuit evaluation. The button
            // shows if that attempt succeeds, if all chapters are passed, or if the tutorial was
            // finished before. The third argument is 1 while savePassChapterI is below 6 and 7
            // otherwise; for example, 3 gives 1.
            btnWuJin.gameObject.SetActive(false);
            if ((!PanelTeach.bePanelActive() && PanelTeach.OpenPanel(TeachEnum.Teach_EndLess, btnWuJin.transform, Data.self.savePassChapterI < 6 ? 1 : 7)) || InitSet.self.passAllChapter)
            {
                btnWuJin.gameObject.SetActive(true);
            }
            else if (TeachMgr.self.CheckTeachOver(TeachEnum.Teach_EndLess))
            {
                btnWuJin.gameObject.SetActive(true);
            }
        }

        btnBattleMode.gameObject.SetActive(false);
        // Clicks are re-enabled on every open and are blocked again below only if the battle-mode
        // entrance plays.
        canClick = true;
        btnBattleModeTF.anchoredPosition3D = initPos;
        // Same pattern as the endless button, with a threshold of 3 that picks 1 or 4. When this
        // call starts the tutorial, the button shows, clicks lock, and SetShowBattleMode plays its
        // entrance.
        if (!PanelTeach.bePanelActive() && PanelTeach.OpenPanel(TeachEnum.教学_对战模式, btnBattleMode.transform, Data.self.savePassChapterI < 3 ? 1 : 4))
        {
            btnBattleMode.gameObject.SetActive(true);
            beShowBattleModeTeach = true;
            canClick = false;
            SetShowBattleMode();
        }
        else if (InitSet.self.passAllChapter || TeachMgr.self.CheckTeachOver(TeachEnum.教学_对战模式))
        {
            btnBattleMode.gameObject.SetActive(true);
        }

        // Checked after the tutorial attempts above. The priority is the chapter goal, then the
        // endless goal, then the PK goal, and the gift push only when none was requested.
        if (!PanelTeach.bePanelActive())
        {
            if (beShowGoal)
            {
                // Opens the goal for the next chapter, savePassChapterI + 1.
                PanelLevelGoal.OpenPanel(Data.self.savePassChapterI + 1);
            }
            else if (beShowEndlessGoal)
            {
                PanelLevelGoalEndLess.OpenPanel();
            }
            else if (beShowPKGoal)
            {
                PanelBattlePKGoal.OpenPanel();
            }
            else
                ShowPushGift();
        }

    }

    public void exitPanel()
    {
        gameObject.SetActive(false);
    }
    #endregion
    #region Click Function
    protected override void OnButtonClick(GameObject go)
    {
        if (!canClick) return;

        // The start button plays the click sound and returns early; every other button plays the
        // back sound before dispatch.
        if (go == btnStart.gameObject)
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Click);
            BtnStart();
            return;
        }
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBack.gameObject)
        {
            BtnBack();
        }
        else if (go == btnLeft.gameObject)
        {
            chapterMap.BtnLeft();
        }
        else if (go == btnRight.gameObject)
        {
            chapterMap.BtnRight();
        }
        else if (go == btnFindTreasure.gameObject)
        {
            BtnFindTreasure();
        }
        else if (go == btnTank.gameObject)
        {
            BtnSelectTank();
        }
        else if (go == btnPlane.gameObject)
        {
            BtnSelectPlane();
        }
        else if (go == btnVip.gameObject)
        {
            BtnVip();
        }
        else if (go == btnGift.gameObject)
        {
            btnGift.GetComponent<BtnGiftLine>().BtnGift();
        }
        else if (go == btnWuJin.gameObject)
        {
            BtnEndLessGoal();
        }
        else if (go == btnFlowerExchange.gameObject)
        {
            BtnFlowerExchange();
        }
        else if (go == btnBattleMode.gameObject)
        {
            BtnBattleMode();
        }
        else if (go == btnVideo.gameObject)
        {
            GetVideoAward();
        }
    }

    public override void BtnBack()
    {
        PageLog page = new PageLog(PageEnum.Page_Btn, "返回", LogmentPathEnum.Path_SelectPlane);
        Logment.self.setPageGoto(page);
        exitPanel();
        PanelSelectPlane.OpenPanel(false, false, false);
    }

    public void BtnStart()
    {
        // When LimitPass is on and savePassChapterI is not -1, the gift activation panel opens
        // instead of a chapter.
        if (AldeniaManager.self.LimitPass && Data.self.savePassChapterI + 1 != 0)
        {
            PanelGiftJiHuo.OpenPanel(true, false);
            return;
        }

        PageLog page = new PageLog(PageEnum.Page_Btn, "开始", LogmentPathEnum.Path_ChapteLogal);
        Logment.self.setPageGoto(page);
        Data.self.curGameMode = GameMode.普通模式;
        PanelTeach.self.SetFreeTeach(null, Vector3.zero, false, TeachFingerDic.F_RightDown);
        // Selects the chapter after the last one saved as passed and saves before opening its
        // goal. Example: savePassChapterI 4 gives selectChapterI 5.
        Data.self.selectChapterI = Data.self.savePassChapterI + 1;
        Data.self.SetSaveData();
        PanelLevelGoal.OpenPanel(Data.self.selectChapterI);
        
    }

    public void BtnSelectTank()
    {
        // These checks run only when ShowCarportGift is set, in this order: the role gift
        // purchase, then VIP3, then a level above 0 for player slot 6. The first failing check
        // opens its panel and stops navigation.
        if (AldeniaManager.self.ShowCarportGift)
        {
            if (!PanelGiftRole1CJ.CheckBuy())
            {
                PanelGiftRole1CJ.OpenPanel(false, false);
                return;
            }

            if (!Data.self.saveVip3)
            {
                PanelVip_ZhiZun.OpenPanel(false, false);
                return;
            }

            if (Data.self._savePlayers[6].level <= 0)
            {
                PanelTryUseRole.OpenPanel(RoleType.T_Tank, 6, true, false);
                return;
            }
        }
        PageLog page = new PageLog(PageEnum.Page_Btn, "坦克", LogmentPathEnum.Path_SelectTank);
        Logment.self.setPageGoto(page);
        exitPanel();
        PanelSelectTank.OpenPanel(true, false, false);
    }

    public void BtnSelectPlane()
    {
        // These checks run only when ShowCarportGift is set. The first unpurchased gift of the two
        // opens its panel and stops navigation.
        if (AldeniaManager.self.ShowCarportGift)
        {
            if (!PanelGiftRole2WD.CheckBuy())
            {
                PanelGiftRole2WD.OpenPanel(false);
                return;
            }
            if (!PanelGiftSpecialGold.CheckBuy())
            {
                PanelGiftSpecialGold.OpenPanel(false);
                return;
            }
        }
        PageLog page = new PageLog(PageEnum.Page_Btn, "飞机", LogmentPathEnum.Path_SelectPlane);
        Logment.self.setPageGoto(page);
        exitPanel();
        PanelSelectPlane.OpenPanel(true, false, false);
    }

    public void BtnFindTreasure()
    {
        PageLog page = new PageLog(PageEnum.Page_Btn, "寻宝", LogmentPathEnum.Path_Lucky);
        Logment.self.setPageGoto(page);
        PanelLucky.OpenPanel();
    }

    public void BtnVip()
    {
        PageLog page = new PageLog(PageEnum.Page_Btn, "VIP", LogmentPathEnum.Path_Vip);
        Logment.self.setPageGoto(page);
        PanelVip.OpenPanel(false);
    }

    public void BtnYSQ()
    {
        PageLog page = new PageLog(PageEnum.Page_Btn, "红包", LogmentPathEnum.Path_YSQ);
        Logment.self.setPageGoto(page);
        PanelTeach.self.SetEndTeach(TeachEnum.Teach_YSQ);
        PanelGiftYSQ.OpenPanel(false);
    }

    public void BtnEndLessGoal()
    {
        // The endless tutorial is ended if any tutorial panel is active or if the current tutorial
        // is the endless one, so the endless goal never opens with that tutorial still pending.
        if (PanelTeach.bePanelActive()|| PanelTeach.self.teachEnum == TeachEnum.Teach_EndLess)
        {
            PanelTeach.self.SetEndTeach(TeachEnum.Teach_EndLess);
        }
        PageLog page = new PageLog(PageEnum.Page_Btn, "无尽模式", LogmentPathEnum.Path_EndLessGoal);
        Logment.self.setPageGoto(page);
        PanelLevelGoalEndLess.OpenPanel();
    }

    public void BtnFlowerExchange()
    {
        PageLog page = new PageLog(PageEnum.Page_Btn, "小红花兑换界面", LogmentPathEnum.小红花兑换界面);
        Logment.self.setPageGoto(page);
        PanelFlowerExchange.OpenPanel();
    }
    #endregion
    #region Jiekou 回调
    #endregion
    /// <summary>
    /// Asks ShowGiftBox for the chapter-select gift box only while bePushGift is set, then sets the
    /// flag back to true.
    /// </summary>
    private void ShowPushGift()
    {

        if (bePushGift)
        {
            if (ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_SelectChapter))
            {
            }
        }
        bePushGift = true;
    }

    public void BtnGet4399Sign()
    {
        AldeniaManager.self.Get4399SignPage();
    }

    public void BtnBattleMode()
    {
        btnBattleEffect.SetActive(false);
        // The battle-mode tutorial is ended under the same rule the endless button uses.
        if (PanelTeach.bePanelActive() || PanelTeach.self.teachEnum == TeachEnum.教学_对战模式)
        {
            PanelTeach.self.SetEndTeach(TeachEnum.教学_对战模式);
        }
        PageLog page = new PageLog(PageEnum.Page_Btn, "对战模式", LogmentPathEnum.对战模式准备界面);
        Logment.self.setPageGoto(page);
        // A nickname must be set before the PK goal panel opens; otherwise the nickname panel
        // opens instead.
        if (!AldeniaManager.beUpdateNickName)
        {
            PanelSetNickName.OpenPanel();
            return;
        }
        PanelBattlePKGoal.OpenPanel();
    }

    /// <summary>
    /// Offsets the button by (-400, 100, 0). The first tween targets the position the button
    /// already holds, so it only waits 2 seconds; the second tween slides the button back by the
    /// offset over 0.5 s. Example: resting at (500, -200, 0), the button starts at (100, -100, 0)
    /// and returns to (500, -200, 0). SetUpdate(true) makes both tweens ignore Time.timeScale.
    /// </summary>
    private void SetShowBattleMode()
    {
        Vector3 pos = UiMgr.self.SetPosInCanvas(SetInCanvas.Center, Vector3.zero);
        btnBattleModeTF.anchoredPosition3D = btnBattleModeTF.anchoredPosition3D + new Vector3(-400, 100, 0);
        btnBattleEffect.SetActive(true);
        btnBattleTWEffect.SetActive(false);
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Appear);

        btnBattleModeTF.DOAnchorPos3D(btnBattleModeTF.anchoredPosition3D, 2, false).OnComplete(() => 
        {
            btnBattleTWEffect.SetActive(true);
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Move);
            btnBattleModeTF.DOAnchorPos3D(btnBattleModeTF.anchoredPosition3D - new Vector3(-400, 100, 0), 0.5f, false).OnComplete(() => 
            {
                // The tutorial finger is shown and clicks are re-enabled only after the button has
                // settled at its resting position.
                PanelTeach.self.teachFingerTX.gameObject.SetActive(true); 
                PanelTeach.self.SetTeachFingerDic(TeachFingerDic.F_LeftDown, true);
                btnBattleTWEffect.SetActive(false);
                canClick = true;
            }).SetUpdate(true);
        }).SetUpdate(true);
    }
}
