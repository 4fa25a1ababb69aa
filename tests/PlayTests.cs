using UnityEngine;
using Xunit;

public class PlayTests
{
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
}
