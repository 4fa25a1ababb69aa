/*
 * Shows the end-of-fight settlement for PK mode and pauses game time while it is active, through
 * OnEnable and OnDisable. openPanel saves the fighter's remaining Hp and updates the win counters.
 * On a win it also adds a championship point, refreshes the ranking and clears the rival. It then
 * prepares the rewards and sets bePanelAni, so the next Update starts the staged reveal coroutine.
 * The reveal shows the reward details, the continue and back buttons, and then either a strengthen
 * button or an offer for a role chosen by Data. Back and continue both load the Clear scene
 * through the loading panel, then open tank selection or chapter selection.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PanelBattleSettle : PanelBase
{
    const string panelName = "PanelPKSettle";
    public static PanelBattleSettle self;
    /// <summary>
    /// Consecutive wins: incremented on each win and reset to 0 on a loss. Being static, it
    /// survives the panel being recreated.
    /// </summary>
    public static int successNum;

    public GameObject btnBack;

    public GameObject btnContinue;

    public GameObject btnBuy;
    public GameObject btnUpdateLv;
    public GameObject btnRepair;

    public GameObject btnStrong;

    public GameObject successParticle;
    public GameObject success_back;
    public GameObject fail_back;
    public GameObject rewardObj;
    public Text rewardChampionshipPoint;
    public Text rewardCoins;

    public SettleReward settleReward;
    public SortCompent sortCompent;
    public SettleBtnContrl settleBtnContrl;
    public Transform roleShowTF;
    public ShowTanks showTanks;
    public ShowPlanes showPlanes;

    public Animator backGroundAni;

    bool beSuccess;
    bool bePanelAni;
    /// <summary>
    /// Role whose offer is displayed; showSettlePushPay may replace roleI with the current role.
    /// </summary>
    RoleType roleType;
    int roleI;

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    public static void OpenPanel(bool beSuccess)
    {
        if (self == null)
        {
            Transform trans = UiMgr.self.GetPanel(panelName);
            self = trans.GetComponent<PanelBattleSettle>();
        }
        self.openPanel(beSuccess);
    }

    void Awake()
    {
        AddEventListener(btnBack, btnContinue, btnBuy, btnUpdateLv, btnRepair, btnStrong);
        SetControlPhoneBack();
    }

    private void OnEnable()
    {
        // Paired with OnDisable, so closing the panel by any route unpauses time.
        TimeScale.SetPause(true);
    }

    private void OnDisable()
    {
        TimeScale.SetPause(false);
    }

    void OnDestroy()
    {
        // Clearing the static reference makes OpenPanel look the panel up again after this object
        // is destroyed.
        self = null;
    }

    public void openPanel(bool beSuccess)
    {
        this.beSuccess = beSuccess;
        this.gameObject.SetActive(true);
        Data.self.isGameOver = true;

        if (beSuccess)
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Settle_Success);
        }
        else
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Settle_Fail);
        }

        // Copies the battle Hp into save data, truncated to an int and clamped at 0. For example,
        // a curHp of -12.7 becomes -12 and then 0.
        Data.self._savePlayers[BattleMode.Instance.battlePlayer.roleI].Hp = (int)BattleMode.Instance.battlePlayer.curHp;
        if (Data.self._savePlayers[BattleMode.Instance.battlePlayer.roleI].Hp < 0)
        {
            Data.self._savePlayers[BattleMode.Instance.battlePlayer.roleI].Hp = 0;
        }
        Data.self.SetSaveData();

        if (beSuccess)
        {
            successNum++;
            BattleModeManager.pkSuccessNum++;
            StoryDialogMgr.self.SetShowDialogFlag(-1);
        }
        else
        {
            successNum = 0;
        }

        if (beSuccess)
        {
            // The settlement text shows "+1分" for a win to match this point change.
            BattleModeManager.Instance.SetPlayerChampionshipPoint(1, -1);
            BattleModeManager.Instance.RefreshBattleRankOnPlayer();
            BattleModeManager.Instance.ClearRivalData();
        }

        // initPanelAni fills settleReward's items, and the death log below reads item 0 from them,
        // so this call must come first.
        initPanelAni();

        DeathLog deathLog = new DeathLog(0, Data.self.curReviveNum, "0_0", beSuccess ? 1 : 0, 0, settleReward.gameItems[0].itemNum, (int)Data.self.passGameUseTime);
        Logment.self.setDeathLog(deathLog);

        TeachMgr.self.setTeachTimes(TeachEnum.教学_对战点击屏幕, -2);
    }

    public void exitPanel()
    {
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        // The flag set in initPanelAni starts the reveal once; clearing it first prevents a second
        // start on the next frame.
        if (bePanelAni)
        {
            bePanelAni = false;
            StartCoroutine(showPanelAni());
        }
        ShowBackGroundAni();
    }

    void initPanelAni()
    {
        backGroundAni.gameObject.SetActive(false);
        rewardObj.SetActive(false);
        settleReward.gameObject.SetActive(false);
        sortCompent.gameObject.SetActive(false);
        settleBtnContrl.gameObject.SetActive(false);
        btnStrong.gameObject.SetActive(false);
        roleShowTF.gameObject.SetActive(false);
        btnBack.SetActive(false);
        btnContinue.SetActive(false);
        successParticle.SetActive(false);

        bePanelAni = true;
        canClick = false;

        // Fills gameItems for the fight result; item 0 is shown as the coin reward on both
        // outcomes.
        settleReward.GetRewardDataOnPK(this.beSuccess);

        if (beSuccess)
        {
            rewardChampionshipPoint.text = "+1分";
            rewardCoins.text = "" + settleReward.gameItems[0].itemNum;
            success_back.SetActive(true);
            fail_back.SetActive(false);
        }
        else
        {
            rewardChampionshipPoint.text = "+0分";
            rewardCoins.text = "" + settleReward.gameItems[0].itemNum;
            success_back.SetActive(false);
            fail_back.SetActive(true);
        }
    }

    IEnumerator showPanelAni()
    {
        backGroundAni.gameObject.SetActive(true);
        backGroundAni.Play("pk_back_appear");

        // The middle wait lasts as long as showDetials returns, so the buttons appear only after
        // the reward details have been revealed.
        yield return StartCoroutine(Data.self.GameDelayTime(0.5f));
        rewardObj.SetActive(true);
        settleReward.gameObject.SetActive(true);
        yield return StartCoroutine(Data.self.GameDelayTime(settleReward.showDetials()));
        btnContinue.SetActive(true);
        btnBack.SetActive(true);

        yield return StartCoroutine(Data.self.GameDelayTime(0.3f));
        sortCompent.gameObject.SetActive(true);
        roleShowTF.gameObject.SetActive(true);

        // On a loss with the pop-up enabled and some purchase still missing, the strengthen button
        // is shown and the current tank is targeted; otherwise Data picks the role to offer.
        if (ShowBtnStrong())
        {
            btnStrong.gameObject.SetActive(true);
            roleType = RoleType.T_Tank;
            roleI = Data.self.curPlayerI;
        }
        else
        {
            settleBtnContrl.gameObject.SetActive(true);
            Role role = Data.self.getSettlePushRole(1);
            roleType = role.roleType;
            roleI = role.roleI;
        }
        showSettlePushPay();

        successParticle.SetActive(beSuccess);
        // Clicks are enabled only after every step of the reveal has been shown.
        canClick = true;

        ShowPushGift();
    }

    void ShowBackGroundAni()
    {
        if (backGroundAni.gameObject.activeSelf)
        {
            AnimatorStateInfo animatorStateInfo = backGroundAni.GetCurrentAnimatorStateInfo(0);
            // After the appear state finishes, a win switches to the celebration state and a loss
            // settles on idle.
            if (animatorStateInfo.IsName("pk_back_appear") && animatorStateInfo.normalizedTime >= 1)
            {
                if (beSuccess)
                {
                    backGroundAni.Play("pk_back_ani");
                }
                else
                {
                    backGroundAni.Play("pk_back_idle");
                }
            }
            // After two loops of the celebration, idle plays and Tool.SetCoroutine schedules a
            // callback that plays the celebration again. This check repeats each time the
            // celebration reaches two loops.
            if (animatorStateInfo.IsName("pk_back_ani") && animatorStateInfo.normalizedTime >= 2)
            {
                backGroundAni.Play("pk_back_idle");
                Tool.SetCoroutine(this, () =>
                    {
                        backGroundAni.Play("pk_back_ani");
                    }, 3, true);
            }
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (!canClick)
            return;

        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBack)
        {
            BtnBack();
        }
        else if (go == btnContinue)
        {
            BtnContinue();
        }
        else if (go == btnBuy.gameObject)
        {
            settleBtnContrl.BtnUnLock();
        }
        else if (go == btnUpdateLv.gameObject)
        {
            settleBtnContrl.BtnUpdateLv();
        }
        else if (go == btnRepair.gameObject)
        {
            settleBtnContrl.BtnRepair();
        }
        else if (go == btnStrong.gameObject)
        {
            BtnStrong();
        }
    }

    public override void BtnBack()
    {
        PageLog pageGoto = new PageLog(PageEnum.Page_Btn, "返回", LogmentPathEnum.Path_SelectTank);
        Logment.self.setPageGoto(pageGoto);

        // Hides the game panel before the scene load starts.
        GamePanel.self.gameObject.SetActive(false);
        StartCoroutine(StartGoBackCapter(false));
    }

    public void BtnContinue()
    {
        PageLog pageGoto = new PageLog(PageEnum.Page_Btn, "继续", LogmentPathEnum.对战模式准备界面);
        Logment.self.setPageGoto(pageGoto);

        GamePanel.self.gameObject.SetActive(false);
        StartCoroutine(StartGoBackCapter(true));
    }

    IEnumerator StartGoBackCapter(bool benext)
    {
        Data.self.isGameOver = true;
        // Hides pooled objects and UI, switches to menu music, and waits for the loading panel to
        // load the Clear scene before it picks the next panel.
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();
        UiMgr.self.panelLoading.openPanel();
        SoundEffectMgr.self.SetLoopAudioStop();
        SoundEffectMgr.self.SetPlayBgAC(SoundEffectMgr.self.M_BG_Menu);
        yield return StartCoroutine(UiMgr.self.panelLoading.StartLoadScene("Clear"));

        exitPanel();
        if (benext)
        {
            PanelSelectChapter.bePushGift = false;
            PanelSelectChapter.OpenPanel(false, false, true);
        }
        else
        {
            PanelSelectTank.self.openPanel(false, false, false);
        }
    }

    public void showSettlePushPay()
    {
        if (roleType == RoleType.T_Tank)
        {
            // A role already at MaxLevel is swapped for the current tank or follower. For example,
            // with a MaxLevel of 10, a suggested tank at level 10 becomes Data.self.curPlayerI.
            if (Data.self._savePlayers[roleI].level >= RoleCostData.self.MaxLevel)
            {
                roleI = Data.self.curPlayerI;
            }
            showTanks.gameObject.SetActive(true);
            showPlanes.gameObject.SetActive(false);
            showTanks.showTanks(roleI);
        }
        else
        {
            if (Data.self._saveFollowC[roleI].level >= RoleCostData.self.MaxLevel)
            {
                roleI = Data.self.curFollowCI;
            }
            showTanks.gameObject.SetActive(false);
            showPlanes.gameObject.SetActive(true);
            showPlanes.showPlanes(roleI);
        }
        sortCompent.showSort(roleType, roleI);
        settleBtnContrl.showSettleBtn(roleType, roleI, true);
    }

    void ShowPushGift()
    {
        if (ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_Settle))
        {
        }
    }

    bool ShowBtnStrong()
    {
        if (AldeniaManager.self.bePopRole && !beSuccess)
        {
            // The button shows if any of these is missing: the gift purchase, VIP3, or a level
            // above 0 for player slot 6.
            if (!PanelGiftRole1CJ.CheckBuy() || !Data.self.saveVip3 || Data.self._savePlayers[6].level <= 0)
            {
                return true;
            }
        }
        return false;
    }

    void BtnStrong()
    {
        // Opens the offer for the first missing item, in the same order that ShowBtnStrong checks
        // them.
        if (!PanelGiftRole1CJ.CheckBuy())
        {
            PanelGiftRole1CJ.OpenPanel(false, true);
        }
        else if (!Data.self.saveVip3)
        {
            PanelVip_ZhiZun.OpenPanel(false, true);
        }
        else if (Data.self._savePlayers[6].level <= 0)
        {
            PanelTryUseRole.OpenPanel(RoleType.T_Tank, 6, true, false, null, true);
        }
    }

    public void SetShowStrong(bool beStrong)
    {
        // Works through the static self rather than this instance, and then refreshes the offer
        // display for the new state.
        self.btnStrong.gameObject.SetActive(beStrong);
        self.settleBtnContrl.gameObject.SetActive(!beStrong);
        self.showSettlePushPay();
    }
}
