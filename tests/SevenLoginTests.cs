/*
 * Checks the seven-day login reward: a day-one claim refused on a repeat the same day, the next
 * day's reward doubled with VIP, and the seventh day unlocking a tank before the count wraps to
 * one. ClaimAfterYesterday saves the last claim's day of the year as yesterday, reboots, and
 * claims through BtnVip or BtnReward.
 */
using System;
using UnityEngine;
using Xunit;

public class SevenLoginTests
{
    // A restart with the last claim saved as made yesterday (the game's own keys), then the day's claim.
    static void ClaimAfterYesterday(int claimed, bool vip)
    {
        string data = TestGame.NewDataFolder();
        // A first boot and quit creates the save so the keys below are written over it.
        TestGame.Boot(data).Execute("quit");
        PlayerPrefs.SetInt("saveGetLoginRewardNum", claimed);
        PlayerPrefs.SetInt("saveGetLoginRewardDay", DateTime.Now.DayOfYear - 1);
        PlayerPrefs.SetInt("saveVip1", vip ? 1 : 0);
        PlayerPrefs.Save();
        TestGame.Run(TestGame.Boot(data), "wait 1");
        PanelSevenLogin.OpenPanel();
        if (vip)
        {
            PanelSevenLogin.self.BtnVip();
        }
        else
        {
            PanelSevenLogin.self.BtnReward(false);
        }
    }

    [Fact]
    public void DayOneClaimThroughThePanelThenRefusedTheSameDay()
    {
        GameHost host = TestGame.Boot();
        // The extra wait lets the announcement be passed before the login panel's button is
        // clicked.
        TestGame.Run(host, "wait 22", "call PanelBanHao BtnStart", "wait 1", "click PanelSevenLogin/btnGet");
        // The day-one claim pays 1000 coins and saves the claim count as 1.
        Assert.Equal(1000, (int)Data.self.saveCoin);
        Assert.Equal(1, PlayerPrefs.GetInt("saveGetLoginRewardNum"));
        Assert.Contains("getGouTF", host.Execute("show"));
        // A second btnGet click closes the panel instead of claiming again.
        TestGame.Run(host, "click PanelSevenLogin/btnGet", "wait 2");
        Assert.False(PanelSevenLogin.bePanelActive());
        PanelSevenLogin.OpenPanel();
        // Reopening and claiming the same day changes neither coins nor the count.
        PanelSevenLogin.self.BtnReward(false);
        Assert.Equal(1000, (int)Data.self.saveCoin);
        Assert.Equal(1, PanelSevenLogin.saveGetLoginRewardNum);
    }

    [Fact]
    public void NextDayGivesTheNextRewardDoubledForVip()
    {
        // One claim made yesterday gives day two's 10 diamonds; with VIP on a fresh folder the
        // same day gives 20.
        ClaimAfterYesterday(1, false);
        Assert.Equal(10, (int)Data.self.saveDiamond);
        Assert.Equal(2, PanelSevenLogin.saveGetLoginRewardNum);
        ClaimAfterYesterday(1, true);
        Assert.Equal(20, (int)Data.self.saveDiamond);
    }

    [Fact]
    public void SeventhDayUnlocksATankAndTheWeekWraps()
    {
        // Six claims made lead to day seven, which unlocks tank 2 and pays no diamonds.
        ClaimAfterYesterday(6, false);
        Assert.Equal(1, (int)Data.self._savePlayers[2].level);
        Assert.Equal(0, (int)Data.self.saveDiamond);
        // After seven claims the count wraps to 1, beGetFirstSevenDay is set, and day one's 1000
        // coins are paid again.
        ClaimAfterYesterday(7, false);
        Assert.Equal(1, PanelSevenLogin.saveGetLoginRewardNum);
        Assert.True(PanelSevenLogin.beGetFirstSevenDay);
        Assert.Equal(1000, (int)Data.self.saveCoin);
    }
}
