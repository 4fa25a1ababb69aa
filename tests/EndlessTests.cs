/*
 * StartEndless boots a save made by NewSave, and FromGarage goes from the garage through btnWuJin
 * into the endless level, asserting endless mode and a started game. ClearWaves plays until a
 * given total of waves is cleared. The tests check the reward tip, the settlement pay, and that
 * the pay survives a reboot on the same data folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    // From the menu of a save with seven chapters passed (the endless button shows) into the running endless level.
    static GameHost StartEndless(string data)
    {
        GameHost host = TestGame.Boot(data, "--seed", "1");
        TestGame.Run(host, "wait 20", "call PanelMainMenu BtnStart", "wait 3");
        return FromGarage(host);
    }

    static GameHost FromGarage(GameHost host)
    {
        TestGame.Run(host, "click PanelSelectTank/btnStart", "wait 3",
            "click PanelSelectPlane/btnStart", "wait 3", "click PanelSelectChapter/btnWuJin", "wait 2",
            "click PanelLevelGoalEndLess/btnStart", "wait 5", "click PanelStoryDialog/btnNext", "wait 5");
        Assert.Equal(GameMode.无尽模式, Data.self.curGameMode);
        Assert.True(ChapterMgr.self.GameStart);
        return host;
    }

    // Fires all along and drives on while no enemy is near ahead, as a player does.
    static void ClearWaves(GameHost host, int waves)
    {
        Input.SetKey(KeyCode.J, true);
        // Half-second steps, 60 per wave, allow up to 30 game seconds a wave. waves is a total,
        // not a number of further waves, so ClearWaves(host, 14) after 2 plays on until waveNum
        // reaches 15.
        for (int i = 0; i < 60 * waves && EndLessModeMgr.Instance.waveNum <= waves; i++)
        {
            // Drives only while no ground enemy lies below 15 units past the tank's z. With the
            // tank at z 100, an enemy at 110 stops it and one at 120 does not; enemies behind the
            // tank also stop it.
            Input.SetKey(KeyCode.D, !Data.self.curGroundEnemyBionts.Exists(b => b.myTF.position.z < Player.self.myTF.position.z + 15));
            TestGame.Run(host, "wait 0.5");
        }
        Input.SetKey(KeyCode.J, false);
        Input.SetKey(KeyCode.D, false);
        // waveNum is the wave now running, one past the last wave cleared.
        Assert.Equal(waves + 1, EndLessModeMgr.Instance.waveNum);
    }

    static string NewSave()
    {
        string data = TestGame.NewDataFolder();
        File.WriteAllText(Path.Combine(data, "playerprefs.json"), "{\"ints\":{\"savePassChapterI\":6}}");
        return data;
    }

    [Fact]
    public void TheBossOfWaveFifteenKillsTheTankAndTheSettlementPaysTheStationsAndSavesThem()
    {
        string data = NewSave();
        GameHost host = StartEndless(data);
        int coins = Data.self.saveCoin;
        ClearWaves(host, 2);
        TipRewardRole tip = GamePanel.self.tipRewardRole;
        Assert.True(tip.gameObject.activeSelf);
        // After two waves the tip counts 8 and shows the first reward role image.
        Assert.Equal(8f, tip.waveNum.number);
        Assert.Same(tip.rewardRoleIMG[0], tip.roleIMG.sprite);
        ClearWaves(host, 14);
        for (int i = 0; i < 30 && !PanelGameRelive.bePanelActive(); i++)
        {
            TestGame.Run(host, "wait 1");
        }
        Assert.IsType<Boss0_0>(ChapterMgr.self.CurLockBoss);
        Assert.True(Player.self.isDead);
        // Giving up on the revive panel opens the endless settlement, which lists station 15 and
        // pays 700 coins; the reboot below shows that the pay was saved.
        TestGame.Run(host, "click PanelGameRelive/btnBack", "wait 2");
        Assert.True(PanelEndLessSettle.self.gameObject.activeSelf);
        Assert.Contains("2.通过第15站", host.Execute("show"));
        Assert.Equal(coins + 700, (int)Data.self.saveCoin);
        TestGame.Run(host, "click PanelEndLessSettle/btnBack", "wait 5");
        host.Execute("quit");
        TestGame.Run(TestGame.Boot(data), "wait 20");
        Assert.Equal(coins + 700, (int)Data.self.saveCoin);
    }

    [Fact]
    public void ExitAfterOneStationPaysOneAndTheNextRunStartsFromNothing()
    {
        GameHost host = StartEndless(NewSave());
        int coins = Data.self.saveCoin;
        ClearWaves(host, 1);
        TestGame.Run(host, "wait 4", "call GamePanel stopGame", "wait 1", "click PanelGamePause/pauseMenu/btnBackMenu", "wait 1",
            "click PanelBackMainMenuTip/btnOK", "wait 2");
        Assert.True(PanelEndLessSettle.self.gameObject.activeSelf);
        // One station cleared pays 50 coins, the first of the four reward values.
        Assert.Equal(new[] { 50, 1, 1, 0 }, Data.self.endLessRewardItemData);
        Assert.Equal(coins + 50, (int)Data.self.saveCoin);
        TestGame.Run(host, "click PanelEndLessSettle/btnBack", "wait 5");
        FromGarage(host);
        // Damage of 100000 kills the tank at once in the second run. Its settlement shows all-zero
        // rewards and pays nothing more, so the first run's rewards do not carry over.
        Player.self.SetReceiveAttack(100000, Vector3.zero, false, HurtType.Red, 0, HurtEffectType.Normal);
        TestGame.Run(host, "wait 2", "click PanelGameRelive/btnBack", "wait 2");
        Assert.True(PanelEndLessSettle.self.gameObject.activeSelf);
        Assert.Equal(new[] { 0, 0, 0, 0 }, Data.self.endLessRewardItemData);
        Assert.DoesNotContain("rewardItems", host.Execute("show"));
        Assert.Equal(coins + 50, (int)Data.self.saveCoin);
        host.Execute("quit");
    }

    [Fact]
    public void WaveTenGivesPlaneOneForGoodThenTheTipCountsDownToTankFour()
    {
        string data = NewSave();
        GameHost host = StartEndless(data);
        ClearWaves(host, 11);
        TestGame.Run(host, "wait 1");
        // After 11 waves plane 1 is owned at level 1 while tank 4 is still locked; the tip, now on
        // the second reward image, counts 8 again, and the bar shows wave 12.
        Assert.Equal(1, (int)Data.self._saveFollowC[1].level);
        Assert.Equal(0, (int)Data.self._savePlayers[4].level);
        TipRewardRole tip = GamePanel.self.tipRewardRole;
        Assert.Equal(8f, tip.waveNum.number);
        Assert.Same(tip.rewardRoleIMG[1], tip.roleIMG.sprite);
        Assert.Equal(12f, GamePanel.self.taskTopShow.GetComponent<TopTaskShow>().endLessWaveNum.number);
        host.Execute("quit");
        TestGame.Run(TestGame.Boot(data), "wait 20");
        Assert.Equal(1, (int)Data.self._saveFollowC[1].level);
    }
}
