using UnityEngine;
using Xunit;

// Issue 9: the unit rules that jobs rest on.
public class UnitTests
{
    [Fact]
    public void DamageLowersEnemyHpToOneCountedDeathThatLeavesThePlay()
    {
        GameHost host = TestGame.Boot();
        Engine.MakeObject("PlayerCombinationMgr", typeof(PlayerCombinationMgr)); // as every level scene has
        var go = new GameObject("enemy");
        go.SetActive(false);
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.baseblood = 100;
        enemy._Dead = new Enemy.DeadEffect[0];
        go.SetActive(true);
        int kills = Data.self.curKillEnemyNum;
        enemy.SetReceiveAttack(60, Vector3.zero, false);
        Assert.Equal(40, (int)enemy.curHp);
        Assert.False(enemy.isDead);
        enemy.SetReceiveAttack(60, Vector3.zero, false);
        enemy.SetReceiveAttack(60, Vector3.zero, false);
        Assert.True(enemy.isDead);
        Assert.Equal(kills + 1, Data.self.curKillEnemyNum);
        Assert.DoesNotContain(enemy, Data.self.curGroundEnemyBionts);
        host.Execute("wait 0.1");
        Assert.True(go == null);
    }

    [Fact]
    public void FollowerInStandbyTakesNoHitsUntilItLeavesStandby()
    {
        GameHost host = TestGame.Boot();
        TestGame.Run(host, "wait 20");
        var go = new GameObject("plane");
        go.SetActive(false);
        FollowC plane = go.AddComponent<FollowC>();
        plane.myAnimator = go.AddComponent<Animator>();
        plane.thisCapsuleCollider = go.AddComponent<CapsuleCollider>();
        go.SetActive(true);
        host.Execute("wait 0.1");
        int hp = (int)plane.curHp;
        plane.setisstandby(true);
        plane.SetReceiveAttack(hp, Vector3.zero, false);
        Assert.Equal(hp, (int)plane.curHp);
        Assert.False(plane.thisCapsuleCollider.enabled);
        plane.setisstandby(false);
        Assert.True(plane.thisCapsuleCollider.enabled);
        plane.SetReceiveAttack(1, Vector3.zero, false);
        Assert.Equal(hp - 1, (int)plane.curHp);
        plane.SetReceiveAttack(hp, Vector3.zero, false);
        Assert.True(plane.isDead);
        Assert.False(go.activeSelf);
        Assert.Equal(FollowC.StateEnum.Dead, plane.curStateEnum);
    }
}
