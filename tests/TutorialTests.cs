/*
 * Checks the tutorial steps and story dialogues: each one shows once and is recorded, so a restart
 * on the same folder does not show it again. The cancel switches in InitSet block both. Tests
 * reach the steps through real panels and commands, and after a restart they read back what
 * TeachMgr and StoryDialogMgr saved.
 */
using UnityEngine;
using UnityEngine.EventSystems;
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
        // The eight-second wait lets the duel's opening dialogue appear before it is checked.
        TestGame.Run(host, "wait 2", "click PanelEndPKGotready/btnStart", "wait 8");
        Assert.Contains("光头强：来比一比", host.Execute("show"));
        TestGame.Run(host, "click PanelStoryDialog/btnNext", "wait 3");
        Assert.True(PanelTeach.bePanelActive());
        Assert.Equal(TeachEnum.教学_对战点击屏幕, PanelTeach.self.teachEnum);
        // While the tap step is open, the battle stays in 倒计时 even two seconds later; the tap on
        // btnScene closes the step and moves the battle to 战斗.
        Assert.Equal(BattleMode.BattleModeEnum.倒计时, BattleMode.Instance.curBattleModeEnum);
        TestGame.Run(host, "wait 2");
        Assert.Equal(BattleMode.BattleModeEnum.倒计时, BattleMode.Instance.curBattleModeEnum);
        TestGame.Run(host, "click PanelTeach/btnScene", "wait 3");
        Assert.False(PanelTeach.bePanelActive());
        Assert.Equal(BattleMode.BattleModeEnum.战斗, BattleMode.Instance.curBattleModeEnum);
        host.Execute("quit");
        TestGame.Run(TestGame.Boot(data), "wait 20");
        // After the restart the step is recorded as over, so OpenPanel refuses it and returns
        // false.
        Assert.True(TeachMgr.self.CheckTeachOver(TeachEnum.教学_对战点击屏幕));
        Assert.False(PanelTeach.OpenPanel(TeachEnum.教学_对战点击屏幕, null, 0));
    }

    [Fact]
    public void DialogueShownOnceIsNotShownAgainAndSwitchesSilenceBoth()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 20");
        // SetInit runs before the first OpenPanel on each boot, in both halves of this test.
        StoryDialogMgr.self.SetInit();
        Assert.True(PanelStoryDialog.OpenPanel(0, DialogPath.Path_ChapterStart));
        // Setting the shown flag for dialogue 0 is what lets the restarted game refuse it.
        StoryDialogMgr.self.SetShowDialogFlag(0);
        host.Execute("quit");
        TestGame.Run(TestGame.Boot(data), "wait 20");
        StoryDialogMgr.self.SetInit();
        Assert.False(PanelStoryDialog.OpenPanel(0, DialogPath.Path_ChapterStart));
        InitSet.self.beCancleDialog = true;
        InitSet.self.beCancleTeach = true;
        // With both switches on, a dialogue never shown before and the move step are refused as
        // well.
        Assert.False(PanelStoryDialog.OpenPanel(-1, DialogPath.Path_PKStart));
        Assert.False(PanelTeach.OpenPanel(TeachEnum.Teach_Move, null, 0));
    }

    [Fact]
    public void ChapterOneOpensItsDialogueThenTheMoveStepWhichTheJoystickEndsForGood()
    {
        GameHost host = ChapterTests.ToGoal();
        // Engine.DataFolder is read after ToGoal so the restart uses the folder that this game
        // saved to.
        string data = Engine.DataFolder;
        TestGame.Run(host, "click PanelLevelGoal/btnStart", "wait 5");
        Assert.True(PanelStoryDialog.self.gameObject.activeInHierarchy);
        // The loop stops after ten clicks, so a dialogue that never closes fails the next asserts
        // instead of hanging the test.
        for (int i = 0; i < 10 && PanelStoryDialog.self.gameObject.activeInHierarchy; i++)
        {
            TestGame.Run(host, "click PanelStoryDialog/btnNext", "wait 1");
        }
        TestGame.Run(host, "wait 3");
        Assert.True(PanelTeach.bePanelActive());
        Assert.Equal(TeachEnum.Teach_Move, PanelTeach.self.teachEnum);
        // The task display stays hidden while the move step is open.
        Assert.False(GamePanel.self.taskShow.startTaskTF.gameObject.activeSelf);
        // A finger put on the stick and held for a frame.
        Input.Tap(new Vector2(100, 100));
        GamePanel.self.joystick.OnPointerDown(new PointerEventData { position = new Vector2(100, 100) });
        TestGame.Run(host, "wait 0.05");
        Assert.False(PanelTeach.bePanelActive());
        Assert.True(GamePanel.self.taskShow.startTaskTF.gameObject.activeSelf);
        host.Execute("quit");
        host = TestGame.Boot(data, "--seed", "1");
        // The restart walks the same panels by hand, up to the level's start.
        TestGame.Run(host, "wait 20", "call PanelMainMenu BtnStart", "wait 3", "click PanelSelectTank/btnStart", "wait 3",
            "click PanelSelectPlane/btnStart", "wait 3", "click PanelSelectChapter/btnStart", "wait 2", "click PanelLevelGoal/btnStart", "wait 5");
        // This loop also checks that PanelStoryDialog.self exists, since on the second run the
        // dialogue may never be created.
        for (int i = 0; i < 10 && PanelStoryDialog.self && PanelStoryDialog.self.gameObject.activeInHierarchy; i++)
        {
            TestGame.Run(host, "click PanelStoryDialog/btnNext", "wait 1");
        }
        TestGame.Run(host, "wait 3");
        // Back in chapter 0 with the game started, the move step does not open again and the task
        // display shows straight away.
        Assert.Equal(0, Data.self.selectChapterI);
        Assert.True(ChapterMgr.self.GameStart);
        Assert.False(PanelTeach.bePanelActive());
        Assert.True(GamePanel.self.taskShow.startTaskTF.gameObject.activeSelf);
        host.Execute("quit");
    }
}
