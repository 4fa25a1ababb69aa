/*
 * Offline reward popup that pays a one-time 100 coins, with a PlayerPrefs string flag marking the
 * claim. Both buttons close the panel, initialise the payment operator and continue to the
 * seven-day login check. getOnlineRewardData loads the flag and saveOnlineRewardData stores it.
 */
using UnityEngine;

public class PanelOnlineReward : MonoBehaviour
{
    private const string panelName = "PanelOnlineReward";
    public static bool hasGetOnlineReward;
    public static PanelOnlineReward self;

    //------------------------------------
    void Awake()
    {
        self = this;
    }
    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform tf = UiMgr.self.GetPanel(PanelOnlineReward.panelName);
            self = tf.GetComponent<PanelOnlineReward>();
        }
        self.openPanel();
    }

    public void openPanel()
    {
        gameObject.SetActive(true);

    }
    //------------------------------------------------------

    public void BtnReward()
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        Payment.self.SetMobileNet();
        Payment.self.InitOperator();
        // A repeat claim only shows the already-claimed tip and then continues the same way.
        if (hasGetOnlineReward)
        {
            gameObject.SetActive(false);
            UiMgr.self.panelShowTips.ShowWordTips("在线奖励已领取");
            PanelSevenLogin.showSevenLogin();
        }
        else
        {
            hasGetOnlineReward = true;
            Data.self.upateGameSaveData(Constant.T_IitemType.Coins, 100);
            // The flag is saved right after the payout, so later claims take the already-claimed
            // branch.
            saveOnlineRewardData();
            gameObject.SetActive(false);
            UiMgr.self.panelShowTips.ShowWordTips("领取成功");
            PanelSevenLogin.showSevenLogin();
        }
    }

    public void BtnBack()
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        gameObject.SetActive(false);
        PanelSevenLogin.showSevenLogin();
        Payment.self.InitOperator();
    }


    public static void saveOnlineRewardData()
    {
        PlayerPrefs.SetString("hasGetOnlineReward", hasGetOnlineReward ? "1" : "0");
    }

    public static void getOnlineRewardData()
    {
        // Any stored value other than "1", including a missing key, reads as not claimed.
        hasGetOnlineReward = PlayerPrefs.GetString("hasGetOnlineReward") == "1" ? true : false;
    }
}
