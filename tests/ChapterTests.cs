/*
 * Gives the other test classes ToGoal and StartChapter. These write an optional playerprefs.json
 * into a new data folder, boot with seed 1, and click through either to the level goal or into the
 * running chapter. The tests here check that a started chapter runs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ChapterTests
{
    // From the menu through the garage and the chapter select to the level goal of the next chapter.
    public static GameHost ToGoal(string prefs = null)
    {
        string data = TestGame.NewDataFolder();
        if (prefs != null)
        {
            File.WriteAllText(Path.Combine(data, "playerprefs.json"), prefs);
        }
        GameHost host = TestGame.Boot(data, "--seed", "1");
        TestGame.Run(host, "wait 20", "call PanelMainMenu BtnStart", "wait 3", "click PanelSelectTank/btnStart", "wait 3",
            "click PanelSelectPlane/btnStart", "wait 3", "click PanelSelectChapter/btnStart", "wait 2");
        return host;
    }

    // Starts the chapter and reads the opening story through, as a player does, until the chapter runs.
    public static GameHost StartChapter(string prefs = null)
    {
        GameHost host = ToGoal(prefs);
        TestGame.Run(host, "click PanelLevelGoal/btnStart", "wait 5");
        // PanelStoryDialog.self is checked for presence before its object is read, and at most 10
        // lines are clicked.
        for (int i = 0; i < 10 && PanelStoryDialog.self && PanelStoryDialog.self.gameObject.activeInHierarchy; i++)
        {
            TestGame.Run(host, "click PanelStoryDialog/btnNext", "wait 1");
        }
        TestGame.Run(host, "wait 6");
        return host;
    }

    [Fact]
    public void MenuStartsChapterOneWithTheTankAndEnemies()
    {
        GameHost host = StartChapter();
        Assert.Equal(0, Data.self.selectChapterI);
        // Starting the chapter took one energy.
        Assert.Equal(EnargyMgr.self.MAX_NUM - 1, EnargyMgr.self.curEnargy);
        Assert.True(GamePanel.bePanelActive());
        Assert.True(Player.self && FollowC.self);
        Assert.True(ChapterMgr.self.GameStart);
        Assert.NotEmpty(Data.self.curGroundEnemyBionts);
        host.Execute("quit");
    }

    [Fact]
    public void ChapterFoursBarCountsDownTheTimeLeft()
    {
        GameHost host = StartChapter("{\"ints\":{\"savePassChapterI\":2}}");
        SpriteNumber left = GamePanel.self.taskTopShow.GetComponent<TopTaskShow>().limitTimeNum;
        float shown = left.number;
        TestGame.Run(host, "wait 5");
        Assert.Equal((int)ChapterMgr.self.CurLimitTm, (int)left.number);
        // After 5 seconds the time left on the bar equals the whole seconds of CurLimitTm and is 4
        // to 6 below the first reading.
        Assert.InRange(left.number, shown - 6, shown - 4);
        host.Execute("quit");
    }

    [Fact]
    public void ChapterTensBossComesAndItsHpFallsUnderFire()
    {
        // Puts a savePassChapterI 8 pair into the ints object of NoTutorials by replacing its
        // closing braces, so chapter index 9 comes next.
        GameHost host = StartChapter(PlayTests.NoTutorials.Replace("}}", ",\"savePassChapterI\":8}}"));
        Assert.IsType<Boss1>(PlayTests.FireAtTheBoss(host, "wait 25"));
        host.Execute("quit");
    }
}
