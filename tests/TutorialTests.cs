using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void DuelTapStepEndsOnTapAndStaysTaughtAfterRestart()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = TestGame.Boot(data, "--seed", "1");
        TestGame.Run(host, "wait 20");
        PanelSelectChapter.OpenPanel(false, false, true);
        TestGame.Run(host, "wait 2", "click PanelEndPKGotready/btnStart", "wait 8");
        Assert.Contains("光头强：来比一比", host.Execute("show"));
        TestGame.Run(host, "click PanelStoryDialog/btnNext", "wait 3");
        Assert.True(PanelTeach.bePanelActive());
        Assert.Equal(TeachEnum.教学_对战点击屏幕, PanelTeach.self.teachEnum);
        Assert.Equal(BattleMode.BattleModeEnum.倒计时, BattleMode.Instance.curBattleModeEnum);
        TestGame.Run(host, "wait 2");
        Assert.Equal(BattleMode.BattleModeEnum.倒计时, BattleMode.Instance.curBattleModeEnum);
        TestGame.Run(host, "click PanelTeach/btnScene", "wait 3");
        Assert.False(PanelTeach.bePanelActive());
        Assert.Equal(BattleMode.BattleModeEnum.战斗, BattleMode.Instance.curBattleModeEnum);
        host.Execute("quit");
        TestGame.Run(TestGame.Boot(data), "wait 20");
        Assert.True(TeachMgr.self.CheckTeachOver(TeachEnum.教学_对战点击屏幕));
        Assert.False(PanelTeach.OpenPanel(TeachEnum.教学_对战点击屏幕, null, 0));
    }

    [Fact]
    public void DialogueShownOnceIsNotShownAgainAndSwitchesSilenceBoth()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 20");
        StoryDialogMgr.self.SetInit();
        Assert.True(PanelStoryDialog.OpenPanel(0, DialogPath.Path_ChapterStart));
        StoryDialogMgr.self.SetShowDialogFlag(0);
        host.Execute("quit");
        TestGame.Run(TestGame.Boot(data), "wait 20");
        StoryDialogMgr.self.SetInit();
        Assert.False(PanelStoryDialog.OpenPanel(0, DialogPath.Path_ChapterStart));
        InitSet.self.beCancleDialog = true;
        InitSet.self.beCancleTeach = true;
        Assert.False(PanelStoryDialog.OpenPanel(-1, DialogPath.Path_PKStart));
        Assert.False(PanelTeach.OpenPanel(TeachEnum.Teach_Move, null, 0));
    }
}
