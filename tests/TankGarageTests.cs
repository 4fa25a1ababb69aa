/*
 * Opens the tank garage on a save seeded with coins and checks the upgrade, max-level, shortfall
 * and unlock paths against the cost tables in RoleCostData. Coin costs are paid on the spot.
 * Real-money buys appear as SDK ids in Billing's charges list and change nothing until
 * handleResult("1") answers paid.
 */
using com.dorteza.PaymentSdkV2;
using UnityEngine;
using Xunit;

// The tank garage, reached from the main menu's start.
public class TankGarageTests
{
    public static PaymentJoy Billing { get { return (PaymentJoy)JavaClassAttribute.Instance("com.dorteza.PaymentSdkV2.PaymentJoy"); } }

    // A save with these coins, written through PlayerPrefs before the game starts, then the tank garage open.
    static GameHost Garage(int coins)
    {
        string data = TestGame.NewDataFolder();
        Engine.DataFolder = data;
        // DeleteAll drops prefs left over from an earlier test, since every test shares one
        // process; Engine.DataFolder is pointed first at the same folder that Boot is given.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Coin", coins);
        PlayerPrefs.Save();
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 20", "call PanelMainMenu BtnStart", "wait 3");
        Assert.True(PanelSelectTank.bePanelActive());
        return host;
    }

    [Fact]
    public void UpgradeInTheUpdatePanelRaisesTheLevelByOneAndTakesTheTableCost()
    {
        GameHost host = Garage(5000);
        TestGame.Run(host, "click PanelSelectTank/tanksBtnContrl/btnUpdate", "wait 2", "click PanelTankUpdate/tanksBtnCntrl/btnUpdate", "wait 1");
        Assert.Equal(2, (int)Data.self._savePlayers[0].level);
        // The cost is read from upLVCost[1] rather than written as a number, so the balance is
        // 5000 minus that entry whatever the table holds.
        Assert.Equal(5000 - RoleCostData.self.upLVCost[1].costNum, (int)Data.self.saveCoin);
        Assert.Equal(2, PlayerPrefs.GetInt("Player0Level"));
        Assert.Contains("levelTX \"Lv.2\"", host.Execute("show"));
        // Execute is used here instead of Run because the expected answer starts with "no ", which
        // Run treats as a failed command.
        Assert.StartsWith("no active object", host.Execute("click PanelTankUpdate/tanksBtnCntrl/btnUnLockTF"));
    }

    [Fact]
    public void TooFewCoinsOpenTheShortfallTipAndAnUnpaidTopUpChangesNothing()
    {
        // 500 coins fall short of the first upgrade, so the tip opens; its real-money request is
        // answered unpaid, leaving level 1 and 500 coins.
        GameHost host = Garage(500);
        TestGame.Run(host, "click PanelSelectTank/tanksBtnContrl/btnUpdate", "wait 2", "click PanelTankUpdate/tanksBtnCntrl/btnUpdate", "wait 1");
        Assert.True(PanelRMBTips.bePanelActive());
        TestGame.Run(host, "click PanelRMBTips/btnBuy", "wait 1");
        Assert.False(PanelRMBTips.bePanelActive());
        Assert.Equal(1, (int)Data.self._savePlayers[0].level);
        Assert.Equal(500, (int)Data.self.saveCoin);
    }

    [Fact]
    public void MaxLevelBuyWaitsForPaymentThenCapsAtMaxLevelAndHidesTheUpgrade()
    {
        GameHost host = Garage(0);
        TestGame.Run(host, "click PanelSelectTank/tanksBtnContrl/btnUpdate", "wait 2", "click PanelTankUpdate/tanksBtnCntrl/btnMaxLevelTF", "wait 1");
        Assert.Equal(RoleCostData.self.maxLevelCost.SdkId, Billing.charges[Billing.charges.Count - 1]);
        // The level stays 1 while the request is pending; only the paid answer lifts it to
        // MaxLevel and removes the upgrade button.
        Assert.Equal(1, (int)Data.self._savePlayers[0].level);
        Payment.self.handleResult("1");
        Assert.Equal(RoleCostData.self.MaxLevel, (int)Data.self._savePlayers[0].level);
        Assert.StartsWith("no active object", host.Execute("click PanelTankUpdate/tanksBtnCntrl/btnUpdate"));
    }

    [Fact]
    public void RealMoneyUnlockStaysLockedWhenBillingAnswersUnpaid()
    {
        GameHost host = Garage(3000);
        TestGame.Run(host, "click PanelSelectTank/btnLeft", "wait 1.5", "click PanelSelectTank/btnLeft", "wait 1.5",
            "click PanelSelectTank/btnLeft", "wait 1.5", "click PanelSelectTank/tanksBtnContrl/btnUnLockTF", "wait 1");
        // Three moves left land on index 4, a tank with no upgrade button; level 0 and 3000 coins
        // show that the unpaid unlock changed nothing.
        Assert.Equal(4, Data.self.curPlayerI);
        Assert.StartsWith("no active object", host.Execute("click PanelSelectTank/tanksBtnContrl/btnUpdate"));
        Assert.Equal(RoleCostData.self.buyTankCost[4].buyRoleCost.SdkId, Billing.charges[Billing.charges.Count - 1]);
        Assert.Equal(0, (int)Data.self._savePlayers[4].level);
        Assert.Equal(3000, (int)Data.self.saveCoin);
    }
}
