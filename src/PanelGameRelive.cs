/*
 * Runs the revive panel shown when the tank or plane dies: it pauses time, records which roles are
 * dead, shows the role to revive with its repair cost, and lets the player pay, take a free
 * repair, upgrade, or give up. The roleType and roleI fields pick the role that the display, the
 * revive and the consume log act on. openPanel sets them only when the panel is not already
 * showing, so a second death while it is open only marks a flag. After a revive, any other dead
 * role takes its place; giving up hands over to the fail panel, the endless settlement panel or
 * battle handling, depending on the game mode.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 复活界面
/// </summary>
public class PanelGameRelive : PanelBase
{
	/// <summary> 复活页面名 </summary>
	private const string panelName = "PanelGameRelive";
	public static PanelGameRelive self;
    /// <summary> 复活消耗文字框 </summary>
    public Text reliveWordTX;
    public ShowTanks showTanks;
    public ShowPlanes showPlanes;
    public Button btnBack, btnRepair, btnUpLv;
    /// <summary>修理 </summary>
    public Transform RepairTF;
    /// <summary>免费修理 </summary>
    public Transform freeRepairTF;

    private RoleType roleType;
    /// <summary> 复活前的钱数种类 </summary>
    private Constant.T_IitemType costType;
    private int roleI;
    private int costNum;
    /// <summary>
    /// These flags mark roles still waiting to be revived; openPanel sets them, and they are
    /// cleared on revive or exit.
    /// </summary>
    private bool beTankDead;
    private bool bePlaneDead;
    /// <summary> 免费修理，第三次以后无需付费 </summary>
    private bool beFreeRepair;
        
    /// <summary>
    /// 页面是否显示
    /// 每次显示的都是最上面的
    /// </summary>
    public static bool bePanelActive()
	{
		if (self == null
            || !self.gameObject.activeSelf)
		{
			return false;
		}
		return true;
	}

    /// <summary> 打开页面 </summary>
    public static void OpenPanel()
    {
        if (self == null)
		{
			Transform panel = UiMgr.self.GetPanel(panelName);
			self = panel.GetComponent<PanelGameRelive>();
		}
		self.openPanel();
	}

	void Awake()
	{
        AddEventListener(btnBack.gameObject, btnRepair.gameObject, btnUpLv.gameObject);
        SetControlPhoneBack();
    }

    /// <summary>
    /// Time stays paused for as long as the panel is enabled, and OnDisable undoes it.
    /// </summary>
    void OnEnable()
    {
        //暂停音效播放，但在DOTween的暂停队列内的音效会一直播放
        TimeScale.SetPause(true);
        // Speech volume is changed only while sound is on, so a muted game stays muted in both
        // directions.
        if (SoundEffectMgr.self.beAllSoundPlay)
        {
            SoundEffectMgr.self.SetSpeakAudioVolume(0);
        }
	}

	void OnDisable()
	{
        TimeScale.SetPause(false);
        if (SoundEffectMgr.self.beAllSoundPlay)
        {
            SoundEffectMgr.self.SetSpeakAudioVolume(1);
        }
    }
 

	void OnDestroy()
	{
		self = null;
	}

	public void openPanel()
	{
        // In 对战模式 only the tank is marked dead, using the current player index.
        if (Data.self.curGameMode == GameMode.对战模式)
        {
            beTankDead = true;
            if (!bePanelActive())
            {
                roleType = RoleType.T_Tank;
                roleI = Data.self.curPlayerI;
            }

        }
        else
        {
            // Outside battle mode each role is checked on its own; when both are dead, the plane,
            // checked last, is shown first, and the tank waits in beTankDead.
            if (Player.self && Player.self.isDead)
            {
                beTankDead = true;
                if (!bePanelActive())
                {
                    roleType = RoleType.T_Tank;
                    roleI = Data.self.curPlayerI;
                }
            }
            if (FollowC.self && FollowC.self.isDead)
            {
                bePlaneDead = true;
                if (!bePanelActive())
                {
                    roleType = RoleType.T_Plane;
                    roleI = Data.self.curFollowCI;
                }
            }
        }

        // Only the first open activates the panel and calls SetJoySticMove; later calls while it
        // is open just refresh the display.
        if (!bePanelActive()) {
            this.gameObject.SetActive (true);
            GamePanel.self.SetJoySticMove();
        }

        // A free repair is granted only when the Teach_Dead_UP tutorial is unfinished and
        // PanelTeach actually opens it; otherwise each open resets the repair to paid.
        beFreeRepair = false;
        if (!TeachMgr.self.CheckTeachOver(TeachEnum.Teach_Dead_UP)
            && PanelTeach.OpenPanel(TeachEnum.Teach_Dead_UP, btnUpLv.transform, Data.self.selectChapterI))
        {
            beFreeRepair = true;
            //如果是复活满级角色则免费修理
            if ((roleType== RoleType.T_Tank
                && Data.self._savePlayers[roleI].level >= RoleCostData.self.MaxLevel) || (roleType == RoleType.T_Plane
                && Data.self._saveFollowC[roleI].level >= RoleCostData.self.MaxLevel))
            {
                // For a role at or above RoleCostData's MaxLevel, a further tutorial step that
                // points at the repair button is opened.
                PanelTeach.OpenPanel(TeachEnum.Teach_Relive_Free, btnRepair.transform, Data.self.selectChapterI);
            }
        }

        //复活
        showDetials();
    }
    
    public void exitPanel()
	{
        this.gameObject.SetActive (false);
        beTankDead = false;
        bePlaneDead = false;
    }

	/// <summary>
	/// 显示 Relive 各种复活货币金额
	/// </summary>
	void showDetials()
	{
		showSettlePushPay();
        // The cost is always taken from the last entry of repairCost, whatever the role.
        costType = RoleCostData.self.repairCost[RoleCostData.self.repairCost.Length - 1].costType;
        costNum = RoleCostData.self.repairCost[RoleCostData.self.repairCost.Length - 1].costNum;
        reliveWordTX.text = costNum + Constant.self.getObjStr(costType);
        // A free repair hides the paid button and the price text, and shows the free button
        // instead.
        if (beFreeRepair)
        {
            freeRepairTF.gameObject.SetActive(true);
            RepairTF.gameObject.SetActive(false);
            reliveWordTX.gameObject.SetActive(false);
        }
        else
        {
            freeRepairTF.gameObject.SetActive(false);
            RepairTF.gameObject.SetActive(true);
            reliveWordTX.gameObject.SetActive(true);
        }
	}

    protected override void OnButtonClick(GameObject go)
    {
        if (go == btnBack.gameObject)
        {
            BtnBack();
        }
        else if (go == btnRepair.gameObject)
        {
            BtnRelive();
        }
        else if (go == btnUpLv.gameObject)
        {
            BtnUpdate();
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    public override void BtnBack()
    {
        // Giving up closes the panel first, which clears the dead flags and unpauses, and then
        // opens the result panel for the mode; in battle mode it only flags the player as not
        // revived.
        exitPanel ();
        //开启游戏失败
        if (Data.self.curGameMode == GameMode.闯关模式)
        {
            PanelGameFail.OpenPanel();
        }
        else if (Data.self.curGameMode == GameMode.无尽模式)
		{
			PanelEndLessSettle.OpenPanel();
		}
        else
        {
            BattleMode.Instance.beUnRelivePlayer = true;
        }
	}

    /// <summary>
	/// 复活按钮
	/// </summary>
	public void BtnRelive()
    {
        //点击复活按钮
        if (Data.self.costMenoyEnough(costType, costNum) || beFreeRepair)
        {
            // A free repair skips the funds check; if the free-repair tutorial step is on screen,
            // it is ended before the revive.
            if (PanelTeach.bePanelActive()
                           && PanelTeach.self.teachEnum == TeachEnum.Teach_Relive_Free)
            {
                PanelTeach.self.SetEndTeach(TeachEnum.Teach_Relive_Free);
            }
            RoleRelive();
        }
        else
        {
            // Without enough currency a paid offer opens instead; the SDK item id is 18 when
            // ShowBigGold is set and 11 otherwise, and the purchase goes through PaymentData
            // rather than RoleRelive.
            int sdkId= AldeniaManager.self.ShowBigGold ? 18 : 11;

            LogmentItemEnum logmentItemEnum = LogmentMgr.self.GetRoleEnumType(roleType, roleI, LogmentMgr.RoleLogmentType.Relive);
            PanelRMBTips.OpenPanel(sdkId, logmentItemEnum, ()=> {
                //付费复活
                PaymentData.self.BuyPaymentItem(sdkId, 1);
            }, ()=> {
            });
        }
    }
    

    /// <summary>
    /// 角色复活
    /// </summary>
    void RoleRelive()
	{
        //扣除费用
        if (!beFreeRepair)
        {
            // The cost is deducted by passing its negative; for example, a cost of 50 updates the
            // save by -50, while a free repair deducts nothing.
            Data.self.upateGameSaveData(costType, -costNum);
        }
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Relive_Speak);
        if (roleType == RoleType.T_Tank)
		{
            // The saved Hp is restored to MaxHp before the in-game object is revived.
            Data.self._savePlayers[roleI].Hp = Data.self._savePlayers[roleI].MaxHp;
            // Battle mode restarts the round: it goes back to the entry state, restarts, revives
            // the player and sets the rival to idle.
            if (Data.self.curGameMode == GameMode.对战模式)
            {
                BattleMode.Instance.SetBattleModeState(BattleMode.BattleModeEnum.进场);
                BattleMode.Instance.SetRestart();
                BattleMode.Instance.battlePlayer.SetRelive();
                BattleMode.Instance.battleRival.SetState(BattleObject.BattleObjState.待机);
            }
            else
            {
                Player.self.SetRevive();
            }
            beTankDead = false;
		}
		else if (roleType == RoleType.T_Plane)
		{
            Data.self._saveFollowC[roleI].Hp = Data.self._saveFollowC[roleI].MaxHp;
            FollowC.self.relife();
            bePlaneDead = false;
        }

		// Skill cooldowns are refreshed and the save is written after either role revives.
		GamePanel.self.GetSkillCD();
        Data.self.SetSaveData();

        //消费日志
        LogmentItemEnum logmentItemEnum = LogmentMgr.self.GetRoleEnumType(roleType,roleI, LogmentMgr.RoleLogmentType.Relive);
        // The cost type's default enum value is logged as diamonds and any other as gold; a free
        // repair logs 0.
        ConsumeLog consumeLog = new ConsumeLog(logmentItemEnum, costType==default(Constant.T_IitemType)? CostTypeEnum.Cost_Diamond: CostTypeEnum.Cost_Gold, beFreeRepair ? 0 : costNum, ItemTypeEnum.Item_Buy,
            roleType==RoleType.T_Tank? Data.self._savePlayers[roleI].level: Data.self._saveFollowC[roleI].level);
        Logment.self.setConsumeLog(consumeLog);

        // If another role is still dead, the panel stays open and switches to that role, reading
        // the current player or plane index again; only the first role's repair is free.
        if (beTankDead || bePlaneDead)
        {
            beFreeRepair = false;
            if (beTankDead)
            {
                roleType = RoleType.T_Tank;
                roleI = Data.self.curPlayerI;
            }
            else if (bePlaneDead)
            {
                roleType = RoleType.T_Plane;
                roleI = Data.self.curFollowCI;
            }
            showDetials();
        }
        else
        {
            exitPanel();
        }
    }

    /// <summary>
    /// 升级角色
    /// </summary>
    public void BtnUpdate()
    {
        //升级日志
        PageLog logmentPage = new PageLog(PageEnum.Page_Change, "升级", LogmentPathEnum.Path_Update);
        Logment.self.setPageGoto(logmentPage);

        // While the Teach_Dead_UP step is showing, the upgrade panel opens in its tutorial mode
        // and the free-upgrade step points at its button; otherwise the upgrade panel opens
        // normally.
        if (PanelTeach.bePanelActive()
            && PanelTeach.self.teachEnum == TeachEnum.Teach_Dead_UP)
        {
            PanelUpdate.OpenPanel(roleType, roleI, true);
            PanelTeach.OpenPanel(TeachEnum.Teach_FreeUp, PanelUpdate.self.btnUPLV.transform, Data.self.selectChapterI);
        }
        else
        {
            PanelUpdate.OpenPanel(roleType, roleI, false);
        }
    }

    void showSettlePushPay()
	{
        // Any role type other than T_Tank shows the plane preview.
        if (roleType == RoleType.T_Tank)
		{
            showTanks.gameObject.SetActive(true);
            showPlanes.gameObject.SetActive(false);
            showTanks.showTanks(roleI);
		}
		else 
		{
            showTanks.gameObject.SetActive(false);
            showPlanes.gameObject.SetActive(true);
            showPlanes.showPlanes(roleI);
        } 
    }

}
