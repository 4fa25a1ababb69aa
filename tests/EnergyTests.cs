/*
 * Each test writes a save with an energy count, the beEnaryTime flag and a startEnargyTime set
 * some seconds back from now, then boots, waits 20 seconds and checks EnargyMgr and the saved
 * prefs. Since writes the time with DateTime.ToString, in the same format DateTime.Parse reads
 * back in the refill test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class EnergyTests
{
    static GameHost Boot(string prefs)
    {
        string data = TestGame.NewDataFolder();
        File.WriteAllText(Path.Combine(data, "playerprefs.json"), prefs);
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 20");
        return host;
    }

    static string Since(int seconds)
    {
        return DateTime.Now.AddSeconds(-seconds).ToString();
    }

    [Fact]
    public void NoEnergyOpensTheHeartTipWhoseDiamondRefillLetsTheChapterStart()
    {
        // Starts with zero energy, 24 diamonds and a timer begun only 10 seconds ago, so no heart
        // is refilled before the chapter start.
        GameHost host = Boot("{\"ints\":{\"curEnargy\":0,\"Diamond\":24},\"strings\":{\"beEnaryTime\":\"1\",\"startEnargyTime\":\"" + Since(10) + "\"}}");
        TestGame.Run(host, "call PanelMainMenu BtnStart", "wait 2", "call PanelSelectTank BtnStart false", "wait 2",
            "call PanelSelectPlane BtnStart false", "wait 3", "call PanelSelectChapter BtnStart", "wait 1", "click PanelLevelGoal/btnStart", "wait 1");
        Assert.True(PanelHeartTips.self.gameObject.activeSelf);
        // Five hearts cost 25 diamonds: 24 is refused and the real-money tip is not paid.
        TestGame.Run(host, "click PanelheartTips/btnBuy", "wait 1");
        Assert.True(PanelRMBTips.bePanelActive());
        TestGame.Run(host, "click PanelRMBTips/btnBuy", "wait 1");
        Assert.False(PanelRMBTips.bePanelActive());
        Assert.Equal(0, EnargyMgr.self.curEnargy);
        Assert.Equal(24, (int)Data.self.saveDiamond);
        Data.self.saveDiamond = 25;
        TestGame.Run(host, "click PanelheartTips/btnBuy", "wait 1");
        // 25 diamonds buy the five hearts; starting the chapter then spends one, and the new count
        // is saved.
        Assert.Equal(5, EnargyMgr.self.curEnargy);
        Assert.Equal(0, (int)Data.self.saveDiamond);
        TestGame.Run(host, "click PanelLevelGoal/btnStart", "wait 1");
        Assert.Equal(4, EnargyMgr.self.curEnargy);
        Assert.Equal(4, PlayerPrefs.GetInt("curEnargy"));
    }

    [Fact]
    public void RefillIsCountedFromTheSavedTimeCarryingTheRest()
    {
        string start = Since(650);
        Boot("{\"ints\":{\"curEnargy\":1},\"strings\":{\"beEnaryTime\":\"1\",\"startEnargyTime\":\"" + start + "\"}}");
        // 650 seconds refill two hearts and move the saved start on by 600, so each heart takes
        // 300 seconds. The 50 seconds over are carried, leaving about 250, shown as 04:xx.
        Assert.Equal(3, EnargyMgr.self.curEnargy);
        Assert.Equal(DateTime.Parse(start).AddSeconds(600).ToString(), PlayerPrefs.GetString("startEnargyTime"));
        Assert.InRange(EnargyMgr.self.subTime, 240, 250);
        Assert.StartsWith("04:", EnargyMgr.self.getSubTime());
    }

    [Fact]
    public void RefillStopsAtTheCapAndTheTimerIdles()
    {
        Boot("{\"ints\":{\"curEnargy\":3},\"strings\":{\"beEnaryTime\":\"1\",\"startEnargyTime\":\"" + Since(3000) + "\"}}");
        Assert.Equal(EnargyMgr.self.MAX_NUM, EnargyMgr.self.curEnargy);
        Assert.Equal("0", PlayerPrefs.GetString("beEnaryTime"));
        // && stops at a false first call, so the assert passes if either call fails; the final 0
        // shows that the first call took all MAX_NUM hearts and the second, which would go below
        // zero, was refused.
        Assert.False(EnargyMgr.self.updateEnargy(-EnargyMgr.self.MAX_NUM) && EnargyMgr.self.updateEnargy(-1));
        Assert.Equal(0, EnargyMgr.self.curEnargy);
    }
}
