using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 7: the managers' rules that jobs rest on.
public class ManagerTests
{
    [Fact]
    public void ItemUsedBeyondItsCountIsRefusedAndNothingSpent()
    {
        TestGame.Boot();
        ItemManager items = ItemManager.GetInstance;
        var log = new LogData(ItemTypeEnum.Item_Buy, 0, 3, CostTypeEnum.Cost_Diamond, 0);
        items.AddItem(LogmentItemEnum.Item_Prop_Flower, 2);
        int logs = Logment.self.logs.Count;
        Assert.False(items.UseItem(LogmentItemEnum.Item_Prop_Flower, 3, log));
        Assert.Equal(2, items.GetItem(LogmentItemEnum.Item_Prop_Flower).Count);
        Assert.Equal(logs, Logment.self.logs.Count);
        Assert.True(items.UseItem(LogmentItemEnum.Item_Prop_Flower, 2, log));
        Assert.Equal(0, items.GetItem(LogmentItemEnum.Item_Prop_Flower).Count);
        Assert.Equal(logs + 1, Logment.self.logs.Count);
    }

    [Fact]
    public void SettlementPaysTheSelectedChaptersRewardFromTheTable()
    {
        TestGame.Boot();
        var go = new GameObject("settleReward");
        go.SetActive(false);
        SettleReward reward = go.AddComponent<SettleReward>();
        reward.rewardItems = new Transform[3];
        reward.rewardImgs = new[] { go.AddComponent<Image>(), go.AddComponent<Image>(), go.AddComponent<Image>() };
        reward.rewardNums = new[] { go.AddComponent<Text>(), go.AddComponent<Text>(), go.AddComponent<Text>() };
        go.SetActive(true);
        ChapterMgr.ChapterContrl chapter = ChapterMgr.self.chaptersCtrl[1];
        Assert.True(chapter.rewardCoins > 0 && chapter.rewardDiamond > 0);
        int coins = Data.self.saveCoin, diamonds = Data.self.saveDiamond;
        Data.self.selectChapterI = 1;
        reward.GetRewardData();
        Assert.Equal(coins + chapter.rewardCoins, (int)Data.self.saveCoin);
        Assert.Equal(diamonds + chapter.rewardDiamond, (int)Data.self.saveDiamond);
        Assert.Equal(chapter.rewardDebris.itemType, reward.gameItems[1].itemType);
        Assert.Equal("x" + chapter.rewardCoins, reward.rewardNums[0].text);
    }

    [Fact]
    public void TaughtStepSurvivesARestart()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 20");
        Assert.False(TeachMgr.self.CheckTeachOver(TeachEnum.Teach_Attack));
        PanelTeach.self.SetEndTeach(TeachEnum.Teach_Attack);
        host.Execute("quit");
        TestGame.Boot(data);
        Assert.True(TeachMgr.self.CheckTeachOver(TeachEnum.Teach_Attack));
        TestGame.Boot();
        Assert.False(TeachMgr.self.CheckTeachOver(TeachEnum.Teach_Attack));
    }
}
