/*
 * Offers a tank or plane role in one of two modes stored at open: a free try that swaps the role
 * into the running level, or a buy that unlocks it through Data. The try mode pauses the game
 * while open. exitPanel reads the stored beBuy to decide whether to unpause and restart the
 * level's start animation. OpenPanel caches the instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers a role: in a level it is taken for free for that level; outside (beBuy) it is the role's
/// unlock offer at its price.
/// </summary>
public class PanelTryUseRole : PanelBase
{
    private const string panelName = "PanelTryUseRole";
    public static PanelTryUseRole self;
    public Text roleName;
    public GameObject btnTry;
    public GameObject btnBuy;
    public GameObject btnBack;
    RoleType roleType;
    int roleI;
    bool beBuy;
    bool beStrong;
    Action buyBack;

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    public static void OpenPanel(RoleType roleType, int roleI, bool beBuy = false, bool beGameSuccessPop = false, Action buyBack = null, bool beStrong = false)
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelTryUseRole>();
        }
        self.openPanel(roleType, roleI, beBuy, buyBack, beStrong);
    }

    void Awake()
    {
        AddEventListener(btnTry, btnBuy, btnBack);
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    void openPanel(RoleType roleType, int roleI, bool beBuy, Action buyBack, bool beStrong)
    {
        this.roleType = roleType;
        this.roleI = roleI;
        this.beBuy = beBuy;
        this.buyBack = buyBack;
        this.beStrong = beStrong;
        gameObject.SetActive(true);
        roleName.text = roleType == RoleType.T_Tank ? Constant.self.tankNamesStr[roleI] : Constant.self.planeNamesStr[roleI];
        // Only one action button shows, and only the try mode pauses, matching the unpause in
        // exitPanel.
        btnTry.SetActive(!beBuy);
        btnBuy.SetActive(beBuy);
        if (!beBuy)
            TimeScale.SetPause(true);
    }

    void exitPanel()
    {
        gameObject.SetActive(false);
        // Buy mode never paused, so it neither unpauses nor touches the level start.
        if (beBuy)
            return;
        TimeScale.SetPause(false);
        // The level start waited for this offer (Player.cs).
        if (GamePanel.bePanelActive() && !ChapterMgr.self.GameStart)
            GamePanel.self.setStartTaskAni();
    }

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnTry)
            BtnTry();
        else if (go == btnBuy)
            BtnBuy();
        else if (go == btnBack)
            BtnBack();
    }

    public override void BtnBack()
    {
        exitPanel();
    }

    // The player's own role comes back when the level ends (GamePanel.OnDisable, the settle panels).
    void BtnTry()
    {
        if (roleType == RoleType.T_Tank)
        {
            // The new tank is spawned where the old one stood; the lines after it read Player.self
            // as the new instance.
            Vector3 pos = Player.self.transform.position;
            Destroy(Player.self.gameObject);
            Instantiate(GamePlayers.self.players[roleI], pos, Quaternion.identity);
            Player.self.IsShiYong = true;
            // The previous index is saved before curPlayerI is overwritten, so the own role can be
            // restored later.
            Data.self.tryLastPlayerI = Data.self.curPlayerI;
            Data.self.curPlayerI = roleI;
            CameraMgr.self.SetFollowTarget(Player.self.transform);
            FollowC.self.setPlayerself(Player.self);
            GamePanel.self.GetSkillCD();
        }
        else
        {
            Data.self.creatnewplane(roleI);
        }
        exitPanel();
    }

    // Data.unLockGameRoleBuy charges the role's price while this panel is open.
    void BtnBuy()
    {
        // Copied to a local so that a later reopen with another callback does not change what this
        // purchase calls back.
        Action back = buyBack;
        Data.self.unLockGameRoleBuy(roleType, roleI, () =>
        {
            if (back != null)
                back();
            // With beStrong, a successful buy also hides the strong display on an open settle
            // panel; no fail callback is given.
            if (beStrong && PanelBattleSettle.bePanelActive())
                PanelBattleSettle.self.SetShowStrong(false);
            exitPanel();
        }, null);
    }
}
