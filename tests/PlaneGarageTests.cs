using UnityEngine;
using Xunit;

// The plane garage, reached from the main menu's start through the tank garage.
public class PlaneGarageTests
{
    // A save with these keys, written through PlayerPrefs before the game starts, then the plane garage open.
    static GameHost Garage(params (string key, int value)[] save)
    {
        string data = TestGame.NewDataFolder();
        Engine.DataFolder = data;
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in save)
        {
            PlayerPrefs.SetInt(key, value);
        }
        PlayerPrefs.Save();
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 20", "call PanelMainMenu BtnStart", "wait 3", "click PanelSelectTank/btnStart", "wait 2");
        Assert.True(PanelSelectPlane.bePanelActive());
        return host;
    }

    [Fact]
    public void UpgradeInTheUpdatePanelRaisesThePlaneByOneAndTakesTheTableCost()
    {
        GameHost host = Garage(("Coin", 5000));
        TestGame.Run(host, "click PanelSelectPlane/planeBtnContrl/btnUpdate", "wait 2", "click PanelPlaneUpdate/planeBtnContrl/btnUpdate", "wait 1");
        Assert.Equal(2, (int)Data.self._saveFollowC[0].level);
        Assert.Equal(5000 - RoleCostData.self.upLVCost[1].costNum, (int)Data.self.saveCoin);
        Assert.Equal(1, (int)Data.self._savePlayers[0].level);
        Assert.Contains("levelTX \"Lv.2\"", host.Execute("show"));
        // 黑客战鹰 costs real money: no upgrade for coins, and its unlock stays locked on billing's unpaid answer.
        TestGame.Run(host, "click PanelPlaneUpdate/btnRight", "wait 1", "click PanelPlaneUpdate/btnRight", "wait 1", "click PanelPlaneUpdate/btnRight", "wait 1");
        Assert.StartsWith("no active object", host.Execute("click PanelPlaneUpdate/planeBtnContrl/btnUpdate"));
        TestGame.Run(host, "click PanelPlaneUpdate/planeBtnContrl/btnUnLockTF", "wait 1");
        Assert.Equal(RoleCostData.self.buyPlaneCost[3].buyRoleCost.SdkId, TankGarageTests.Billing.charges[^1]);
        Assert.Equal(0, (int)Data.self._saveFollowC[3].level);
        Assert.Equal(5000 - RoleCostData.self.upLVCost[1].costNum, (int)Data.self.saveCoin);
    }

    [Fact]
    public void ShardsUnlockAPlaneAndRepairPaysByTheDamage()
    {
        // Plane 1 at 50 of 120 Hp: more than half lost, so the last repair price (diamonds).
        GameHost host = Garage(("Diamond", 30), ("FollowC0Hp", 50), ("FollowC0MaxHp", 120), ("planeDebris2", 30));
        TestGame.Run(host, "click PanelSelectPlane/planeBtnContrl/btnRepair", "wait 1", "click PanelRepairTips/btnRepair", "wait 1");
        RoleCostData.CostData cost = RoleCostData.self.repairCost[RoleCostData.self.repairCost.Length - 1];
        Assert.Equal(Constant.T_IitemType.Diamonds, cost.costType);
        Assert.Equal(30 - cost.costNum, (int)Data.self.saveDiamond);
        Assert.Equal(120, (int)Data.self._saveFollowC[0].Hp);

        TestGame.Run(host, "click PanelSelectPlane/btnRight", "wait 1.5", "click PanelSelectPlane/btnRight", "wait 1.5",
            "click PanelSelectPlane/planeBtnContrl/btnUnLockTF", "wait 1");
        Assert.Equal(1, (int)Data.self._saveFollowC[2].level);
        Assert.Equal(0, Data.self.planeDebris[2]);
        Assert.Equal(30 - cost.costNum, (int)Data.self.saveDiamond);
    }
}
