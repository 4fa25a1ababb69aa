/*
 * Plays chapters on booted hosts: held fire hurting an enemy, a skill's cooldown, pause and its
 * 3-2-1 resume, the boss and its HP bar, a shield card, leaving through pause, and the combine
 * gauge. Most tests start through ChapterTests.StartChapter or ToGoal with a save JSON.
 * Input.SetKey holds a key across TestGame.Run waits, and each test releases what it presses.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    // Tutorials over, so skills, pause and fire are the player's own.
    public const string NoTutorials = "{\"ints\":{\"TeachTimes1\":-1,\"TeachTimes2\":-1,\"TeachTimes3\":-1,\"TeachTimes4\":-1,\"TeachTimes6\":-1}}";

    [Fact]
    public void HeldFireLowersAnEnemysHpUntilItDiesAndCounts()
    {
        GameHost host = ChapterTests.StartChapter();
        Enemy enemy = (Enemy)Data.self.curGroundEnemyBionts[0];
        Assert.Equal(enemy.maxHp, enemy.curHp);
        Input.SetKey(KeyCode.J, true);
        // Polls every 0.1 s, up to 3 s, and stops at the first hit, so the next assert sees
        // exactly one hit of curAttack.
        for (int i = 0; i < 30 && enemy.curHp == enemy.maxHp; i++)
        {
            TestGame.Run(host, "wait 0.1");
        }
        Assert.Equal(enemy.maxHp - Player.self.curAttack, enemy.curHp);
        TestGame.Run(host, "wait 3");
        Input.SetKey(KeyCode.J, false);
        // Either the dead flag or a deactivated object counts as killed.
        Assert.True(enemy.isDead || !enemy.gameObject.activeSelf);
        Assert.True(Data.self.curKillEnemyNum >= 1);
        host.Execute("quit");
    }

    [Fact]
    public void ASkillFiresOnceThenAPressDuringItsCooldownDoesNothing()
    {
        GameHost host = ChapterTests.StartChapter(NoTutorials);
        Image cd = GamePanel.self.playerSkillCDTmImage[0];
        Assert.False(Player.self.MySkill[0].SkillTF.gameObject.activeSelf);
        TestGame.Run(host, "call GamePanel SetReleaseSkills 0", "wait 1");
        Assert.True(Player.self.MySkill[0].SkillTF.gameObject.activeSelf);
        float left = cd.fillAmount;
        // One second into the cooldown the fill must lie between 0.7 and 0.9, so it is partway
        // down.
        Assert.InRange(left, 0.7f, 0.9f);
        // The effect is hidden by hand so a second press that fired would show it again.
        Player.self.MySkill[0].SkillTF.gameObject.SetActive(false);
        TestGame.Run(host, "call GamePanel SetReleaseSkills 0", "wait 0.1");
        Assert.False(Player.self.MySkill[0].SkillTF.gameObject.activeSelf);
        Assert.True(cd.fillAmount < left);
        // Five more seconds end the cooldown, and the same press fires again.
        TestGame.Run(host, "wait 5", "call GamePanel SetReleaseSkills 0", "wait 0.1");
        Assert.True(Player.self.MySkill[0].SkillTF.gameObject.activeSelf);
        host.Execute("quit");
    }

    [Fact]
    public void PauseStopsGameTimeAndResumeCountsDownThreeTwoOne()
    {
        GameHost host = ChapterTests.StartChapter(NoTutorials);
        TestGame.Run(host, "call GamePanel stopGame", "wait 0.1");
        // Game time is read after the pause and must not move over the next two seconds.
        float played = Data.self.passGameUseTime;
        TestGame.Run(host, "wait 2");
        Assert.True(PanelGamePause.self.gameObject.activeSelf);
        Assert.Equal(played, Data.self.passGameUseTime);
        TestGame.Run(host, "click PanelGamePause/pauseMenu/btnContinue", "wait 0.5");
        Assert.DoesNotContain("btnContinue", host.Execute("show"));
        // Half a second after Continue the countdown reads "3", two seconds later "1", with game
        // time still frozen.
        Assert.Equal("3", PanelGamePause.self.countDown.CountDownText.GetComponent<Text>().text);
        TestGame.Run(host, "wait 2");
        Assert.Equal("1", PanelGamePause.self.countDown.CountDownText.GetComponent<Text>().text);
        Assert.Equal(played, Data.self.passGameUseTime);
        TestGame.Run(host, "wait 1");
        Assert.False(PanelGamePause.self.gameObject.activeSelf);
        // Only after the countdown ends does the panel close and game time grow again.
        Assert.True(Data.self.passGameUseTime > played);
        host.Execute("quit");
    }

    // Holds fire for the given wait: the chapter's boss has come, stands counted and is hit, its HP bar showing.
    public static Enemy FireAtTheBoss(GameHost host, string wait)
    {
        Input.SetKey(KeyCode.J, true);
        TestGame.Run(host, wait);
        Input.SetKey(KeyCode.J, false);
        Enemy boss = ChapterMgr.self.CurLockBoss;
        Assert.Equal(1, Data.self.curAttackBossNum);
        Assert.True(boss.curHp < boss.maxHp && GamePanel.self.bossHp.gameObject.activeSelf);
        return boss;
    }

    [Fact]
    public void TheBossComesOnceAndItsHpBarFallsWithHits()
    {
        string data = TestGame.NewDataFolder();
        // savePassChapterI 3 is added inside the NoTutorials JSON before the save is written.
        File.WriteAllText(Path.Combine(data, "playerprefs.json"), NoTutorials.Replace("}}", ",\"savePassChapterI\":3}}"));
        GameHost host = TestGame.Boot(data, "--seed", "1");
        // btnLeft changes the selected plane before start; the 12 s wait at the end lets the
        // chapter begin.
        TestGame.Run(host, "wait 20", "call PanelMainMenu BtnStart", "wait 3", "click PanelSelectTank/btnStart", "wait 3", "click PanelSelectPlane/btnLeft",
            "wait 1", "click PanelSelectPlane/btnStart", "wait 3", "click PanelSelectChapter/btnStart", "wait 2", "click PanelLevelGoal/btnStart", "wait 12");
        Assert.Equal(ChapterTargetType.Resuce_Boss, ChapterMgr.self.chaptersCtrl[Data.self.selectChapterI].chapterType);
        Enemy boss = FireAtTheBoss(host, "wait 15");
        Assert.IsType<Boss0_0>(boss);
        // The bar shows curHp × 100 / maxHp with a percent sign, for example 750 of 1000 gives
        // "75%".
        Assert.Equal(boss.curHp * 100 / boss.maxHp + "%", GamePanel.self.bossHp.hpB.text);
        host.Execute("quit");
    }

    [Fact]
    public void AnOwnedShieldCardIsUsedAndWardsOffHitsUntilItRunsOut()
    {
        GameHost host = ChapterTests.ToGoal(NoTutorials.Replace("}}", ",\"Item15\":1}}"));
        Assert.StartsWith("no active object", host.Execute("click PanelLevelGoal/btnUnLock"));
        // Both card buttons are pressed; the shield is used from the save while the time card is
        // checked as not applied.
        TestGame.Run(host, "click PanelLevelGoal/btnCardShield", "click PanelLevelGoal/btnCardTime", "click PanelLevelGoal/btnStart", "wait 5");
        // Clicks through the story dialog up to 10 times, stopping once it is gone.
        for (int i = 0; i < 10 && PanelStoryDialog.self && PanelStoryDialog.self.gameObject.activeInHierarchy; i++)
        {
            TestGame.Run(host, "click PanelStoryDialog/btnNext", "wait 1");
        }
        TestGame.Run(host, "wait 6");
        Assert.Equal(0, ItemManager.GetInstance.GetItem(LogmentItemEnum.Item_Card_Shield).Count);
        Assert.False(Data.self.beUseCardAddTime);
        int hp = Player.self.curHp;
        // Under the shield a 10 damage hit leaves Hp unchanged.
        Player.self.SetReceiveAttack(10, Vector3.zero);
        Assert.Equal(hp, Player.self.curHp);
        // D is held for two seconds, then ten more seconds pass before the same 10 damage is taken
        // in full.
        Input.SetKey(KeyCode.D, true);
        TestGame.Run(host, "wait 2");
        Input.SetKey(KeyCode.D, false);
        TestGame.Run(host, "wait 10");
        Player.self.SetReceiveAttack(10, Vector3.zero);
        Assert.Equal(hp - 10, Player.self.curHp);
        host.Execute("quit");
    }

    [Fact]
    public void LeavingThroughPauseReturnsToTheGarage()
    {
        GameHost host = ChapterTests.StartChapter(NoTutorials);
        // stopGame opens the pause menu, whose back button asks for confirmation first.
        TestGame.Run(host, "call GamePanel stopGame", "wait 0.5", "click PanelGamePause/pauseMenu/btnBackMenu", "wait 0.5");
        Assert.True(BackMainMenuTip.bePanelActive());
        TestGame.Run(host, "click PanelBackMainMenuTip/btnOK", "wait 5");
        Assert.True(PanelSelectTank.bePanelActive());
        Assert.False(GamePanel.bePanelActive() || Player.self || PanelGamePause.self.gameObject.activeSelf);
        // Time.timeScale is 1 after leaving, so the paused state is not carried into the garage.
        Assert.Equal(1f, Time.timeScale);
        host.Execute("quit");
    }

    [Fact]
    public void KillsFillTheCombineGaugeAndAFullGaugeTransformsTheTank()
    {
        // The save selects tank 4 at level 1 with 296 Hp and marks the transform teaching as seen.
        GameHost host = ChapterTests.StartChapter(NoTutorials.Replace("}}", ",\"Player4Level\":1,\"Player4Hp\":296,\"Player4MaxHp\":296,\"curPlayerI\":4,\"beHasTeachBtnTransform\":1}}"));
        CombinationLab lab = GamePanel.self.combinationLab;
        Assert.True(lab.gameObject.activeInHierarchy);
        Input.SetKey(KeyCode.J, true);
        TestGame.Run(host, "wait 1");
        // One second of fire leaves the gauge partly filled.
        Assert.InRange(lab.combinationProgressImg.fillAmount, 0.01f, 0.99f);
        TestGame.Run(host, "wait 3");
        Input.SetKey(KeyCode.J, false);
        // After four seconds the gauge is in the 聚气满 state that allows transforming.
        Assert.Equal(CombinationType.聚气满, lab.combinationType);
        Player tank = Player.self;
        TestGame.Run(host, "call GamePanel BtnCombination", "wait 5");
        Assert.True(PlayerCombinationMgr.Instance.BeCombinationIng() && Player.self.bePlayerCombination);
        // The tank the player drove is the one PlayerCombinationMgr keeps as combPlayer.
        Assert.Same(tank, PlayerCombinationMgr.Instance.combPlayer);
        TestGame.Run(host, "wait 5");
        // Partway through the transform the gauge is neither full nor empty.
        Assert.InRange(lab.combinationProgressImg.fillAmount, 0.01f, 0.99f);
        TestGame.Run(host, "wait 15");
        // Fifteen seconds later Player.self is the original tank again and the gauge is back to
        // 聚气中.
        Assert.Same(tank, Player.self);
        Assert.Equal(CombinationType.聚气中, lab.combinationType);
        host.Execute("quit");
    }
}
