/*
 * Plays chapters through ChapterTests.StartChapter or ToTheBoss, holding J to fire and D to drive
 * with Input.SetKey for some game seconds, then checks panels and the saved values on Data.self.
 * Coins and the passed chapter are read before play, so payments are checked as differences.
 * ToTheBoss and WaitForDeath bring a chapter-5 run to the tank's death for the repair tests.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ChapterEndTests
{
    [Fact]
    public void DrivingToTheEndOfChapterOneWinsPaysAndOpensChapterTwo()
    {
        GameHost host = ChapterTests.StartChapter();
        int coins = Data.self.saveCoin;
        // Fires and drives on for the whole 35 seconds; both keys are released afterwards, so the
        // later waits run with no input.
        Input.SetKey(KeyCode.J, true);
        Input.SetKey(KeyCode.D, true);
        TestGame.Run(host, "wait 35");
        Input.SetKey(KeyCode.J, false);
        Input.SetKey(KeyCode.D, false);
        Assert.True(Data.self.isGameWin);
        TestGame.Run(host, "wait 8");
        // The closing story line is on screen before the win panel, which opens only after btnNext
        // below.
        Assert.Contains("熊大：森林保住了！", host.Execute("show"));
        Assert.False(PanelGameSuccess.bePanelActive());
        TestGame.Run(host, "click PanelStoryDialog/btnNext", "wait 1");
        Assert.True(PanelGameSuccess.bePanelActive());
        // Coins rose by exactly the reward of chapter index 0, and savePassChapterI 0 marks that
        // chapter as passed.
        Assert.Equal(coins + ChapterMgr.self.getChapterRewardCoins(0), (int)Data.self.saveCoin);
        Assert.Equal(0, Data.self.savePassChapterI);
        Assert.Equal(3, Data.self.chapterStars[0]);
        // Energy is at MAX_NUM again, although starting a chapter takes one (see ChapterTests).
        Assert.Equal(EnargyMgr.self.MAX_NUM, EnargyMgr.self.curEnargy);
        host.Execute("quit");
    }

    [Fact]
    public void AWinSlowerThanTheLastTimeGoalEarnsTwoStars()
    {
        GameHost host = ChapterTests.StartChapter();
        // Idling 125 seconds before the 30-second drive puts the pass time between 120 and 180
        // seconds, which earns 2 stars against the 3 of the quick win above.
        TestGame.Run(host, "wait 125");
        Input.SetKey(KeyCode.D, true);
        TestGame.Run(host, "wait 30");
        Input.SetKey(KeyCode.D, false);
        TestGame.Run(host, "wait 8", "click PanelStoryDialog/btnNext", "wait 1");
        Assert.True(PanelGameSuccess.bePanelActive());
        Assert.InRange(Data.self.passGameUseTime, 120f, 180f);
        Assert.Equal(2, Data.self.chapterStars[0]);
        host.Execute("quit");
    }

    [Fact]
    public void ChapterTwosBarCountsTheRescuedAndWithNoClosingLinesItsWinGoesStraightToTheWinPanel()
    {
        // savePassChapterI 0 makes chapter index 1 the next one started.
        GameHost host = ChapterTests.StartChapter("{\"ints\":{\"savePassChapterI\":0}}");
        int coins = Data.self.saveCoin;
        SpriteNumber rescued = GamePanel.self.taskTopShow.GetComponent<TopTaskShow>().allAnimalNums;
        Assert.Equal(0f, rescued.number);
        Input.SetKey(KeyCode.J, true);
        // Fires for up to 60 game seconds and stops as soon as isGameWin is set; meanwhile the
        // rescued counter goes from 0 to 5.
        for (int i = 0; i < 60 && !Data.self.isGameWin; i++)
        {
            TestGame.Run(host, "wait 1");
        }
        Input.SetKey(KeyCode.J, false);
        Assert.Equal(5f, rescued.number);
        // This chapter has no closing story, so after the wait the win panel is up, the dialog is
        // inactive, and coins rose by the reward of chapter index 1.
        TestGame.Run(host, "wait 8");
        Assert.True(PanelGameSuccess.bePanelActive());
        Assert.False(PanelStoryDialog.self.gameObject.activeSelf);
        Assert.Equal(coins + ChapterMgr.self.getChapterRewardCoins(1), (int)Data.self.saveCoin);
        host.Execute("quit");
    }

    // Chapter 5 (tutorials over but the death one unless said): fire until the boss comes, then stay in its attacks.
    static GameHost ToTheBoss(string prefs)
    {
        // prefs is spliced into the ints object, so callers pass bare pairs; "Diamond":25, for
        // example, gives ..."TeachTimes4":-1,"Diamond":25}}.
        string data = TestGame.NewDataFolder();
        File.WriteAllText(Path.Combine(data, "playerprefs.json"), "{\"ints\":{\"savePassChapterI\":3,\"TeachTimes1\":-1,\"TeachTimes2\":-1,\"TeachTimes3\":-1,\"TeachTimes4\":-1," + prefs + "}}");
        GameHost host = TestGame.Boot(data, "--seed", "1");
        TestGame.Run(host, "wait 20", "call PanelMainMenu BtnStart", "wait 3", "click PanelSelectTank/btnStart", "wait 3", "click PanelSelectPlane/btnLeft",
            "wait 1", "click PanelSelectPlane/btnStart", "wait 3", "click PanelSelectChapter/btnStart", "wait 2", "click PanelLevelGoal/btnStart", "wait 5");
        Input.SetKey(KeyCode.J, true);
        TestGame.Run(host, "wait 15");
        Input.SetKey(KeyCode.J, false);
        return host;
    }

    static void WaitForDeath(GameHost host)
    {
        // Waits up to 60 game seconds for the revive panel; the death must also set
        // Player.self.isDead and pause time at scale 0.
        for (int i = 0; i < 60 && !PanelGameRelive.bePanelActive(); i++)
        {
            TestGame.Run(host, "wait 1");
        }
        Assert.True(Player.self.isDead && PanelGameRelive.bePanelActive());
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TheBossKillsTheTankTheFirstRepairIsTaughtFreeAndTheNextCostsDiamonds()
    {
        GameHost host = ToTheBoss("\"Diamond\":25");
        for (int i = 0; i < 30 && Player.self.curHp == Player.self.maxHp; i++)
        {
            TestGame.Run(host, "wait 1");
        }
        Assert.Contains("HpIma fill=0.", host.Execute("show"));
        WaitForDeath(host);
        // TeachTimes6 is not set here, so the first death opens the Teach_Dead_UP lesson.
        Assert.Equal(TeachEnum.Teach_Dead_UP, PanelTeach.self.teachEnum);
        // Upgrades the tank to level 2 from the revive panel, then repairs; this first repair is
        // free, so diamonds stay at 25 and both HP and time scale are restored.
        TestGame.Run(host, "click PanelGameRelive/btnUpLv", "click PanelUpdate/btnUPLV", "click PanelUpdate/btnBack", "click PanelGameRelive/btnRepair", "wait 1");
        Assert.Equal(2, (int)Data.self._savePlayers[0].level);
        Assert.Equal(25, (int)Data.self.saveDiamond);
        Assert.False(PanelGameRelive.bePanelActive() || PanelTeach.bePanelActive() || Player.self.isDead);
        Assert.Equal(Player.self.maxHp, Player.self.curHp);
        Assert.Equal(1f, Time.timeScale);
        WaitForDeath(host);
        Assert.False(PanelTeach.bePanelActive());
        TestGame.Run(host, "click PanelGameRelive/btnRepair", "wait 1");
        // The second repair, with no lesson, takes 10 diamonds: 25 - 10 = 15.
        Assert.Equal(15, (int)Data.self.saveDiamond);
        Assert.False(PanelGameRelive.bePanelActive() || Player.self.isDead);
        host.Execute("quit");
    }

    [Fact]
    public void TooFewDiamondsOnlyOfferAnUnpaidTopUpAndGivingUpReturnsToTheGarage()
    {
        GameHost host = ToTheBoss("\"TeachTimes6\":-1,\"Diamond\":5");
        int coins = Data.self.saveCoin, passed = Data.self.savePassChapterI;
        WaitForDeath(host);
        TestGame.Run(host, "click PanelGameRelive/btnRepair", "wait 1");
        // 5 diamonds are too few to repair, so the real-money tip opens; its buy button pays
        // nothing and returns to the revive panel with the tank still dead.
        Assert.True(PanelRMBTips.bePanelActive());
        TestGame.Run(host, "click PanelRMBTips/btnBuy", "wait 1");
        Assert.True(Player.self.isDead && PanelGameRelive.bePanelActive() && !PanelRMBTips.bePanelActive());
        Assert.Equal(5, (int)Data.self.saveDiamond);
        TestGame.Run(host, "click PanelGameRelive/btnBack", "wait 1");
        Assert.True(PanelGameFail.bePanelActive());
        // The controller shows only the owned tank's upgrade, which costs as in the garage.
        Assert.StartsWith("no active object", host.Execute("click PanelFail/settleBtnContrl/btnUnLockTF"));
        Assert.StartsWith("no active object", host.Execute("click PanelFail/settleBtnContrl/btnRepairTF"));
        TestGame.Run(host, "click PanelFail/settleBtnContrl/btnUpLvTF");
        Assert.Contains("costTX \"" + RoleCostData.self.upLVCost[1].costNum + "\"", host.Execute("show"));
        // Going on from the fail panel returns to the garage unpaused, with coins, diamonds and
        // passed chapter unchanged and the tank's saved Hp at 0.
        TestGame.Run(host, "click PanelFail/btnNext", "wait 5");
        Assert.True(PanelSelectTank.bePanelActive());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(coins, (int)Data.self.saveCoin);
        Assert.Equal(5, (int)Data.self.saveDiamond);
        Assert.Equal(passed, Data.self.savePassChapterI);
        Assert.Equal(0, (int)Data.self._savePlayers[0].Hp);
        host.Execute("quit");
    }

    [Fact]
    public void ABossKilledBeforeItsRightBlowLandsNeverStrikes()
    {
        GameHost host = ToTheBoss("\"TeachTimes6\":-1");
        Boss0_0 boss = (Boss0_0)ChapterMgr.self.CurLockBoss;
        // A death effect, as the boss prefab has, keeps the dying boss on the field for a second.
        boss._Dead = new[] { new Enemy.DeadEffect { EffectObj = new GameObject("bossBlast"), EffectCD = 1 } };
        // Steps in tenths of a second, for up to 15 seconds, until the boss starts its right
        // attack, whose object is still inactive at that point.
        for (int i = 0; i < 150 && boss.curStateEnum != Boss0_0.StateEnum.RightAttack; i++)
        {
            TestGame.Run(host, "wait 0.1");
        }
        Assert.False(boss.Attacks[1].gameObject.activeSelf);
        // Damage equal to curHp kills the boss; for the next second, while the death effect holds
        // it on the field, the attack object must stay off.
        boss.SetReceiveAttack(boss.curHp, Vector3.zero, false, HurtType.Red, 0, HurtEffectType.Normal);
        for (int i = 0; i < 10; i++)
        {
            TestGame.Run(host, "wait 0.1");
            Assert.False(boss.Attacks[1].gameObject.activeSelf);
        }
        host.Execute("quit");
    }
}
