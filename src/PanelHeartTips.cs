/*
 * Offers to refill energy to the cap for diamonds. It falls back to a currency purchase prompt
 * when diamonds are short.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelHeartTips : PanelBase {
	
	private const string panelName = "PanelheartTips";
	public static PanelHeartTips self;
	public int HEART_COST_NUM;
	public Text tipWord;
	public SpriteNumber buyHeartNums;
	public SpriteNumber costDiamondNums;
	public Button btnBack;

	public Button btnBuy;

	int heartnum;

	void Awake()
	{
		AddEventListener(new GameObject[] { btnBack.gameObject, btnBuy.gameObject});

		SetControlPhoneBack();
	}

	public static void OpenPanel()
	{
		if (self == null)
		{
			Transform obj = UiMgr.self.GetPanel(panelName);
			self = obj.GetComponent<PanelHeartTips>();
		}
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
        tipWord.text = "购买1体力需要" + HEART_COST_NUM + "钻石";
		// Only the missing amount is sold. With MAX_NUM 5, current 2 and HEART_COST_NUM 10, that
		// is 3 energy for 30 diamonds.
		heartnum = EnargyMgr.self.MAX_NUM - EnargyMgr.self.curEnargy;
		buyHeartNums.setNumber(heartnum);
		costDiamondNums.setNumber(heartnum * HEART_COST_NUM);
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
		// After a successful buy, diamonds are deducted, energy is added through updateEnargy, the
		// save is written and a consume log is sent. Otherwise the RMB tip opens for payment item
		// 13.
		if (Data.self.costMenoyEnough(Constant.T_IitemType.Diamonds, heartnum * HEART_COST_NUM))
		{
			Data.self.upateGameSaveData(Constant.T_IitemType.Diamonds, -heartnum * HEART_COST_NUM);
			EnargyMgr.self.updateEnargy(heartnum);
			Data.self.SetSaveData();
			ConsumeLog log = new ConsumeLog(LogmentItemEnum.Item_Heart, CostTypeEnum.Cost_Diamond , heartnum * HEART_COST_NUM, ItemTypeEnum.Item_Buy, 1);
			Logment.self.setConsumeLog(log);
			exitPanel();
		}
		else
		{
			PanelRMBTips.OpenPanel(13, LogmentItemEnum.Item_Heart, () =>
			{
				PaymentData.self.BuyPaymentItem(13);
			}, () =>
			{

			});
		}
	}
}
