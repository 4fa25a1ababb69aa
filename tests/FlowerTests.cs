/*
 * OpenExchange boots with InitSet.self.beShowLabourDay on, adds flowers through ItemManager and
 * opens the exchange from chapter select; Count and Tip read item counts and the word tip on
 * screen. The win test runs chapter one twice, first with the event on and then off, and switches
 * the event on through an Engine.OnFrame handler.
 */
using UnityEngine;
using Xunit;

// Flowers drop at a chapter's end while the event is on, and buy items or event roles.
public class FlowerTests
{
    // Boots with the event switch of InitSet on, opens the exchange from chapter select.
    static GameHost OpenExchange(int flowers)
    {
        GameHost host = TestGame.Boot();
        InitSet.self.beShowLabourDay = true;
        TestGame.Run(host, "wait 20");
        ItemManager.GetInstance.AddItem(LogmentItemEnum.Item_Prop_Flower, flowers);
        PanelSelectChapter.OpenPanel(false, false, false);
        TestGame.Run(host, "wait 1", "click PanelSelectChapter/btnFlowerExchange", "wait 1");
        return host;
    }

    static int Count(LogmentItemEnum item)
    {
        return ItemManager.GetInstance.GetItem(item).Count;
    }

    static string Tip()
    {
        return UiMgr.self.panelShowTips.GetComponentInChildren<ShowWordTips>().wordTip.text;
    }

    // The event switch of InitSet set on the first frame after boot, before the main menu reads it.
    static void EventOn()
    {
        InitSet.self.beShowLabourDay = true;
        // The handler removes itself so it runs once; if it stayed, it would turn the event on
        // again during the off pass.
        Engine.OnFrame -= EventOn;
    }

    [Fact]
    public void WinningChapterOneAddsFlowersOnlyWhileTheEventIsOn()
    {
        foreach (bool on in new[] { true, false })
        {
            if (on)
            {
                // The handler is added before StartChapter boots, and only for the on pass.
                Engine.OnFrame += EventOn;
            }
            GameHost host = ChapterTests.StartChapter(PlayTests.NoTutorials);
            Input.SetKey(KeyCode.D, true);
            TestGame.Run(host, "wait 35");
            Input.SetKey(KeyCode.D, false);
            TestGame.Run(host, "wait 8", "click PanelStoryDialog/btnNext", "wait 5");
            Assert.True(PanelGameSuccess.bePanelActive());
            SettleReward settle = PanelGameSuccess.self.settleReward;
            int got = Count(LogmentItemEnum.Item_Prop_Flower);
            // Chapter 1 (section 0) drops 1 or 2, none being collected yet today.
            Assert.InRange(got, on ? 1 : 0, on ? 2 : 0);
            // Reward slot 3 shows only while the event is on, with text such as x2 for the count,
            // and the same count is saved as getFlowerNumInDay.
            Assert.Equal(on, settle.rewardItems[3].gameObject.activeSelf);
            Assert.Equal(on ? "x" + got : "", settle.rewardNums[3].text);
            Assert.Equal(got, PlayerPrefs.GetInt("getFlowerNumInDay"));
            host.Execute("quit");
        }
    }

    [Fact]
    public void ExchangeSpendsFlowersForAnItemAndSaves()
    {
        GameHost host = OpenExchange(12);
        Assert.True(PanelSelectChapter.self.btnFlowerExchange.gameObject.activeSelf);
        // The first type-3 item takes 10 of the 12 flowers for a shield card, leaving the 2 shown.
        TestGame.Run(host, "click PanelFlowerExchange/btnExchangeType3", "click PanelFlowerExchange/btnExchange1", "wait 1");
        Assert.Equal(2, Count(LogmentItemEnum.Item_Prop_Flower));
        Assert.Equal(1, Count(LogmentItemEnum.Item_Card_Shield));
        Assert.Equal("2", PanelFlowerExchange.self.flowerExchangeNum.text);
        TestGame.Run(host, "click PanelFlowerExchange/btnExchangeType1");
        // The type-1 list must not offer the tank repair card.
        Assert.DoesNotContain("坦克修理卡", host.Execute("show"));
        // With only 2 flowers left, the first type-1 entry is refused with the shortage tip and
        // nothing changes.
        TestGame.Run(host, "wait 3", "click PanelFlowerExchange/btnExchange1", "wait 0.5");
        Assert.Equal("您拥有的小红花不足，请继续收集！", Tip());
        Assert.Equal(2, Count(LogmentItemEnum.Item_Prop_Flower));
        Assert.Equal(1, Count(LogmentItemEnum.Item_Card_Shield));
    }

    [Fact]
    public void RoleExchangeUnlocksTheRoleOnceAndIsRefusedWhenOwned()
    {
        GameHost host = OpenExchange(450);
        // The first role costs 200 of the 450 flowers and unlocks role 6 at level 1; a second try
        // is refused with the already-owned tip and costs nothing.
        TestGame.Run(host, "click PanelFlowerExchange/btnExchangeType1", "click PanelFlowerExchange/btnExchange1", "wait 1");
        Assert.Equal(1, (int)Data.self._savePlayers[6].level);
        Assert.Equal(250, Count(LogmentItemEnum.Item_Prop_Flower));
        Assert.True(PanelFlowerGet.bePanelActive());
        TestGame.Run(host, "wait 5", "click PanelFlowerExchange/btnExchange1", "wait 0.5");
        Assert.Equal("您已拥有暗黑女武神，请兑换其他物品！", Tip());
        Assert.Equal(250, Count(LogmentItemEnum.Item_Prop_Flower));
        // The first type-2 entry takes another 200 flowers and unlocks plane 5.
        TestGame.Run(host, "click PanelFlowerExchange/btnExchangeType2", "click PanelFlowerExchange/btnExchange1", "wait 1");
        Assert.Equal(1, (int)Data.self._saveFollowC[5].level);
        Assert.Equal(50, Count(LogmentItemEnum.Item_Prop_Flower));
    }
}
