/*
 * Plays the game by script commands and checks what lands in the LogAPI object: its steps strings
 * and its pageLogs pairs of log id and JSON text. Each test first reads the lengths of these lists
 * and then looks only at entries added after them, because the same object still holds entries
 * from earlier boots.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.dorteza.gamecenter.sdk.offline.api;
using UnityEngine;
using Xunit;

// Install steps, page views and records reach the game-centre SDK's log stand-in.
public class AnalyticsTests
{
    static LogAPI Log { get { return (LogAPI)JavaClassAttribute.Instance("com.dorteza.gamecenter.sdk.offline.api.LogAPI"); } }

    /// <summary>
    /// Returns the page logs after the first from entries whose log id is logId; Since(logs, 10),
    /// for example, gives only this test's log-id-10 batches.
    /// </summary>
    static List<KeyValuePair<int, string>> Since(int from, int logId)
    {
        return Log.pageLogs.Skip(from).Where(l => l.Key == logId).ToList();
    }

    [Fact]
    public void PlayPathReachesTheLogOnce()
    {
        int steps = Log.steps.Count, logs = Log.pageLogs.Count;
        string data = TestGame.NewDataFolder();
        File.WriteAllText(Path.Combine(data, "playerprefs.json"), PlayTests.NoTutorials);
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 20", "call PanelBanHao BtnStart", "wait 3", "click PanelSevenLogin/btnBack", "wait 1", "click PanelVip_Gold/btnBack");
        Data.self.saveCoin = 5000;
        TestGame.Run(host, "call PanelMainMenu BtnStart", "wait 1", "click PanelSelectTank/tanksBtnContrl/btnUpdate", "wait 1",
            "click PanelTankUpdate/tanksBtnCntrl/btnUpdate", "wait 1", "click PanelTankUpdate/btnBack", "wait 1", "click PanelSelectTank/btnBack", "wait 1",
            "call PanelMainMenu BtnStart", "wait 1", "click PanelSelectTank/btnStart", "wait 1", "click PanelSelectPlane/btnStart", "wait 2",
            "click PanelSelectChapter/btnStart", "wait 1", "click PanelLevelGoal/btnStart", "wait 5");
        for (int i = 0; i < 10 && PanelStoryDialog.self.gameObject.activeInHierarchy; i++)
        {
            TestGame.Run(host, "click PanelStoryDialog/btnNext", "wait 1");
        }
        TestGame.Run(host, "wait 3");
        Assert.True(ChapterMgr.self.GameStart);
        TestGame.Run(host, "call GamePanel stopGame", "click PanelGamePause/pauseMenu/btnBackMenu", "click PanelBackMainMenuTip/btnOK", "wait 3");
        Assert.False(GamePanel.bePanelActive());
        Assert.True(PanelSelectTank.bePanelActive());
        // By now exactly one log-id-2 entry has been added and no log-id-10 batch; the batch shows
        // only after the exit below.
        Assert.Single(Since(logs, 2));
        Assert.Empty(Since(logs, 10));
        TestGame.Run(host, "click PanelSelectTank/btnBack", "wait 1", "call PanelMainMenu BtnExit");
        // The leading number of each new step string must run 1 to 5 in order, so each step was
        // logged once.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Log.steps.Skip(steps).Select(s => int.Parse(s.Split(' ')[0])));
        Assert.Equal("5 1 0000000 860000000000001", Log.steps.Last());
        Assert.Equal("{\"logid\":10,\"data\":\"1_1,3_4,2_1\"}", Since(logs, 10).Single().Value);
        host.Execute("quit");
        // A second boot on the same data folder adds no step, so steps are logged once per data
        // folder.
        TestGame.Run(TestGame.Boot(data), "wait 20", "call PanelBanHao BtnStart", "wait 3");
        Assert.Equal(steps + 5, Log.steps.Count);
    }

    [Fact]
    public void PageBatchIsKeptWithoutNetworkAndSentOnceOnTheNextFlush()
    {
        int logs = Log.pageLogs.Count;
        GameHost host = TestGame.Boot();
        TestGame.Run(host, "wait 20", "net off", "call PanelMainMenu BtnStart", "wait 1", "call PanelMainMenu BtnExit");
        Assert.Empty(Since(logs, 10));
        // With the network back, the first pause flushes the kept batch and the second pause adds
        // nothing, so exactly one batch is logged.
        TestGame.Run(host, "net on", "pause", "resume", "pause", "resume");
        Assert.Equal("{\"logid\":10,\"data\":\"1_1,3_1\"}", Since(logs, 10).Single().Value);
    }
}
