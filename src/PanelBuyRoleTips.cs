/*
 * Confirmation panel for buying a tank or plane role, paid with debris when enough is held and
 * allowed, otherwise through the normal purchase. Opening stores the role type and index, and
 * showDetials fills the text and cost buttons and decides the debris path. BtnBuy then pays. After
 * a successful buy, consumeUnLockBack closes the panel and refreshes whichever selection or match
 * panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBuyRoleTips : PanelBase {
	
	public const string panelName = "PanelBuyRoleTips";
	public static PanelBuyRoleTips self;

	public Sprite[] headimg;

	public Image roleHeadImg;
	public Text roleName;
	public Text buyWord;

	public ShowCostBtn btnBuy;
	public ShowCostBtn btnBuy_KS;
	public Button btnBack;
	public Button btnBuyTF;
	public Transform buyCon;
	public Transform buyCon_KS;
	public Transform buyTX;

	RoleCost roleCost;
	RoleType roleType;
	int roleI;
	/// <summary>
	/// Set by showDetials and reset on every open; it selects which payment BtnBuy uses.
	/// </summary>
	bool beBuyUseDebris;

	void Awake()
	{
		AddEventListener(new GameObject[] { btnBack.gameObject, btnBuyTF.gameObject});
		SetControlPhoneBack();
	}
	public static bool bePanelActive()
	{
		if (self == null || !self.gameObject.activeSelf)
		{
			return false;
		}
		return true;
	}
	public static void OpenPanel(RoleType roleType,int roleI)
	{
		if (self == null)
		{
			Transform obj = UiMgr.self.GetPanel(panelName);

			self = obj.GetComponent<PanelBuyRoleTips>();
		}
		self.openPanel(roleType, roleI);
	}

	void OnDestroy()
	{
		self = null;
	}

	public void openPanel(RoleType type,int roleI)
	{
		beBuyUseDebris = false;
		roleType = type;
		this.roleI = roleI;
		gameObject.SetActive(true);
		showDetials();
	}

	void exitPanel()
	{
		gameObject.SetActive(false);
	}
	protected override void OnButtonClick(GameObject go)
	{
		SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
		if (go == btnBack.gameObject)
		{
			BtnBack();
		}
		else if (go == btnBuyTF.gameObject)
		{
			BtnBuy();
		}
	}

	public override void BtnBack()
	{
		exitPanel();
	}

	/// <summary>
	/// The debris path deducts debris and raises the role level by 1 directly. The other path waits
	/// for unLockGameRoleBuy to call back on success, and does nothing on failure.
	/// </summary>
	public void BtnBuy()
	{
		if (beBuyUseDebris)
		{
			Data.self.upateGameSaveData(roleCost.debrisType, -roleCost.costDedirsNum);
			Data.self.UpRoleLv(roleType, roleI, 1 );
			consumeUnLockBack();
		}
		else
		{
			Data.self.unLockGameRoleBuy(roleType, roleI, () =>
			{
				consumeUnLockBack();
			}, () => { });
		}
	}

	public void consumeUnLockBack()
	{
		exitPanel();
		if (roleType == RoleType.T_Tank)
		{
			if (PanelSelectTank.bePanelActive())
			{
				PanelSelectTank.self.showDetials(false);
			}
			if (PanelMatchRival.bePanelActive())
			{
				PanelMatchRival.self.ShowDetial(false);
			}
		}
		else
		{
			if (PanelSelectPlane.bePanelActive())
			{
				PanelSelectPlane.self.showDetials(false);
			}
		}
	}

	/// <summary>
	/// The cost row is read with the index passed to OpenPanel, while the name, the head image and
	/// the debris check use the current player or follow index.
	/// </summary>
	void showDetials()
	{
		Constant.T_IitemType costType = Constant.T_IitemType.RMB;
		int costNum = 0;
		if (roleType == RoleType.T_Tank)
		{
			roleCost = RoleCostData.self.buyTankCost[roleI];
			costType = RoleCostData.self.buyTankCost[roleI].buyRoleCost.costType;
			// For tanks, roleI is replaced by curPlayerI after the cost lookup.
			costNum = RoleCostData.self.buyTankCost[roleI].buyRoleCost.costNum;

			roleI = Data.self.curPlayerI;
			roleName.text = Constant.self.tankNamesStr[roleI];
			roleHeadImg.sprite = headimg[1];
			if (Data.self.tankDebris[roleI] >= roleCost.costDedirsNum &&roleCost.beUseDebris)
			{  
				beBuyUseDebris = true;
			}

		}
		else
		{
			roleCost = RoleCostData.self.buyPlaneCost[roleI];
			costType = RoleCostData.self.buyPlaneCost[roleI].buyRoleCost.costType;
			costNum = RoleCostData.self.buyPlaneCost[roleI].buyRoleCost.costNum;

			roleI = Data.self.curFollowCI;
			roleName.text = Constant.self.planeNamesStr[roleI];
			roleHeadImg.sprite = headimg[0];
			// Debris counts only when the held amount covers costDedirsNum and the cost entry
			// allows debris.
			if (Data.self.planeDebris[roleI] >= roleCost.costDedirsNum && roleCost.beUseDebris)
			{
				beBuyUseDebris = true;
			}
		}
		if (beBuyUseDebris)
		{
			buyWord.text = "是否花费" + roleCost.costDedirsNum + Constant.self.getObjStr(roleCost.debrisType);

			buyCon.gameObject.SetActive(false);
			buyCon_KS.gameObject.SetActive(false);
			buyTX.gameObject.SetActive(true);
		}
		else
		{
			buyTX.gameObject.SetActive(false);
			if (costType == Constant.T_IitemType.RMB)
			{
				int payId = roleCost.buyRoleCost.SdkId;
				// For RMB costs, the price comes from the payment table keyed by the entry's SdkId
				// and is truncated to an int for display.
				int price = (int)(PaymentData.self.DicData[payId].Price);
				btnBuy.setShowBtn(costType, price);
				btnBuy_KS.setShowBtn(costType, price);
				buyWord.text = "是否花费" + price.ToString() + Constant.self.getObjStr(costType);
			}
			else
			{
				btnBuy.setShowBtn(costType, costNum);
				btnBuy_KS.setShowBtn(costType, costNum);
				buyWord.text = "是否花费" + costNum.ToString() + Constant.self.getObjStr(costType);
			}
		}
		buyWord.text += "购买？";
	}
}
