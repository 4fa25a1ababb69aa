/*
 * Grants purchases from a JSON message whose keys are charge indices, passing each to
 * PaymentData.self.BuyPaymentItem. One-time items are granted only if the save data shows they are
 * not yet owned; other items are granted in the count the message carries. In the editor, beTest
 * makes Update run testStr through MissionOrders once, on the first frame.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
public class SDKBaseLink : MonoBehaviour
{
    /// <summary>
    /// When true in the editor, testStr is passed to MissionOrders on the first frame.
    /// </summary>
    public bool beTest;
    public string testStr;

    bool beTestOver;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (beTestOver)
            return;

        // Set on the first Update so the test runs at most once, whether or not beTest is on.
        beTestOver = true;
        if (beTest&&Application.isEditor)
            MissionOrders(testStr);
    }

    /// <summary>
    /// Expects a JSON object keyed by the strings "0" to "29"; keys outside that range are ignored,
    /// and a value whose text is "0" skips its index. For example, {"12":"3"} calls
    /// BuyPaymentItem(12, 3), while {"25":"1"} calls BuyPaymentItem(25, 1) only if saveVip1 is
    /// false.
    /// </summary>
    public void MissionOrders(string value)
    {
        print("SendMesage == " + value);
        var json = JsonMapper.ToObject(value);
        if (json == null)
            return;
       
        print("漏单信息 == " + json.ToString());
        for (int i = 0; i < 30; i++)
        {
            if (((IDictionary)json).Contains(i.ToString()) && !json[i.ToString()].ToString().Equals("0"))
            {
                switch (i)
                {
                        #region VIP大礼包
                    case 25:
                        if (Data.self.saveVip1 == false)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                          }
                        break;
                    case 26:
                        if (Data.self.saveVip2 == false)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                        }
                        break;
                    case 27:
                        if (Data.self.saveVip3 == false)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                        }
                        break;
                        #endregion
                    #region 战士礼包
                    case 3:
                        if (PanelGiftRole1CJ.CheckBuy() == false)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                           
                        }
                        break;
                    case 4:
                        if (PanelGiftRole2WD.CheckBuy() == false)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                           
                        }
                        break;
                    case 5:
                        if (Data.self.saveBuyGiftQGLW == false)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                           
                        }
                        break;
                    case 6:
                        // A level of 0 in slot 3 is treated as not owned, so only then is the item
                        // granted.
                        if (Data.self._savePlayers[3].level == 0)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                         }
                        break;
                    case 7:
                        if (Data.self._savePlayers[4].level == 0)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                            
                        }

                        break;
                    #endregion
                    #region 法宝礼包
                    case 8:
                        if (Data.self._saveFollowC[3].level == 0)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                          }
                        break;
                    case 9:
                        if (Data.self._saveFollowC[4].level == 0)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                          }
                        break;
                    case 21:
                        if (false == (bool)Data.self.saveBuyGift_001)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                          }
                        break;

                    #endregion
                    #region 限时抢购
                    case 24:
                    if (PanelGiftSpecialGold.CheckBuy() == false)
                        {
                            PaymentData.self.BuyPaymentItem(i, 1);
                        }
                       
                        break;
                    #endregion
                    #region 领取道具
                    default:
                        // int.Parse throws if the value is not integer text, such as "2.5", which
                        // stops the loop before the remaining indices.
                        PaymentData.self.BuyPaymentItem(i, int.Parse(json[i.ToString()].ToString()));
                        break;
                    #endregion
                }
            }
        }
    }

    void GetReward(int itemId, int num)
    {
        for (int i = 0; i < num; i++)
        {
        }
    }
}
