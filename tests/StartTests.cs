/*
 * Checks the boot path (intro, loading bar and main menu) on a first run, on a repeat run on the
 * same folder, and for the Init loader started on its own.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootReachesTheMainMenuAfterTheIntro()
    {
        GameHost host = TestGame.Boot();
        TestGame.Run(host, "wait 20");
        Assert.True(PanelMainMenu.self && PanelMainMenu.self.gameObject.activeInHierarchy);
        Assert.Contains("PanelMainMenu(Clone)", host.Execute("show"));
    }

    [Fact]
    public void IntroPlaysOnTheFirstRunOnly()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 1.5");
        string intro = host.Execute("show");
        Assert.Contains("animation2TF", intro);
        Assert.DoesNotContain("ProgressText", intro);
        host.Execute("quit");
        // A second boot on the same folder skips both intro animations and goes straight to the
        // progress bar, which reaches the main menu within nine seconds.
        host = TestGame.Boot(data);
        TestGame.Run(host, "wait 1");
        string shown = host.Execute("show");
        Assert.DoesNotContain("animation1TF", shown);
        Assert.DoesNotContain("animation2TF", shown);
        Assert.Contains("  progress\n", shown);
        TestGame.Run(host, "wait 8");
        Assert.True(PanelMainMenu.bePanelActive());
    }

    [Fact]
    public void InitLoaderShowsItsIntroAndBarThenLoadsUIScene()
    {
        // --loader Init starts from the Init loader; after its intro the bar stops at 0.99 with
        // UiPool built and no main menu.
        GameHost host = TestGame.Boot(null, "--loader", "Init");
        TestGame.Run(host, "wait 1.5");
        Assert.Contains("animation2TF", host.Execute("show"));
        TestGame.Run(host, "wait 12");
        string shown = host.Execute("show");
        Assert.Contains("progaressIma fill=0.99", shown);
        Assert.NotNull(GameObject.Find("UiPool"));
        Assert.DoesNotContain("PanelMainMenu", shown);
    }
}
