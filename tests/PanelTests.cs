/*
 * Checks three panels' rules on booted hosts: a paid gift pack granted by a billing result and
 * still owned after a restart, a coin repair refused when short and charged when affordable, and
 * the chapter gift button skipping a pack already bought. Tests open panels directly, click
 * through TestGame.Run and read Data.self.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The panels' rules.
public class PanelTests
{
    [Fact]
    public void PaidGiftPackIsGrantedOnceAndKeptOverARestart()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 20");
        Assert.False(PanelGiftRole1CJ.CheckBuy());
        // Clicking btnBuy starts the purchase; handleResult("1") then delivers the paid answer
        // that grants the pack.
        PanelGiftRole1CJ.OpenPanel(false, false);
        TestGame.Run(host, "click PanelGiftRole1CJ/btnBuy");
        Payment.self.handleResult("1");
        Assert.True(PanelGiftRole1CJ.CheckBuy());
        // The pack's effect is checked on tank index 4, which goes to level 1.
        Assert.Equal(1, (int)Data.self._savePlayers[4].level);
        Assert.False(PanelGiftRole1CJ.self.gameObject.activeSelf);
        host.Execute("quit");
        TestGame.Boot(data);
        Assert.True(PanelGiftRole1CJ.CheckBuy());
    }

    [Fact]
    public void RepairCostingCoinsIsRefusedWhenShortAndPaidOtherwise()
    {
        GameHost host = TestGame.Boot();
        TestGame.Run(host, "wait 20");
        Data.SavePlayer tank = Data.self._savePlayers[0];
        // Half Hp makes a repair needed; 499 coins is one below the 500 price that the second
        // attempt proves (600 − 500 = 100).
        tank.Hp = tank.MaxHp / 2;
        Data.self.saveCoin = 499;
        PanelRepairTips.OpenPanel(RoleType.T_Tank, 0);
        TestGame.Run(host, "click PanelRepairTips/btnRepair");
        // Being short opens PanelRMBTips and leaves both Hp and coins as they were.
        Assert.True(PanelRMBTips.bePanelActive());
        Assert.Equal(tank.MaxHp / 2, (int)tank.Hp);
        Assert.Equal(499, (int)Data.self.saveCoin);
        TestGame.Run(host, "click PanelRMBTips/btnBack");
        Data.self.saveCoin = 600;
        TestGame.Run(host, "click PanelRepairTips/btnRepair");
        Assert.Equal((int)tank.MaxHp, (int)tank.Hp);
        // 600 coins minus the 500 repair price leaves 100, and Hp is back to MaxHp.
        Assert.Equal(100, (int)Data.self.saveCoin);
        Assert.False(PanelRepairTips.self.gameObject.activeSelf);
    }

    [Fact]
    public void ChapterGiftButtonOffersTheFirstPackNotBought()
    {
        string data = TestGame.NewDataFolder();
        // Written before Boot so the game loads saveBuyGiftQGLW as already bought.
        File.WriteAllText(Path.Combine(data, "playerprefs.json"), "{\"ints\":{\"saveBuyGiftQGLW\":1}}");
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 20");
        PanelSelectChapter.OpenPanel(false, false);
        TestGame.Run(host, "click PanelSelectChapter/btnGift", "wait 1");
        // The self check comes first because the panel may never have been created; then only its
        // active state is read.
        Assert.False(PanelGiftQGLW.self && PanelGiftQGLW.self.gameObject.activeSelf);
        Assert.True(PanelGiftRole1CJ.self && PanelGiftRole1CJ.self.gameObject.activeSelf);
        host.Execute("quit");
    }
}
