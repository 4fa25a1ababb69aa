using UnityEngine;
using Xunit;

public class ChapterEndTests
{
    [Fact]
    public void DrivingToTheEndOfChapterOneWinsPaysAndOpensChapterTwo()
    {
        GameHost host = ChapterTests.StartChapter();
        int coins = Data.self.saveCoin;
        Input.SetKey(KeyCode.J, true);
        Input.SetKey(KeyCode.D, true);
        TestGame.Run(host, "wait 35");
        Input.SetKey(KeyCode.J, false);
        Input.SetKey(KeyCode.D, false);
        Assert.True(Data.self.isGameWin);
        TestGame.Run(host, "wait 8");
        Assert.True(PanelGameSuccess.bePanelActive());
        Assert.Equal(coins + ChapterMgr.self.getChapterRewardCoins(0), (int)Data.self.saveCoin);
        Assert.Equal(0, Data.self.savePassChapterI);
        Assert.Equal(3, Data.self.chapterStars[0]);
        Assert.Equal(EnargyMgr.self.MAX_NUM, EnargyMgr.self.curEnargy);
        host.Execute("quit");
    }

    [Fact]
    public void AWinSlowerThanTheLastTimeGoalEarnsTwoStars()
    {
        GameHost host = ChapterTests.StartChapter();
        TestGame.Run(host, "wait 125");
        Input.SetKey(KeyCode.D, true);
        TestGame.Run(host, "wait 30");
        Input.SetKey(KeyCode.D, false);
        TestGame.Run(host, "wait 8");
        Assert.True(PanelGameSuccess.bePanelActive());
        Assert.InRange(Data.self.passGameUseTime, 120f, 180f);
        Assert.Equal(2, Data.self.chapterStars[0]);
        host.Execute("quit");
    }

    // The death tutorial over (its revive is free): a revive costs the table's price.
    static string NoTutorial(int diamonds) { return PlayTests.NoTutorials.Replace("}}", ",\"Diamond\":" + diamonds + "}}"); }

    [Fact]
    public void ADeathRevivesForItsCostAndPlayGoesOn()
    {
        GameHost host = ChapterTests.StartChapter(NoTutorial(25));
        Player.self.SetReceiveAttack(Player.self.curHp, Vector3.zero);
        TestGame.Run(host, "wait 1");
        Assert.True(PanelGameRelive.bePanelActive());
        Assert.Equal(0f, Time.timeScale);
        TestGame.Run(host, "click PanelGameRelive/btnRepair", "wait 1");
        Assert.Equal(15, (int)Data.self.saveDiamond);
        Assert.False(PanelGameRelive.bePanelActive() || Player.self.isDead);
        Assert.Equal(Player.self.maxHp, Player.self.curHp);
        Assert.Equal(1f, Time.timeScale);
        host.Execute("quit");
    }

    [Fact]
    public void TooFewDiamondsOnlyOfferATopUpAndGivingUpReturnsToTheGarage()
    {
        GameHost host = ChapterTests.StartChapter(NoTutorial(5));
        int coins = Data.self.saveCoin, passed = Data.self.savePassChapterI;
        Player.self.SetReceiveAttack(Player.self.curHp, Vector3.zero);
        TestGame.Run(host, "wait 1", "click PanelGameRelive/btnRepair", "wait 1");
        Assert.True(Player.self.isDead && PanelGameRelive.bePanelActive() && PanelRMBTips.bePanelActive());
        Assert.Equal(5, (int)Data.self.saveDiamond);
        TestGame.Run(host, "click PanelRMBTips/btnBack", "click PanelGameRelive/btnBack", "wait 1");
        Assert.True(PanelGameFail.bePanelActive());
        TestGame.Run(host, "click PanelFail/btnNext", "wait 5");
        Assert.True(PanelSelectTank.bePanelActive());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(coins, (int)Data.self.saveCoin);
        Assert.Equal(5, (int)Data.self.saveDiamond);
        Assert.Equal(passed, Data.self.savePassChapterI);
        Assert.Equal(0, (int)Data.self._savePlayers[0].Hp);
        host.Execute("quit");
    }
}
