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
        for (int i = 0; i < 30 && enemy.curHp == enemy.maxHp; i++)
        {
            TestGame.Run(host, "wait 0.1");
        }
        Assert.Equal(enemy.maxHp - Player.self.curAttack, enemy.curHp);
        TestGame.Run(host, "wait 3");
        Input.SetKey(KeyCode.J, false);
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
        Assert.InRange(left, 0.7f, 0.9f);
        Player.self.MySkill[0].SkillTF.gameObject.SetActive(false);
        TestGame.Run(host, "call GamePanel SetReleaseSkills 0", "wait 0.1");
        Assert.False(Player.self.MySkill[0].SkillTF.gameObject.activeSelf);
        Assert.True(cd.fillAmount < left);
        TestGame.Run(host, "wait 5", "call GamePanel SetReleaseSkills 0", "wait 0.1");
        Assert.True(Player.self.MySkill[0].SkillTF.gameObject.activeSelf);
        host.Execute("quit");
    }

    [Fact]
    public void PauseStopsGameTimeAndResumeCountsDownThreeTwoOne()
    {
        GameHost host = ChapterTests.StartChapter(NoTutorials);
        TestGame.Run(host, "call GamePanel stopGame", "wait 0.1");
        float played = Data.self.passGameUseTime;
        TestGame.Run(host, "wait 2");
        Assert.True(PanelGamePause.self.gameObject.activeSelf);
        Assert.Equal(played, Data.self.passGameUseTime);
        TestGame.Run(host, "click PanelGamePause/btnContinue", "wait 0.5");
        Assert.Equal("3", PanelGamePause.self.countDown.CountDownText.GetComponent<Text>().text);
        TestGame.Run(host, "wait 2");
        Assert.Equal("1", PanelGamePause.self.countDown.CountDownText.GetComponent<Text>().text);
        Assert.Equal(played, Data.self.passGameUseTime);
        TestGame.Run(host, "wait 1");
        Assert.False(PanelGamePause.self.gameObject.activeSelf);
        Assert.True(Data.self.passGameUseTime > played);
        host.Execute("quit");
    }

    [Fact]
    public void TheChosenTankAndPlaneAreTheOnesThatPlay()
    {
        GameHost host = ChapterTests.StartChapter("{\"ints\":{\"Player1Level\":1,\"Player1Hp\":164,\"Player1MaxHp\":164,\"curPlayerI\":1,"
            + "\"FollowC1Level\":1,\"FollowC1Hp\":164,\"FollowC1MaxHp\":164,\"curFollowCI\":1}}");
        Assert.Equal(1, Data.self.curPlayerI);
        Assert.Equal(1, Player.self.id);
        Assert.Equal(1, FollowC.self.id);
        Assert.Equal(Data.self.PlayerPropertys[1].BaseHp + Data.self.PlayerPropertys[1].HpAddWithLevel, Player.self.maxHp);
        host.Execute("quit");
    }
}
