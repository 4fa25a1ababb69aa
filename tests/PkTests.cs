/*
 * Tests PK mode: a won duel's settlement with points and coins that survive a restart, the
 * nickname prompt, the rank board with its once-only daily reward, and rivals from the third
 * match. ToPkGoal boots with seed 1 so random picks repeat, then opens the chapter select in its
 * PK form and waits for the goal panel. Most tests quit and call ToPkGoal again on the same folder
 * to check what was saved.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PkTests
{
    /// <summary>
    /// The third argument of OpenPanel leads on to PanelBattlePKGoal, which is asserted before the
    /// host is handed back.
    /// </summary>
    static GameHost ToPkGoal(string data)
    {
        GameHost host = TestGame.Boot(data, "--seed", "1");
        TestGame.Run(host, "wait 20");
        PanelSelectChapter.OpenPanel(false, false, true);
        TestGame.Run(host, "wait 2");
        Assert.True(PanelBattlePKGoal.bePanelActive());
        return host;
    }

    [Fact]
    public void DuelFromGoalPanelEndsInSettlementWithPointsAndCoins()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = ToPkGoal(data);
        // Coins are read before the duel so the +200 prize and its persistence can be checked
        // against it.
        int coins = Data.self.saveCoin;
        // The owned tank offers no unlock (its controller hides the button), so no free level.
        Assert.StartsWith("no active object", host.Execute("click PanelEndPKGotready/btnUnLock"));
        // The story dialog and teach panel have to be dismissed in this order before the battle
        // state is reached.
        TestGame.Run(host, "click PanelEndPKGotready/btnStart", "wait 8", "click PanelStoryDialog/btnNext", "wait 3", "click PanelTeach/btnScene", "wait 3");
        Assert.Equal(BattleMode.BattleModeEnum.战斗, BattleMode.Instance.curBattleModeEnum);
        // Up to 30 taps half a second apart, at most 15 seconds of game time, stopping as soon as
        // the settlement panel opens.
        for (int i = 0; i < 30 && !PanelBattleSettle.bePanelActive(); i++)
        {
            Input.Tap(new Vector2(480, 270));
            TestGame.Run(host, "wait 0.5");
        }
        Assert.True(PanelBattleSettle.bePanelActive());
        Assert.True(Data.self.isGameWin);
        // The rival at 0 Hp shows the win came from destroying it.
        Assert.Equal(0, BattleMode.Instance.battleRival.curHp);
        Assert.Equal("+1分", PanelBattleSettle.self.rewardChampionshipPoint.text);
        Assert.Equal(coins + 200, (int)Data.self.saveCoin);
        Assert.Equal(1, BattleModeManager.Instance.playerChampionshipPoint);
        host.Execute("quit");
        // After a restart the point and coin totals match the first run, so both were saved and
        // not paid again.
        ToPkGoal(data);
        Assert.Equal(1, BattleModeManager.Instance.playerChampionshipPoint);
        Assert.Equal(coins + 200, (int)Data.self.saveCoin);
    }

    [Fact]
    public void NickNameIsAskedFirstRefusedWhenEmptyAndCutToFive()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = ToPkGoal(data);
        // Leaving the goal panel and pressing BtnBattleMode again is the way in that checks for a
        // nickname.
        PanelBattlePKGoal.self.exitPanel();
        PanelSelectChapter.self.BtnBattleMode();
        Assert.True(PanelSetNickName.bePanelActive());
        PanelSetNickName.self.nickNameField.text = "";
        // The SDK object's nickName is cleared so the prompt has to appear.
        var sdk = (com.dorteza.gamecenter.sdk.offline.api.SdkAPI)JavaClassAttribute.Instance("com.dorteza.gamecenter.sdk.offline.api.SdkAPI");
        sdk.nickName = "";
        // An empty field is refused: the panel stays open and nickName stays empty.
        TestGame.Run(host, "click PanelSetNickName/btnOK", "wait 1");
        Assert.True(PanelSetNickName.bePanelActive());
        Assert.Equal("", sdk.nickName);
        // Seven characters are typed and the saved name keeps the first five.
        TestGame.Run(host, "type PanelSetNickName/nickNameField 熊大熊二光头强", "click PanelSetNickName/btnOK", "wait 1");
        Assert.False(PanelSetNickName.bePanelActive());
        Assert.True(PanelBattlePKGoal.bePanelActive());
        Assert.Equal("熊大熊二光", sdk.nickName);
        host.Execute("quit");
        // With the name saved, the next boot goes straight to the goal panel.
        host = ToPkGoal(data);
        PanelBattlePKGoal.self.exitPanel();
        PanelSelectChapter.self.BtnBattleMode();
        Assert.False(PanelSetNickName.bePanelActive());
        Assert.True(PanelBattlePKGoal.bePanelActive());
    }

    [Fact]
    public void RankBoardPlacesThePlayerAndTheNextDayPaysItsRewardOnce()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = ToPkGoal(data);
        // Nine points are saved, then the host quits so the next boot ranks the player with them.
        PlayerPrefs.SetInt("playerChampionshipPoint", 9);
        host.Execute("quit");
        host = ToPkGoal(data);
        TestGame.Run(host, "wait 2", "click PanelEndPKGotready/btnRank");
        string board = host.Execute("show");
        int place = BattleModeManager.Instance.playerBattleRankIndex;
        BattleObjData first = BattleModeManager.Instance.GetBattleRankItem(0);
        // The player's place must land in 4 to 20, the band whose reward row the board shows as
        // 20.
        Assert.InRange(place, 4, 20);
        // The "show" dump lists each row's fields indented eight spaces under its rankItem name.
        Assert.Contains("rankItem1\n        num \"1\"\n        name \"" + first.name + "\"\n        ChampionshipPoints \"" + first.championshipPoints + "\"", board);
        Assert.Contains("rankItem" + place + "\n        num \"" + place + "\"\n        name \"玩家_10000001\"\n        ChampionshipPoints \"9\"", board);
        Assert.Contains("numRank \"" + place + "\"", board);
        Assert.Contains("numRange \"4~20\"\n    reward \"20\"", board);
        // The saved date of the last PK day goes back one day: the next start offers the reward of places 4~20.
        PlayerPrefs.SetString("BattleModeCurDataTime", System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        host.Execute("quit");
        host = ToPkGoal(data);
        int diamonds = Data.self.saveDiamond;
        TestGame.Run(host, "wait 2", "click PanelEndPKGotready/btnRank", "click PanelBattleRank/btnReward");
        Assert.Equal(diamonds + 20, (int)Data.self.saveDiamond);
        // Calling BtnReward again directly, past the hidden button, must not pay a second time.
        PanelBattleRank.self.BtnReward();
        Assert.Equal(diamonds + 20, (int)Data.self.saveDiamond);
        Assert.False(PanelBattleRank.self.btnReward.activeSelf);
        host.Execute("quit");
        host = ToPkGoal(data);
        // After the restart the reward index reads −1 and the diamond total is unchanged.
        Assert.Equal(-1, BattleModeManager.Instance.playerBattleRankRewardIndex);
        Assert.Equal(diamonds + 20, (int)Data.self.saveDiamond);
    }

    [Fact]
    public void FromTheThirdMatchARivalOfTheSameTankMayBeStrongerThanThePlayer()
    {
        string data = TestGame.NewDataFolder();
        // Two rivals already matched in the save, so the next GetRival is the third match.
        File.WriteAllText(Path.Combine(data, "playerprefs.json"), "{\"ints\":{\"pkMatchRivalNum\":2}}");
        GameHost host = ToPkGoal(data);
        // The player's fight value comes from RoleCostData for the current tank at its saved
        // level.
        int player = RoleCostData.self.getRoleFight(RoleType.T_Tank, Data.self.curPlayerI, Data.self._savePlayers[Data.self.curPlayerI].level);
        bool stronger = false;
        // One hundred draws; the test passes if any rival has the player's tank and a higher
        // battleNum.
        for (int i = 0; i < 100; i++)
        {
            BattleModeManager.Instance.GetRival();
            BattleObjData rival = BattleModeManager.Instance.mRivalData;
            stronger |= rival.roleI == Data.self.curPlayerI && rival.battleNum > player;
        }
        Assert.True(stronger);
        host.Execute("quit");
    }
}
