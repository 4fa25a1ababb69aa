/*
 * Shop panel that buys card items with in-game currency, where index i links a ShopCardItem to the
 * count Text, buy Button and cost Text at the same index. Awake routes every buy button to
 * OnButtonClick, which finds the clicked index and calls BtnBuy. When Data reports enough
 * currency, BuyItem deducts the cost, writes a consume log, grants getNum items and refreshes the
 * labels. Otherwise a payment tips panel opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CardScrollView : MonoBehaviour
{
    [Serializable]
    public class ShopCardItem
    {
        public LogmentItemEnum cardItem;
        public int getNum;
        public int costNum;
        public Constant.T_IitemType costType;
    }

    public Text[] shopCardNums;
    public Button[] shopCardBuy;
    public Text[] shopCardBuyCost;

    public ShopCardItem[] shopCardItemList;

    void Awake()
    {
        for (int i = 0; i < shopCardBuy.Length; i++)
        {
            EventTriggerListener.Get(shopCardBuy[i].gameObject).onClick = OnButtonClick;
        }
    }

    void OnEnable()
    {
        ShowDetials();
    }

    public void ShowDetials()
    {
        // The loop runs over shopCardItemList, so shopCardNums and shopCardBuyCost must be at
        // least as long; the owned count is read fresh from ItemManager on each refresh, including
        // every OnEnable.
        for (int i = 0; i < shopCardItemList.Length; i++)
        {
            shopCardNums[i].text = "拥有" + ItemManager.GetInstance.GetItem(shopCardItemList[i].cardItem).Count.ToString() + "个";
            shopCardBuyCost[i].text = shopCardItemList[i].costNum.ToString();
        }
    }

    void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        for (int i = 0; i < shopCardBuy.Length; i++)
        {
            if (go == shopCardBuy[i].gameObject)
            {
                BtnBuy(i);
                return;
            }
        }
    }


    public void BtnBuy(int index)
    {
        if (Data.self.costMenoyEnough(shopCardItemList[index].costType, shopCardItemList[index].costNum))
        {
            BuyItem(index);
        }
        else
        {
            int jySdkId = AldeniaManager.self.ShowBigGold ? 18 : 11;
            // The chosen id is passed to the tips panel and reused for the purchase in the confirm
            // callback; the cancel callback does nothing.
            PanelRMBTips.OpenPanel(jySdkId, shopCardItemList[index].cardItem, () => {
                PaymentData.self.BuyPaymentItem(jySdkId, 1);
            }, () => { });
        }
    }

    void BuyItem(int index)
    {
        Data.self.upateGameSaveData(shopCardItemList[index].costType, -shopCardItemList[index].costNum);
        ConsumeLog log = new ConsumeLog(shopCardItemList[index].cardItem, CostTypeEnum.Cost_Coins, shopCardItemList[index].costNum, ItemTypeEnum.Item_Buy, 1);
        Logment.self.setConsumeLog(log);

        ItemManager.GetInstance.AddItem(shopCardItemList[index].cardItem, shopCardItemList[index].getNum);
        ShowDetials();
    }
}
