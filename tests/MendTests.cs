using UnityEngine;
using Xunit;

// Issue 5: the paths that the mends made reachable.
public class MendTests
{
    [Fact]
    public void ChapterPanelOpensOnceTheDataScenePoolIsLoaded()
    {
        GameHost host = TestGame.Boot();
        TestGame.Run(host, "wait 20");
        Data.self.objectPool = null;
        UiMgr.self.loadGameData(false, false);
        TestGame.Run(host, "wait 3");
        Assert.Equal("ObjectPool", Data.self.objectPool.name);
        Assert.True(PanelSelectChapter.bePanelActive());
    }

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

    [Fact]
    public void PanelOpenedThroughItsInterfaceRunsItsOwnOpenAndExit()
    {
        TestGame.Boot();
        UiPanelMgr panels = Engine.MakeObject("UiPanelMgr", typeof(UiPanelMgr)).GetComponent<UiPanelMgr>();
        panels.OpenPanel(PanelGameRun.panelName);
        Assert.NotNull(PanelGameRun.Instance);
        Assert.Contains(PanelGameRun.Instance.gameObject, panels.panelListMgr);
        ((UiInterface)PanelGameRun.Instance).ExitPanel();
        Assert.Null(PanelGameRun.Instance);
        Assert.Empty(panels.panelListMgr);
    }
}
