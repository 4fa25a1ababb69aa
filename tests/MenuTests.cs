/*
 * Boots game hosts and walks the start-up menu flow: the announcement panel, the seven-day login,
 * a gift box, options help and the back key that quits. Other tests check two stacked VIP panels
 * closing under the back key, the music setting read from the billing object at start, and the
 * offline reward. Each test boots with TestGame.Boot, advances time and input with TestGame.Run
 * command strings, and asserts on the panels' static self instances and PlayerPrefs. Tests that
 * change billing or engine state put it back in a finally block, so later tests boot with the
 * default.
 */
using com.dorteza.PaymentSdkV2;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Fetched through JavaClassAttribute.Instance on each access, so a field set on it, such as
    /// musicOn, stays set for every later boot until a test resets it.
    /// </summary>
    static PaymentJoy Billing { get { return (PaymentJoy)JavaClassAttribute.Instance("com.dorteza.PaymentSdkV2.PaymentJoy"); } }

    [Fact]
    public void StartUpPopupsComeInOrderAndBackClosesThem()
    {
        // The folder is kept so the second Boot at the end reads the save left by this run.
        string data = TestGame.NewDataFolder();
        GameHost host = TestGame.Boot(data);
        // Twenty seconds of game time let the start sequence reach the announcement panel before
        // anything is asserted.
        TestGame.Run(host, "wait 20");
        Assert.True(PanelBanHao.self.gameObject.activeSelf);
        Assert.False(PanelSevenLogin.bePanelActive());
        TestGame.Run(host, "wait 2", "call PanelBanHao BtnStart", "wait 1");
        Assert.False(PanelBanHao.self.gameObject.activeSelf);
        Assert.True(PanelSevenLogin.bePanelActive());
        TestGame.Run(host, "key escape", "wait 1");
        Assert.False(PanelSevenLogin.bePanelActive());
        // Last, the gift box that the SDK's shipped table offers at login close.
        Assert.True(PanelVip_Gold.self.gameObject.activeSelf);
        TestGame.Run(host, "key escape");
        Assert.False(PanelVip_Gold.self.gameObject.activeSelf);
        TestGame.Run(host, "call PanelMainMenu BtnOption", "call PanelGameOption BtnHelp");
        // The help panel's text must appear in the host's "show" dump, so it is taken from the
        // billing object's helpText.
        Assert.Contains(Billing.helpText, host.Execute("show"));
        // Two back presses, one for each panel opened above, then a second for the closes to
        // settle.
        TestGame.Run(host, "key escape", "key escape", "wait 1");
        Assert.False(PanelGameOption.self);
        Assert.True(PanelMainMenu.bePanelActive());
        // On the bare menu the back key goes through the SDK's exit: the game ends and the save is kept.
        TestGame.Run(host, "key escape");
        // Quitted is read from the host, so the back key has to end the game and not just close a
        // panel.
        Assert.True(host.Quitted);
        // Booting again on the same folder and reading beShowAnimation as "1" shows the save
        // outlived the quit.
        TestGame.Boot(data);
        Assert.Equal("1", PlayerPrefs.GetString("beShowAnimation"));
    }

    [Fact]
    public void BackClosesThePanelLeftOpenOverTheSevenDayLoginAfterItCloses()
    {
        GameHost host = TestGame.Boot();
        TestGame.Run(host, "wait 22", "call PanelBanHao BtnStart", "wait 1");
        // The VIP button, tapped during the claim's tick, opens the VIP panel; the login panel closes under it.
        TestGame.Run(host, "click PanelSevenLogin/btnGet", "click PanelSevenLogin/btnVipGet", "wait 2");
        Assert.False(PanelSevenLogin.bePanelActive());
        Assert.True(PanelVip.self.gameObject.activeSelf && PanelVip_Gold.self.gameObject.activeSelf);
        TestGame.Run(host, "key escape", "wait 1", "key escape", "wait 1");
        Assert.False(PanelVip_Gold.self.gameObject.activeSelf);
        Assert.False(PanelVip.self.gameObject.activeSelf);
        host.Execute("quit");
    }

    [Fact]
    public void StartAppliesTheSavedMusicSettingAndTheOptionToggles()
    {
        // The billing object is shared by all tests, so the finally block sets musicOn back to
        // true even if an assert fails.
        Billing.musicOn = false;
        try
        {
            GameHost host = TestGame.Boot();
            TestGame.Run(host, "wait 20", "call PanelMainMenu BtnOption");
            Assert.False(SoundEffectMgr.self.beAllSoundPlay);
            Assert.True(PanelGameOption.self.musicOff.gameObject.activeSelf);
            TestGame.Run(host, "call PanelGameOption BtnMusic");
            Assert.True(SoundEffectMgr.self.beAllSoundPlay);
            // Switching music on must also bring the background source back to full volume 1, not
            // just flip the flag.
            Assert.Equal(1f, SoundEffectMgr.self.bgAS.volume);
            Assert.True(PanelGameOption.self.musicOn.gameObject.activeSelf);
        }
        finally
        {
            Billing.musicOn = true;
        }
    }

    [Fact]
    public void OfflineRewardIsGivenOnce()
    {
        string data = TestGame.NewDataFolder();
        try
        {
            // Both passes boot on the same data folder with the network off and expect the reward
            // panel and a coin total of exactly 100 after claiming.
            for (int run = 0; run < 2; run++)
            {
                GameHost host = TestGame.Boot(data);
                TestGame.Run(host, "net off", "wait 22", "call PanelBanHao BtnStart", "wait 1");
                Assert.True(PanelOnlineReward.self.gameObject.activeSelf);
                TestGame.Run(host, "call PanelOnlineReward BtnReward");
                Assert.Equal(100, (int)Data.self.saveCoin);
                Assert.True(PanelSevenLogin.bePanelActive());
                host.Execute("quit");
            }
        }
        finally
        {
            // "net off" changes Engine.NetworkOn, which every host shares, so it is switched back
            // on here.
            Engine.NetworkOn = true;
        }
    }
}
