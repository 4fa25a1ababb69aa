/*
 * Prompts to buy missing lottery tickets with coins or diamonds. When that currency is also short,
 * the panel first charges a payment item and then buys. OpenPanel stores the needed count, the
 * ticket type and a callback, and showDetials computes the shortfall and its cost. BtnBuy
 * completes the purchase through BuyTicket, which pays, grants the tickets, saves, logs and then
 * runs the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelTicketTips : PanelBase {
	
	private const string panelName = "PanelTicketTips";
	public static PanelTicketTips self;

	public Text tipWord;
	public SpriteNumber needTicketNum;    
	public Image ticketImg;
	public SpriteNumber needCostNum;
	public Image costImg;
	public Button btnBack;
	public Button btnBuy;
	int needTicket;
	LogmentItemEnum needTicketType;
	int shortTicket;
	int _needCost;
	LogmentItemEnum _needCostType;
	int chargeId;
	bool beBuyRMB;
	Action callBack;
	void Awake()
	{
		AddEventListener(new GameObject[] { btnBack.gameObject, btnBuy.gameObject });
		SetControlPhoneBack();
	}

	public static void OpenPanel(int needTicket, LogmentItemEnum needTicketType, Action callBack)
	{
		if (self == null)
		{
			Transform obj = UiMgr.self.GetPanel(panelName);
			self = obj.GetComponent<PanelTicketTips>();
		}
		self.needTicket = needTicket;
		self.needTicketType = needTicketType;
		self.callBack = callBack;
		self.openPanel();
	}
	void OnDestroy()
	{
		self = null;
	}
	public void openPanel()
	{
		gameObject.SetActive(true);
		showDetials();

	}
	public void exitPanel()
	{
			gameObject.SetActive(false);
	}

	void showDetials()
	{
		beBuyRMB = false;
		// Shortfall is the needed count minus the tickets held.
		shortTicket = needTicket - ItemManager.GetInstance.GetItem((int)needTicketType).Count;
		_needCostType = LogmentItemEnum.Item_Coins;
		// Per-ticket prices: normal tickets cost 1000 coins, special tickets 5 diamonds, and
		// grand-draw tickets 3000 coins. For example, needing 3 normal tickets while holding 1
		// costs 2000 coins.
		if (needTicketType == LogmentItemEnum.抽奖券_普通)
		{
			_needCost = shortTicket * 1000;
			_needCostType = LogmentItemEnum.Item_Coins;
		}
		else if (needTicketType == LogmentItemEnum.抽奖券_特殊)
		{
			_needCost = shortTicket * 5;
			_needCostType = LogmentItemEnum.Item_Diamond;
		}
		else if (needTicketType == LogmentItemEnum.抽奖券_大抽奖)
		{
			_needCost = shortTicket * 3000;
			_needCostType = LogmentItemEnum.Item_Coins;
		}
		if (!Data.self.costMenoyEnough(_needCostType, _needCost))
		{
			beBuyRMB = true;
			// The payment item id depends on the cost currency: 11 for coins and 13 for diamonds.
			chargeId = _needCostType == LogmentItemEnum.Item_Coins ? 11 : 13;
		}
		needTicketNum.setNumber(needTicket);
		needCostNum.setNumber(_needCost);
		if (beBuyRMB)
		{
			tipWord.text = string.Format("抽奖券不足，{0}不足，是否花费{1}元购买{2}{3}？", ItemManager.GetInstance.GetItem(_needCostType).name, PaymentData.self.DicData[chargeId].Price, PaymentData.self.DicData[chargeId].nums, ItemManager.GetInstance.GetItem(_needCostType).name);
		}
		else
		{
			tipWord.text = string.Format("抽奖券不足，是否花费{0}{1}购买{2}{3}？", _needCost, ItemManager.GetInstance.GetItem(_needCostType).name, needTicket, ItemManager.GetInstance.GetItem(needTicketType).name);
		}
		ticketImg.sprite = Constant.self.GetItemIcon(needTicketType);
		costImg.sprite = Constant.self.GetItemIcon(_needCostType);
	}

	protected override void OnButtonClick(GameObject go)
	{
		SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
		if (go == btnBack.gameObject)
		{
			BtnBack();
		}
		else if (go == btnBuy.gameObject)
		{
			BtnBuy();
		}
	}

	public override void BtnBack()
	{
		exitPanel();
	}

	public void BtnBuy()
	{
		if (!beBuyRMB)
		{
			BuyTicket();
			
		}
		else
		{
			// Tickets are bought only inside the payment success callback, after the purchased
			// currency is granted and a charge log is sent.
			Payment.self.SetBuy(chargeId, delegate { PaymentData.self.BuyPaymentItem(chargeId);
			ChargeLog log = new ChargeLog(chargeId, 1 );
			Logment.self.setCharge(log);
			BuyTicket();
			
			});
		}
	}

	void BuyTicket()
	{
		// Only the shortfall is granted, while the display shows the full needed count.
		Data.self.upateGameSaveData(_needCostType, -_needCost);
		Data.self.upateGameSaveData(needTicketType, shortTicket);
		Data.self.SetSaveData();
		ConsumeLog log = new ConsumeLog(needTicketType, _needCostType == LogmentItemEnum.Item_Coins ? CostTypeEnum.Cost_Gold : CostTypeEnum.Cost_Diamond, _needCost, ItemTypeEnum.Item_Buy, 1);
		Logment.self.setConsumeLog(log);
		exitPanel();
		if (callBack != null)
		{
			callBack();
		}
	}
}
