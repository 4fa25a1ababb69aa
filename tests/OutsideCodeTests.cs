using com.dorteza.PaymentSdkV2;
using UnityEngine;
using Xunit;

// Issue 4: a purchase reaches the billing stand-in through the Java bridge and comes back unpaid.
public class OutsideCodeTests
{
    [Fact]
    public void GiftPackBuyIsChargedAndAnsweredUnpaid()
    {
        GameHost host = TestGame.Boot();
        TestGame.Run(host, "wait 20");
        var billing = (PaymentJoy)JavaClassAttribute.Instance("com.dorteza.PaymentSdkV2.PaymentJoy");
        int charges = billing.charges.Count, coins = Data.self.saveCoin, level = Data.self._savePlayers[4].level;
        PanelGiftRole1CJ.OpenPanel(false, false);
        TestGame.Run(host, "click PanelGiftRole1CJ/btnBuy", "wait 1");
        Assert.Equal(new[] { 3 }, billing.charges.GetRange(charges, billing.charges.Count - charges));
        Assert.False(PanelGiftRole1CJ.CheckBuy());
        Assert.Equal(coins, (int)Data.self.saveCoin);
        Assert.Equal(level, (int)Data.self._savePlayers[4].level);
        Assert.True(PanelGiftRole1CJ.self.gameObject.activeSelf);
    }
}
