/*
 * Checks that values set on the SDK objects from JavaClassAttribute.Instance reach the game:
 * missed billing orders restored into the save at boot, redeem codes entered on the main menu, and
 * the pack list choosing the gift shown when the login panel closes. Each helper sets the SDK
 * field, boots, and puts the field back in a finally block, so the field only affects that boot.
 */
using System.Collections.Generic;
using System.IO;
using com.dorteza.gamecenter.sdk.offline.api;
using com.dorteza.PaymentSdkV2;
using UnityEngine;
using Xunit;

// The SDKs' callbacks reach the game: missed orders, CD keys, the gift-pack list.
public class SdkCallbackTests
{
    static PaymentJoy Billing { get { return (PaymentJoy)JavaClassAttribute.Instance("com.dorteza.PaymentSdkV2.PaymentJoy"); } }

    /// <summary>
    /// Orders are read during the boot and 20 s wait; this test expects an order with "1" to be
    /// granted and one with "0" not.
    /// </summary>
    static GameHost BootWithOrders(string data, Dictionary<string, string> orders)
    {
        Billing.missedOrders = orders;
        try
        {
            GameHost host = TestGame.Boot(data);
            TestGame.Run(host, "wait 20");
            return host;
        }
        finally
        {
            Billing.missedOrders = new Dictionary<string, string>();
        }
    }

    [Fact]
    public void MissedVipOrderIsRestoredAndSaved()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = BootWithOrders(data, new Dictionary<string, string> { { "25", "1" }, { "26", "0" } });
        Assert.True(Data.self.saveVip1);
        Assert.False(Data.self.saveVip2);
        host.Execute("quit");
        // A second boot with no orders still shows VIP1, so the restore was saved.
        TestGame.Run(TestGame.Boot(data), "wait 20");
        Assert.True(Data.self.saveVip1);
    }

    [Fact]
    public void MissedPackAlreadyOwnedIsSkipped()
    {
        string data = TestGame.NewDataFolder();
        GameHost host = BootWithOrders(data, new Dictionary<string, string> { { "5", "1" } });
        int coins = Data.self.saveCoin;
        Assert.True(Data.self.saveBuyGiftQGLW);
        host.Execute("quit");
        // Booting again with the same order leaves coins unchanged, so an owned pack is not
        // granted twice.
        BootWithOrders(data, new Dictionary<string, string> { { "5", "1" } });
        Assert.Equal(coins, (int)Data.self.saveCoin);
    }

    /// <summary>
    /// Opens the code panel, types the key, confirms, requires the panel to close, and returns the
    /// tip text shown.
    /// </summary>
    static string EnterKey(GameHost host, string key)
    {
        TestGame.Run(host, "call PanelMainMenu BtnCDKey");
        PanelMainMenu.self.cdKeyPanel.inputKey.text = key;
        TestGame.Run(host, "click PanelMainMenu/cdKeyPanel/btnOK", "wait 0.5");
        Assert.False(PanelMainMenu.self.cdKeyPanel.gameObject.activeSelf);
        return UiMgr.self.panelShowTips.GetComponentInChildren<ShowWordTips>().wordTip.text;
    }

    [Fact]
    public void CdKeyGrantsItsRewardsOnceAndRefusesOthers()
    {
        var sdk = (SdkAPI)JavaClassAttribute.Instance("com.dorteza.gamecenter.sdk.offline.api.SdkAPI");
        // A random eight-character key keeps this entry apart from other keys in the shared cdKeys
        // table.
        string key = "T" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
        // The test expects the first entry to set savePassChapterI to 3 and the second to add 100
        // diamonds.
        sdk.cdKeys[key] = new[] { "3_1_5", "1_" + (int)LogmentItemEnum.Item_Diamond + "_100" };
        GameHost host = TestGame.Boot();
        TestGame.Run(host, "wait 20");
        int diamonds = Data.self.saveDiamond;
        Assert.Equal("恭喜您获得解锁到第5关,钻石X100", EnterKey(host, key));
        Assert.Equal(3, (int)Data.self.savePassChapterI);
        Assert.Equal(diamonds + 100, (int)Data.self.saveDiamond);
        TestGame.Run(host, "wait 3");
        // A used key gets the same error text as an unknown one and pays nothing more.
        Assert.Equal("兑换码错误！", EnterKey(host, key));
        TestGame.Run(host, "wait 3");
        Assert.Equal("兑换码错误！", EnterKey(host, "NOSUCHKEY"));
        Assert.Contains("wordTip \"兑换码错误！\"", host.Execute("show"));
        Assert.Equal(diamonds + 100, (int)Data.self.saveDiamond);
    }

    static SdkAPI Sdk { get { return (SdkAPI)JavaClassAttribute.Instance("com.dorteza.gamecenter.sdk.offline.api.SdkAPI"); } }

    /// <summary>
    /// Writes the prefs JSON before Boot, starts past the announcement and closes the seven-day
    /// login with btnBack.
    /// </summary>
    static GameHost CloseLogin(string prefs)
    {
        string data = TestGame.NewDataFolder();
        File.WriteAllText(Path.Combine(data, "playerprefs.json"), prefs);
        GameHost host = TestGame.Boot(data);
        TestGame.Run(host, "wait 20", "call PanelBanHao BtnStart", "wait 3", "click PanelSevenLogin/btnBack", "wait 1");
        return host;
    }

    [Fact]
    public void PackListChoosesTheGiftOfferedAtLoginClose()
    {
        // The packs shipped with the SDK object are kept and put back in the finally block.
        Dictionary<string, string> shipped = Sdk.packs;
        // VIP1 on the chapter select only, the birthday gift at login close.
        Sdk.packs = new Dictionary<string, string> { { "ShowGiftsbox", "1_1_100_1,6_0_100_1" } };
        try
        {
            GameHost host = CloseLogin("{}");
            Assert.True(PanelGiftQGLW.self && PanelGiftQGLW.self.gameObject.activeSelf);
            Assert.False(PanelVip_Gold.self && PanelVip_Gold.self.gameObject.activeSelf);
            host.Execute("quit");
            // With that pack saved as bought it is no longer offered at login close.
            host = CloseLogin("{\"ints\":{\"saveBuyGiftQGLW\":1}}");
            Assert.False(PanelGiftQGLW.self && PanelGiftQGLW.self.gameObject.activeSelf);
            host.Execute("quit");
        }
        finally
        {
            Sdk.packs = shipped;
        }
    }
}
