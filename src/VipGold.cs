/*
 * Fills price labels and number sprites for a VIP tier each time the object is enabled. It reads
 * the price from PaymentData by item key: 25 when beVIP1 is set, 27 when beVIP3 is set, otherwise
 * 26. If both flags are set, beVIP1 wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipGold : MonoBehaviour
{

    public SpriteNumber costNum_YG;
    public Text uiPriceTX_YG;

    public SpriteNumber costNum_KS;
    public Text uiPriceTX_KS;

    public Text uiBuyTX;

    public bool beVIP1;
    public bool beVIP3;

    void OnEnable()
    {

        // Without payment data the labels keep whatever they showed before.
        if (PaymentData.self == null)
            return;

        // The int cast truncates a price with a fraction, so 6.5 would display as 6.
        int costGold = (int)PaymentData.self.DicData[26].Price;
        string tierName = "钻石特权";

        if (beVIP1)
        {
            costGold = (int)PaymentData.self.DicData[25].Price;
            tierName = "黄金特权";
        }
        else if (beVIP3)
        {
            costGold = (int)PaymentData.self.DicData[27].Price;
            tierName = "至尊特权";
        }

        // Each output is optional, and an unassigned reference is simply skipped.
        if (costNum_YG)
            costNum_YG.setNumber(costGold);
        if (costNum_KS)
            costNum_KS.setNumber(costGold);
        if (uiPriceTX_YG)
            uiPriceTX_YG.text = tierName + "，仅需" + costGold + "元";
        if (uiPriceTX_KS)
            uiPriceTX_KS.text = tierName + "，仅需" + costGold + "元";
        if (uiBuyTX)
            uiBuyTX.text = "点击即为确认花费" + costGold + "元购买" + tierName;
    }
}
