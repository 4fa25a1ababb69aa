/*
 * Shows the PK-mode preparation panel. On open it hides the goal display and the start, rank and
 * back buttons. Update then reveals them one at a time as a running timer passes appearRoleTM,
 * appearRankTM and appearStartTM, and it enables clicks only after all three have appeared.
 * Pressing start checks connectivity, grants a one-time full heal recorded in PlayerPrefs, and
 * then, based on the current tank's saved Hp, opens a repair panel, a repair-tips panel or the
 * rival-matching panel. OpenPanel looks up the static self through UiMgr the first time it is
 * called.
 */
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class PanelBattlePKGoal : PanelBase
{
    /// <summary>
    /// Key passed to UiMgr.self.GetPanel to find this panel's transform; it does not match the
    /// class name.
    /// </summary>
    public const string panelName = "PanelEndPKGotready";
    /// <summary>
    /// Set by OpenPanel on first use, so bePanelActive returns false before the panel has ever been
    /// opened.
    /// </summary>
    public static PanelBattlePKGoal self;
    public GoalPush goalPush;

    public GameObject btnStart;
    public GameObject btnRank;
    public GameObject btnBack;
    public GameObject btnUnLock;
    public GameObject btnUpLv;
    public GameObject btnRepair;
    public Animator initAni;
    AnimatorStateInfo animatorStateInfo;
    /// <summary>
    /// True while the staged appear sequence is running; Update returns at once while it is false.
    /// </summary>
    bool beInitAni;
    int initAniIndex;

    RectTransform goalPushTF;
    RectTransform btnStartTF;
    RectTransform btnRankTF;
    RectTransform btnBackTF;
    float curAppearTime;
    /// <summary>
    /// World position of the rank button, captured in Awake. openPanel restores it because each
    /// appear step shifts the button and then tweens it back.
    /// </summary>
    Vector3 initRankPos;

    /// <summary>
    /// Seconds after openPanel at which the goal display appears. Each threshold is compared to
    /// curAppearTime with a strict greater-than, so a value of 0 fires on the first Update with a
    /// positive deltaTime.
    /// </summary>
    public float appearRoleTM;
    bool beAppearRole;
    public float appearRankTM;
    bool beAppearRank;
    public float appearStartTM;
    bool beAppearStart;

    /// <summary>
    /// Mirrors the PlayerPrefs flag for the one-time full heal; BtnStart rereads it from
    /// PlayerPrefs on every press.
    /// </summary>
    bool beRewardMaxHp;

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform trans = UiMgr.self.GetPanel(panelName);
            if(trans)
                self = trans.GetComponent<PanelBattlePKGoal>();
        }
        self.openPanel();
    }

    void Awake()
    {
        AddEventListener(btnStart, btnRank, btnBack, btnUnLock, btnUpLv, btnRepair);
        goalPushTF = goalPush.GetComponent<RectTransform>();
        btnStartTF = btnStart.GetComponent<RectTransform>();
        btnRankTF = btnRank.GetComponent<RectTransform>();
        btnBackTF = btnBack.GetComponent<RectTransform>();
        // Captured once, before any appear tween has moved the button.
        initRankPos = btnRankTF.position;
        SetControlPhoneBack();
    }

    public void openPanel()
    {
        gameObject.SetActive(true);
        // Clicks stay blocked until Update completes the appear sequence.
        canClick = false;
        beInitAni = true;
        initAniIndex = 0;
        showLevelGoal();
        // Starts at zero scale so that the DOScale tween in Update grows it to full size.
        goalPushTF.localScale = Vector3.zero;
        goalPush.gameObject.SetActive(false);
        btnStart.SetActive(false);
        btnRank.SetActive(false);
        btnBack.SetActive(false);
        this.beAppearStart = false;
        this.beAppearRole = false;
        this.beAppearRank = false;
        this.curAppearTime = 0;
        // Resets the rank button so that a slide-in interrupted by closing the panel doesn't leave
        // it displaced next time.
        btnRankTF.position = initRankPos;
    }

    public void exitPanel()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (!beInitAni)
        {
            return;
        }
        // Time.deltaTime is scaled time, so the sequence stalls while the time scale is zero.
        curAppearTime += Time.deltaTime;
        if (!beAppearRole && curAppearTime > appearRoleTM)
        {
            beAppearRole = true;
            goalPush.gameObject.SetActive(true);
            goalPushTF.DOScale(Vector3.one, 0.15f);
        }
        if (!beAppearRank && curAppearTime > appearRankTM)
        {
            beAppearRank = true;
            // Jumps the button 100 units left and tweens it back over 0.15 seconds so it slides
            // in. For example, an anchored x of 300 jumps to 200 and then slides back to 300.
            btnRankTF.anchoredPosition3D -= new Vector3(100, 0, 0);
            btnRankTF.DOAnchorPos3D(btnRankTF.anchoredPosition3D + new Vector3(100, 0, 0), 0.15f);
            btnRank.SetActive(true);
        }
        if (!beAppearStart && curAppearTime > appearStartTM)
        {
            beAppearStart = true;
            // Starts at one-tenth scale and grows to full size; the back button appears at the
            // same moment, without a tween.
            btnStartTF.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            btnStartTF.DOScale(Vector3.one, 0.15f);
            btnStart.SetActive(true);
            btnBack.SetActive(true);
        }
        // Each step fires once, guarded by its own flag, so the thresholds may be in any order;
        // the sequence completes on the frame the latest threshold passes.
        if (beAppearRank && beAppearRole && beAppearStart)
        {
            beInitAni = false;
            canClick = true;
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (!canClick)
            return;

        // btnStart plays the click sound. Every other button plays the back sound, including ones
        // not matched below.
        if (go == btnStart.gameObject)
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Click);
            BtnStart(true, true);
        }
        else
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
            if (go == btnRank)
            {
                BtnRank();
            }
            else if (go == btnBack)
            {
                BtnBack();
            }
            else if (go == btnUnLock)
            {
                // Unlock, repair and level-up are handed to the goal display's button controller.
                goalPush.pushRoleShow.pushBtnContrl.BtnUnLock();
            }
            else if (go == btnRepair)
            {
                goalPush.pushRoleShow.pushBtnContrl.BtnRepair();
            }
            else if (go == btnUpLv)
            {
                goalPush.pushRoleShow.pushBtnContrl.BtnUpLv();
            }
        }
    }

    public override void BtnBack()
    {
        // Back is refused while the appear sequence runs, even when BtnBack is reached without
        // going through OnButtonClick.
        if (!canClick)
            return;

        exitPanel();
    }

    public void BtnStart(bool showRepairTank, bool showRepairPlane)
    {
        // Without connectivity, only a tip is shown and nothing else changes.
        if (!Payment.self.GetIsHavaInternet())
        {
            UiMgr.self.panelShowTips.ShowWordTips("请保持网络连接！");
            return;
        }

        // One-time reward: the first start sets the current tank's Hp to MaxHp and saves the flag,
        // so the heal is not repeated for this PlayerPrefs store.
        beRewardMaxHp = PlayerPrefs.GetInt("beRewardMaxHp", 0) == 1 ? true : false;
        if (!beRewardMaxHp)
        {
            beRewardMaxHp = true;
            PlayerPrefs.SetInt("beRewardMaxHp", beRewardMaxHp ? 1 : 0);
            Data.self._savePlayers[Data.self.curPlayerI].Hp = Data.self._savePlayers[Data.self.curPlayerI].MaxHp;
            Data.self.SetSaveData();
        }

        // Hp thresholds: 0 or less opens the full repair panel, below half of MaxHp opens the
        // repair tips, and anything else starts matching. For example, with MaxHp 1000, Hp 0 opens
        // repair, 499 opens the tips and 500 starts matching.
        if (Data.self._savePlayers[Data.self.curPlayerI].Hp <= 0)
        {
            PageLog pageGoto = new PageLog(PageEnum.Page_Change, LogmentMgr.self.GetLogmentPathName(LogmentPathEnum.Path_Repair), LogmentPathEnum.Path_Repair);
            Logment.self.setPageGoto(pageGoto);
            PanelGameRepair.OpenPanel(RoleType.T_Tank, Data.self.curPlayerI);
        }
        else if (Data.self._savePlayers[Data.self.curPlayerI].Hp < Data.self._savePlayers[Data.self.curPlayerI].MaxHp * 0.5f)
        {
            // Each branch records a page-change log before it opens the next panel.
            PageLog pageGoto = new PageLog(PageEnum.Page_Change, LogmentMgr.self.GetLogmentPathName(LogmentPathEnum.对战模式修复界面), LogmentPathEnum.对战模式修复界面);
            Logment.self.setPageGoto(pageGoto);
            PanelPKRepairTips.OpenPanel(RoleType.T_Tank, Data.self.curPlayerI);
        }
        else
        {
            PageLog pageGoto = new PageLog(PageEnum.Page_Change, "开始", LogmentPathEnum.Path_GamePanel);
            Logment.self.setPageGoto(pageGoto);
            // Only the matching branch closes this panel; the repair panels open on top of it.
            exitPanel();
            PanelMatchRival.OpenPanel();
        }
    }

    void BtnRank()
    {
        if (!Payment.self.GetIsHavaInternet())
        {
            UiMgr.self.panelShowTips.ShowWordTips("请保持网络连接！");
            return;
        }

        // The leaderboard also needs connectivity, and it shows the same tip when there is none.
        PanelBattleRank.OpenPanel();
    }

    public void showLevelGoal()
    {
        // Sets the role type to tank before the goal display refreshes its details.
        goalPush.pushRoleShow.roleType = RoleType.T_Tank;
        goalPush.showPushDetails();
    }
}
