/*
 * Opening shows the role preview with the tank selected. Start checks the current tank's health
 * first and then spends 1 energy. Only when both pass does it close this panel and the chapter
 * select and load the level in endless mode.
 */
using UnityEngine;

/// <summary>
/// The endless mode's start: the role to take and Start (which costs 1 energy).
/// </summary>
public class PanelLevelGoalEndLess : PanelBase
{
    private const string panelName = "PanelLevelGoalEndLess";
    public static PanelLevelGoalEndLess self;
    public GoalPush goalPush;
    public GameObject btnStart;
    public GameObject btnBack;

    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelLevelGoalEndLess>();
        }
        self.openPanel();
    }

    void Awake()
    {
        AddEventListener(btnStart, btnBack);
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    public void openPanel()
    {
        gameObject.SetActive(true);
        goalPush.pushRoleShow.roleType = RoleType.T_Tank;
        goalPush.showPushDetails();
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == btnStart)
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Click);
            BtnStart();
        }
        else if (go == btnBack)
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
            BtnBack();
        }
    }

    public override void BtnBack()
    {
        gameObject.SetActive(false);
    }

    void BtnStart()
    {
        // Hp 0 or below sends the player to repair, before any energy is spent.
        if (Data.self._savePlayers[Data.self.curPlayerI].Hp <= 0)
        {
            PanelRepairTips.OpenPanel(RoleType.T_Tank, Data.self.curPlayerI);
            return;
        }
        // A false result leaves this panel open and shows the energy tip instead.
        if (!EnargyMgr.self.updateEnargy(-1))
        {
            PanelHeartTips.OpenPanel();
            return;
        }
        gameObject.SetActive(false);
        Data.self.curGameMode = GameMode.无尽模式;
        PanelSelectChapter.self.exitPanel();
        // The level is the last selected chapter, selectChapterI, which is neither changed nor
        // saved here.
        ChapterMgr.self.loadGameLevel(Data.self.selectChapterI);
    }
}
