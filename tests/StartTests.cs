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
}
