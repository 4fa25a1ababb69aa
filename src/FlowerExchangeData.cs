/*
 * Serializable data for flower exchanges: each FlowerExchangeData is one offer of an item, its
 * amount and its flower price, and FlowerExchange groups those offers under one ExchangeType.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class FlowerExchangeData
{
    [CNName("兑换物品",false)]
    public LogmentItemEnum itemEnum;

    [CNName("兑换数量", false)]
    public int exchangeNum;

    [CNName("需要小红花数量", false)]
    public int needNum;
}

[Serializable]
public class FlowerExchange
{
    [CNName("兑换类型", false)]
    public ExchangeType exchangeType;

    public List<FlowerExchangeData> flowerExchangeDataList = new List<FlowerExchangeData>();

}
