/*
 * Serializable entry describing one gold purchase: amount, reward and cost.
 */
using System;
using KV;

[Serializable]
public class GoldBuyData
{
    public int buyNum;      //买多少个
    public int getNum;      //多少金钱
    public Constant.T_IitemType costType;
    [VisibilityWithEnum("costType", true, 2)]
    public int sdkId;       //SDK计费点
    public int costNum;		//一个多少钱.
}
