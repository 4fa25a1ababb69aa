/*
 * Opens the treasure panel on a seeded save with a fixed random seed, so a draw's reward repeats,
 * and checks tickets, coins and the daily limit. playerprefs.json is written before boot, and
 * Item6 sets the count that Tickets() reads, as the refused draw below shows with one ticket left.
 */
using System;
using System.IO;
using Xunit;

public class TreasureTests
{
    static GameHost OpenTreasure(string data, string prefs)
    {
        File.WriteAllText(Path.Combine(data, "playerprefs.json"), prefs);
        // With seed 1, each draw in these tests gives 500 coins.
        GameHost host = TestGame.Boot(data, "--seed", "1");
        TestGame.Run(host, "wait 20", "call PanelMainMenu BtnStart", "wait 2", "call PanelSelectTank BtnFindTreasure", "wait 1");
        return host;
    }

    static int Tickets()
    {
        return ItemManager.GetInstance.GetItem(LogmentItemEnum.抽奖券_普通).Count;
    }

    [Fact]
    public void NormalDrawTakesItsTicketAndKeepsTheRewardAfterRestart()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = OpenTreasure(data, "{\"ints\":{\"Coin\":100,\"Item6\":1}}");
        TestGame.Run(host, "click Lucky/btnFind", "wait 3");
        string shown = host.Execute("show");
        Assert.Contains("rewardItemNum \"X500\"", shown);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(shown, "rewardItemNum"));
        Assert.True(PanelLuckyGet.self.btnAgainTF.gameObject.activeSelf);
        Assert.Equal(0, Tickets());
        // The seeded 100 coins plus the 500 reward make 600, and the one ticket is used up.
        Assert.Equal(600, (int)Data.self.saveCoin);
        host.Execute("quit");
        TestGame.Run(TestGame.Boot(data), "wait 20");
        Assert.Equal(0, Tickets());
        Assert.Equal(600, (int)Data.self.saveCoin);
        // The saved daily counter records one draw used.
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("curNomalLuckLimitNum"));
    }

    [Fact]
    public void DailyLimitRefusesTheDrawUntilANewDay()
    {
        // Three draws already logged for today reach the limit, so the draw is refused and the
        // ticket is kept.
        string today = "{\"ints\":{\"Item6\":1,\"curNomalLuckLimitNum\":3},\"floats\":{\"lastNomalLuckDayTm\":" + DateTime.Now.DayOfYear + "}}";
        GameHost host = OpenTreasure(TestGame.NewDataFolder(), today);
        TestGame.Run(host, "click Lucky/btnFind", "wait 3");
        Assert.Contains("今日普通寻宝次数已达上限", host.Execute("show"));
        Assert.False(PanelLuckyGet.bePanelActive());
        Assert.Equal(1, Tickets());
        host.Execute("quit");
        // Moving the last draw day on by one (day 100 to 101, day 365 to 1) makes the counter
        // stale, so the panel offers draws again and the next one spends the ticket.
        host = OpenTreasure(TestGame.NewDataFolder(), today.Replace(":" + DateTime.Now.DayOfYear + "}", ":" + (DateTime.Now.DayOfYear % 365 + 1) + "}"));
        Assert.Contains("今日还可普通寻宝3次", host.Execute("show"));
        TestGame.Run(host, "click Lucky/btnFind", "wait 3");
        Assert.Equal(0, Tickets());
    }

    [Fact]
    public void WeightedRollsReachEveryEntryAndNoneBeyondTheTable()
    {
        GameHost host = OpenTreasure(TestGame.NewDataFolder(), "{\"ints\":{\"Item6\":1}}");
        TestGame.Run(host, "click Lucky/btnFind", "wait 3");
        // Each roll returns an index used directly in these arrays, so an index past the table
        // would throw; 3000 rolls per table must reach every entry.
        int[] nomal = new int[LuckyData.self.nomalRewardDatas.Count], special = new int[LuckyData.self.specialRewardDatas.Count];
        for (int i = 0; i < 3000; i++)
        {
            nomal[PanelLuckyGet.self.getNomalReward()]++;
            special[PanelLuckyGet.self.getSpecialReward()]++;
        }
        Assert.DoesNotContain(0, nomal);
        Assert.DoesNotContain(0, special);
        // Weights 40/30/15/10/5: the heaviest entry is drawn most, the lightest least.
        Assert.True(nomal[0] > nomal[1] && nomal[3] > nomal[4]);
    }

    [Fact]
    public void TicketShortfallIsBoughtWithCoinsAndTheDrawGoesOn()
    {
        GameHost host = OpenTreasure(TestGame.NewDataFolder(), "{\"ints\":{\"Coin\":1500}}");
        TestGame.Run(host, "click Lucky/btnFind", "wait 1");
        Assert.Contains("是否花费1000金币购买1普通抽奖券", host.Execute("show"));
        TestGame.Run(host, "click PanelTicketTips/btnBuy", "wait 3");
        Assert.False(PanelTicketTips.self.gameObject.activeSelf);
        Assert.True(PanelLuckyGet.bePanelActive());
        Assert.Equal(0, Tickets());
        // 1500 coins minus 1000 for the ticket, plus the 500 reward, leaves 1000.
        Assert.Equal(1500 - 1000 + 500, (int)Data.self.saveCoin);
        // Below one ticket's 1000 coins the tip asks for real money, which the billing never pays.
        Data.self.saveCoin = 999;
        TestGame.Run(host, "click PanelLuckyGet/btnFindAgain", "wait 1");
        Assert.Contains("金币不足，是否花费10元购买20000金币", host.Execute("show"));
        TestGame.Run(host, "click PanelTicketTips/btnBuy", "wait 2");
        // The unpaid answer leaves the coins and the ticket count as they were.
        Assert.Equal(999, (int)Data.self.saveCoin);
        Assert.Equal(0, Tickets());
    }
}
