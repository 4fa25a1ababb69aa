using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chapter's goal before it starts: the goal, the role to take, and Start (which costs 1 energy).
/// </summary>
public class PanelLevelGoal : PanelBase
{
    private const string panelName = "PanelLevelGoal";
    public static PanelLevelGoal self;
    public GoalPush goalPush;
    public Text chapterTX;
    public Text goalTX;
    public Text enargyTX;
    // The cards the player may take into the chapter; a card's mark shows it picked (0 coin, 1 shield, 2 time).
    public GameObject btnCardCoin;
    public GameObject btnCardShield;
    public GameObject btnCardTime;
    public GameObject[] cardPicked;
    static readonly LogmentItemEnum[] cards = { LogmentItemEnum.Item_Card_Cion, LogmentItemEnum.Item_Card_Shield, LogmentItemEnum.Item_Card_Time };
    int chapterI;

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    public static void OpenPanel(int chapterI)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelLevelGoal>();
        }
        self.openPanel(chapterI);
    }

    void Awake()
    {
        AddEventListener(btnCardCoin, btnCardShield, btnCardTime);
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    public void openPanel(int chapterI)
    {
        this.chapterI = chapterI;
        gameObject.SetActive(true);
        chapterTX.text = "第" + (chapterI + 1) + "关";
        goalTX.text = GetGoalStr(ChapterMgr.self.chaptersCtrl[chapterI]);
        goalPush.pushRoleShow.roleType = RoleType.T_Tank;
        goalPush.showPushDetails();
        for (int i = 0; i < cardPicked.Length; i++)
        {
            cardPicked[i].SetActive(false);
        }
    }

    // The energy a chapter costs, and the time to the next point while it is below the cap.
    void Update()
    {
        EnargyMgr enargy = EnargyMgr.self;
        enargyTX.text = enargy.curEnargy + "/" + enargy.MAX_NUM + (enargy.curEnargy < enargy.MAX_NUM ? " " + enargy.getSubTime() : "");
    }

    static string GetGoalStr(ChapterMgr.ChapterContrl chapter)
    {
        switch (chapter.chapterType)
        {
            case ChapterTargetType.Resuce_Animal_Mode:
                return "拯救" + chapter.resuceAnimalModeNums + "波小动物";
            case ChapterTargetType.Resuce_Animal:
                return "拯救" + chapter.resuceAnimalNum + "只小动物";
            case ChapterTargetType.Resuce_Boss:
                return "击败大头目";
            case ChapterTargetType.Limit_Time:
                return "坚守阵地" + chapter.limitTime + "秒";
        }
        return "抵达终点";
    }

    public void exitPanel()
    {
        gameObject.SetActive(false);
    }

    // The card buttons; the others are BtnControlLevelGoal's. Only an owned card can be picked; a second click puts it back.
    protected override void OnButtonClick(GameObject go)
    {
        int card = go == btnCardCoin ? 0 : go == btnCardShield ? 1 : 2;
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Click);
        if (ItemManager.GetInstance.GetItem(cards[card]).Count > 0)
        {
            cardPicked[card].SetActive(!cardPicked[card].activeSelf);
        }
    }

    public override void BtnBack()
    {
        exitPanel();
    }

    // A wrecked tank or plane (when asked to check it) goes to repair first; no energy opens the energy tip.
    public void BtnStart(bool showRepairTank, bool showRepairPlane)
    {
        if (showRepairTank && Data.self._savePlayers[Data.self.curPlayerI].Hp <= 0)
        {
            PanelRepairTips.OpenPanel(RoleType.T_Tank, Data.self.curPlayerI);
            return;
        }
        if (showRepairPlane && Data.self._saveFollowC[Data.self.curFollowCI].Hp <= 0)
        {
            PanelRepairTips.OpenPanel(RoleType.T_Plane, Data.self.curFollowCI);
            return;
        }
        if (!EnargyMgr.self.updateEnargy(-1))
        {
            PanelHeartTips.OpenPanel();
            return;
        }
        exitPanel();
        Data.self.curGameMode = GameMode.普通模式;
        Data.self.selectChapterI = chapterI;
        Data.self.SetSaveData();
        PanelSelectChapter.self.exitPanel();
        Data.self.beUseCardAddCoin = UseCard(0);
        Data.self.beUseCardShield = UseCard(1);
        Data.self.beUseCardAddTime = UseCard(2);
        ChapterMgr.self.loadGameLevel(chapterI);
    }

    // A picked card is spent as the chapter starts.
    bool UseCard(int i)
    {
        return cardPicked[i].activeSelf && ItemManager.GetInstance.UseItem(cards[i], 1, new LogData(ItemTypeEnum.Item_Buy, (int)cards[i], 1, CostTypeEnum.Cost_Coins, PageEnum.Page_Mian.GetHashCode()));
    }
}
