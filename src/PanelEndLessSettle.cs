/*
 * Opening pauses the game, marks the endless reward, refreshes role health, shows the run's
 * targets and has SettleReward fill its slots. Each slot is then typed from rewardTypes by index,
 * positive amounts are added to the save, and the save is written once, after the display. Back
 * lifts the pause and returns to the chapter view through GamePanel.
 */
using UnityEngine;

/// <summary>
/// The end of an endless run: distance, stations and rescues, the rewards (credited and saved), and
/// the way back to the garage.
/// </summary>
public class PanelEndLessSettle : PanelBase
{
    private const string panelName = "PanelEndLessSettle";
    public static PanelEndLessSettle self;
    public SettleTarget settleTarget;
    public SettleReward settleReward;
    public GameObject btnBack;
    // The reward slots' order (SettleReward): coins, debris, diamonds, flowers.
    static readonly Constant.T_IitemType[] rewardTypes =
    {
        Constant.T_IitemType.Coins, Constant.T_IitemType.Debris_Role1_3_TTC, Constant.T_IitemType.Diamonds, Constant.T_IitemType.小红花
    };

    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelEndLessSettle>();
        }
        self.openPanel();
    }

    void Awake()
    {
        AddEventListener(btnBack);
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    public void openPanel()
    {
        GamePanel.self.SetJoySticMove();
        gameObject.SetActive(true);
        TimeScale.SetPause(true);
        Data.self.isEndLessReward = true;
        Data.self.UpdateGamePlayRoleHp();
        settleTarget.showSettleTarget(true, true);
        settleReward.GetRewardDataOnEndLess();
        // gameItems must not have more than rewardTypes' four entries, or rewardTypes[i] runs out
        // of range.
        for (int i = 0; i < settleReward.gameItems.Length; i++)
        {
            settleReward.gameItems[i].itemType = rewardTypes[i];
            // A zero or negative amount is still shown but is not added to the save.
            if (settleReward.gameItems[i].itemNum > 0)
            {
                Data.self.upateGameSaveData(rewardTypes[i], settleReward.gameItems[i].itemNum);
            }
        }
        settleReward.showDetials();
        Data.self.SetSaveData();
    }

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBack)
            BtnBack();
    }

    public override void BtnBack()
    {
        gameObject.SetActive(false);
        // Unpausing here undoes the pause set when the panel opened; without it the chapter view
        // would stay frozen.
        TimeScale.SetPause(false);
        GamePanel.self.GoBackCapter();
    }
}
