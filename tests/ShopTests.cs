/*
 * Drives shop, VIP and month-card purchases through the game's command host and checks what each
 * one leaves in the save. Boot writes an optional playerprefs.json into a fresh data folder before
 * starting, so a test can seed diamonds, and then presses start on the main menu. Real-money
 * purchases go to the PaymentJoy billing instance, whose charges list records each requested SDK
 * id. Left alone, that instance answers unpaid, so tests that need a paid answer call
 * Payment.self.handleResult("1") themselves. Each test then boots again on the same folder, so its
 * asserts read what was saved.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using com.dorteza.PaymentSdkV2;

public class ShopTests
{
    static GameHost Boot(string data, string prefs)
    {
        // A null prefs keeps whatever file the folder already holds, which the month-card test
        // relies on when it restarts mid-test.
        if (prefs != null)
        {
            File.WriteAllText(Path.Combine(data, "playerprefs.json"), prefs);
        }
        GameHost host = TestGame.Boot(data);
        // Twenty seconds covers the intro and loading, and the two seconds after start let the
        // next panel open before the first click.
        TestGame.Run(host, "wait 20", "call PanelMainMenu BtnStart", "wait 2");
        return host;
    }

    static int Cards()
    {
        return ItemManager.GetInstance.GetItem(LogmentItemEnum.Item_Card_Cion).Count;
    }

    [Fact]
    public void DiamondCardPurchaseIsSavedAndRefusedWhenShort()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = Boot(data, "{\"ints\":{\"Diamond\":12}}");
        PaymentJoy billing = (PaymentJoy)JavaClassAttribute.Instance("com.dorteza.PaymentSdkV2.PaymentJoy");
        // Coins are captured before buying so that after the restart the test can show the diamond
        // purchase spent none.
        int coins = Data.self.saveCoin;
        // Card 2 is paid in diamonds: the seeded 12 fall to 7, so it costs 5, and its label shows
        // one owned.
        TestGame.Run(host, "click PanelSelectTank/btnVip", "wait 1", "click PanelVip/btnShop", "wait 1", "click PanelGameShop/cardScrollView/shopCardBuy2", "wait 1");
        Assert.Contains("shopCardNums2 \"拥有1个\"", host.Execute("show"));
        Assert.Equal(7, (int)Data.self.saveDiamond);
        TestGame.Run(host, "click PanelGameShop/cardScrollView/shopCardBuy0", "wait 1");
        // With 7 diamonds left, card 0 opens the shortfall tip instead of spending, and the
        // diamond count stays at 7.
        Assert.True(PanelRMBTips.bePanelActive());
        Assert.Equal(7, (int)Data.self.saveDiamond);
        TestGame.Run(host, "click PanelRMBTips/btnBuy", "wait 1.5");
        // The tip's buy button sends a real-money request; the SDK id is 18 when ShowBigGold is
        // set and 11 otherwise, and the last entry of charges is the newest request.
        Assert.Equal(AldeniaManager.self.ShowBigGold ? 18 : 11, billing.charges[billing.charges.Count - 1]);
        Assert.False(PanelRMBTips.bePanelActive());
        host.Execute("quit");
        // Booting the same folder reloads the save, so a purchase that was only held in memory
        // would show up as missing here.
        TestGame.Run(TestGame.Boot(data), "wait 20");
        Assert.Equal(1, Cards());
        Assert.Equal(7, (int)Data.self.saveDiamond);
        Assert.Equal(coins, (int)Data.self.saveCoin);
        Assert.Equal(0, ItemManager.GetInstance.GetItem(LogmentItemEnum.Item_Card_Repair_RoleT).Count);
    }

    [Fact]
    public void UnpaidAnswerGrantsNothingAndFreesThePayment()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = Boot(data, "{\"ints\":{\"Diamond\":3}}");
        PaymentJoy billing = (PaymentJoy)JavaClassAttribute.Instance("com.dorteza.PaymentSdkV2.PaymentJoy");
        // Gold VIP requests SDK id 25; the unpaid answer must clear isPaying so that another
        // purchase can start, and the buy button stays visible.
        TestGame.Run(host, "click PanelSelectTank/btnVip", "wait 1", "click PanelVip/btnVip1", "wait 1", "click PanelVip_Gold/btnVIP_YG", "wait 1.5");
        Assert.Equal(25, billing.charges[billing.charges.Count - 1]);
        Assert.False(Payment.self.isPaying);
        Assert.True(PanelVip_Gold.self.btnVIP_YG.gameObject.activeSelf);
        Assert.Contains("uiPriceTX_YG \"黄金特权，仅需10元\"", host.Execute("show"));
        TestGame.Run(host, "key escape", "wait 1", "click PanelVip/btnVip3", "wait 1");
        Assert.Contains("uiBuyTX \"点击即为确认花费30元购买至尊特权\"", host.Execute("show"));
        TestGame.Run(host, "key escape", "wait 1", "click PanelVip/btnShop", "wait 1");
        // Each diamond pack goes to the billing SDK, which answers unpaid.
        for (int i = 0; i < 3; i++)
        {
            TestGame.Run(host, "click PanelGameShop/diamondScrollView/btnBuyTF" + i, "wait 1.5");
            // Pack i requests SDK id 12 + i, so the three packs use 12, 13 and 14.
            Assert.Equal(12 + i, billing.charges[billing.charges.Count - 1]);
            Assert.False(Payment.self.isPaying);
        }
        host.Execute("quit");
        TestGame.Run(TestGame.Boot(data), "wait 20");
        // After the restart, none of the unpaid requests has changed VIP, the seeded 3 diamonds or
        // the paid total.
        Assert.False(Data.self.saveVip1);
        Assert.Equal(3, (int)Data.self.saveDiamond);
        Assert.Equal(0, (int)Data.self.saveAllPayRmbNum);
    }

    [Fact]
    public void PaidAnswerSetsVipAddsPayTotalsAndStartsTheMonthCard()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = Boot(data, "{}");
        TestGame.Run(host, "click PanelSelectTank/btnVip", "wait 1", "click PanelVip/btnVip1", "wait 1", "click PanelVip_Gold/btnVIP_YG");
        // Called directly with "1" as the paid answer to the pending gold VIP request.
        Payment.self.handleResult("1");
        // The month card's button shows only when the server offers it; the test opens the panel as that button does.
        PanelBuyMonth.OpenPanel(false);
        TestGame.Run(host, "wait 2", "click PanelMonthGift/btnBuy_YG");
        Payment.self.handleResult("1");
        TestGame.Run(host, "wait 2");
        // The pay totals add 10 for gold VIP and 20 for the month card, and both land in today's
        // total as 30.
        Assert.Equal(10 + 20, (int)Data.self.saveAllPayRmbNum);
        Assert.Equal(30, (int)Data.self.saveDayPayRmbNum);
        host.Execute("quit");
        TestGame.Run(TestGame.Boot(data), "wait 20");
        Assert.True(Data.self.saveVip1);
        Assert.False(Data.self.saveVip2);
        // After the restart the card is still owned, its start day is today's day of year, and no
        // day has been claimed yet.
        Assert.True(PanelBuyMonth.beBuyMonthGift);
        Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("InitBuyMonthDay"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurGetMonthGiftNum"));
    }

    [Fact]
    public void PaidMonthCardIsClaimedOnceOnItsDayAndNotPastItsEnd()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = Boot(data, "{}");
        PanelBuyMonth.OpenPanel(false);
        TestGame.Run(host, "wait 2", "click PanelMonthGift/btnBuy_YG");
        Payment.self.handleResult("1");
        TestGame.Run(host, "wait 2");
        // Balances are captured after paying so that each claim's gain can be measured against
        // them.
        int coins = Data.self.saveCoin, diamonds = Data.self.saveDiamond;
        TestGame.Run(host, "click PanelMonthGift/btnGet");
        Assert.Equal(diamonds + 5, (int)Data.self.saveDiamond);
        Assert.Equal(coins + 1000 + 5000, (int)Data.self.saveCoin);
        Assert.Contains("还可领取29天", host.Execute("show"));
        Assert.False(PanelBuyMonth.self.btnGet.gameObject.activeSelf);
        Assert.True(PanelBuyMonth.self.btnHasGet.gameObject.activeSelf);
        // The next day, by the server's date, brings day 2; on day 31 the card has ended and a claim pays nothing.
        foreach (int daysAgo in new[] { 1, 30 })
        {
            DateTime bought = DateTime.Now.AddDays(-daysAgo);
            // Moving the purchase date back makes the restarted game see 1 and then 30 days
            // passed; Boot with null prefs keeps the save as it is.
            PlayerPrefs.SetInt("InitBuyMonthDay", bought.DayOfYear);
            PlayerPrefs.SetInt("InitBuyMonthYear", bought.Year);
            host.Execute("quit");
            host = Boot(data, null);
            PanelBuyMonth.OpenPanel(false);
            TestGame.Run(host, "wait 1", "click PanelMonthGift/btnGet");
        }
        Assert.False(PanelBuyMonth.beBuyMonthGift);
        Assert.Equal(diamonds + 10, (int)Data.self.saveDiamond);
        // The totals trace the claims: day 1 gave 5 diamonds and 6000 coins, day 2 another 5 and
        // 1000, and day 31 nothing, which makes 10 diamonds and 7000 coins in all.
        Assert.Equal(coins + 2000 + 5000, (int)Data.self.saveCoin);
    }
}
