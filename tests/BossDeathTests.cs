/*
 * Checks that enabling a Boss0 object raises Data.self.curAttackBossNum by one and that two
 * 10-damage hits bring it back down; disabling, re-enabling and hitting the dead boss then leaves
 * the count unchanged.
 */
using UnityEngine;
using Xunit;

public class BossDeathTests
{
    [Fact]
    public void HitThroughEnemyReachesBoss0sDeathOnce()
    {
        TestGame.Boot();
        float bosses = Data.self.curAttackBossNum;
        var go = new GameObject("boss");
        go.AddComponent<CapsuleCollider>();
        go.SetActive(false);
        Enemy boss = go.AddComponent<Boss0>();
        go.SetActive(true);
        Assert.Equal(bosses + 1, Data.self.curAttackBossNum);
        boss.SetReceiveAttack(10, Vector3.zero, false);
        boss.SetReceiveAttack(10, Vector3.zero, false);
        Assert.Equal(bosses, Data.self.curAttackBossNum);
        go.SetActive(false);
        go.SetActive(true);
        boss.SetReceiveAttack(10, Vector3.zero, false);
        Assert.Equal(bosses, Data.self.curAttackBossNum);
    }
}
