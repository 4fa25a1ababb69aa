/*
 * Checks the save kept under a data folder: values set through upateGameSaveData survive a quit
 * and restart, keys missing from a save load their defaults, and the beClearAllData switch empties
 * the save when Data's Start runs again.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ChangedSaveIsFoundAfterARestart()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 1");
        // A fresh folder starts at 0 coins, so the value read after the restart is 500.
        Data.self.upateGameSaveData(Constant.T_IitemType.Coins, 500);
        Data.self.upateGameSaveData(Constant.T_IitemType.Diamonds, 30);
        host.Execute("quit");
        host = TestGame.Boot(data);
        TestGame.Run(host, "wait 1");
        Assert.Equal(500, (int)Data.self.saveCoin);
        Assert.Equal(30, (int)Data.self.saveDiamond);
    }

    [Fact]
    public void MissingKeysLoadTheirDefaults()
    {
        string data = TestGame.NewDataFolder();
        // A first boot and quit creates the folder's save; DeleteAll then leaves only the two keys
        // set next.
        TestGame.Boot(data).Execute("quit");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Player0Level", 3);
        PlayerPrefs.SetInt("Diamond", 7);
        PlayerPrefs.Save();
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 1");
        Assert.Equal(7, (int)Data.self.saveDiamond);
        Assert.Equal(0, (int)Data.self.saveCoin);
        Assert.Equal(-1, Data.self.savePassChapterI);
        // Hp's default follows the loaded level: BaseHp 100 + 20 a level.
        Assert.Equal(160, (int)Data.self._savePlayers[0].Hp);
        Assert.Equal(160, (int)Data.self._savePlayers[0].MaxHp);
        Assert.Equal(0, (int)Data.self._savePlayers[1].level);
        // Defaults differ by type: plane 0 starts at level 1 while tank 1 starts at 0.
        Assert.Equal(1, (int)Data.self._saveFollowC[0].level);
        Assert.False(Data.self.saveVip1);
    }

    [Fact]
    public void ClearAllDataSwitchWipesTheSave()
    {
        GameHost host = TestGame.Boot();
        TestGame.Run(host, "wait 1");
        Assert.False(InitSet.self.beClearAllData);
        Data.self.upateGameSaveData(Constant.T_IitemType.Coins, 500);
        InitSet.self.beClearAllData = true;
        // Sending "Start" runs Data's start-up again, so the switch acts without a restart and
        // removes beShowAnimation too.
        Data.self.gameObject.SendMessage("Start");
        Assert.Equal(0, (int)Data.self.saveCoin);
        Assert.False(PlayerPrefs.HasKey("beShowAnimation"));
    }
}
