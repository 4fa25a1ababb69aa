/*
 * Chooses which one of three action buttons to show for a role: unlock while its saved level is 0
 * or below, upgrade while it is below MaxLevel, and repair at MaxLevel or above. showSettleBtn
 * stores the role type, index and success flag, and updateBtn and the button handlers reuse them,
 * so showSettleBtn must run first. Unlock goes through Data.unLockGameRoleBuy, whose success
 * callback redraws the buttons. Upgrade and repair log the click and open their panels.
 */
using UnityEngine;
using System;

public class SettleBtnContrl:MonoBehaviour {
	public Transform btnUnLockTF;
	public Transform btnUpLvTF;
	public Transform btnRepairTF;

	public ShowCostBtn costUnLock;
	public ShowCostBtn costUnLock_KS;

	private RoleType roleType;
	private int roleI;
	private bool success;
	public void showSettleBtn(RoleType roleType,int roleI,bool success){
		this.success=success;
		this.roleType=roleType;
		this.roleI=roleI;
		// All three buttons are hidden first, so only one stays visible.
		hideBtn();

		// Tanks read _savePlayers and every other role type reads _saveFollowC, and roleI also
		// indexes buyTankCost or buyPlaneCost to match.
		Data.SavePlayer sp=roleType==RoleType.T_Tank?Data.self._savePlayers[roleI]:Data.self._saveFollowC[roleI];

		RoleCost rcData=roleType==RoleType.T_Tank?RoleCostData.self.buyTankCost[roleI]:RoleCostData.self.buyPlaneCost[roleI];
		if((int)sp.level<=0){
			//未解锁
			if(btnUnLockTF){
				btnUnLockTF.gameObject.SetActive(true);
			}
			if(rcData.buyRoleCost.costType==Constant.T_IitemType.RMB){
				// Real-money prices come from PaymentData by SdkId. The int cast drops any
				// fractional part, so 6.5 shows as 6.
				int price=(int)PaymentData.self.DicData[rcData.buyRoleCost.SdkId].Price;
				if(costUnLock){
					costUnLock.setShowBtn(rcData.buyRoleCost.costType,price);
				}
				if(costUnLock_KS){
					costUnLock_KS.setShowBtn(rcData.buyRoleCost.costType,price);
				}
			}else{
				if(costUnLock){
					costUnLock.setShowBtn(rcData.buyRoleCost.costType,rcData.buyRoleCost.costNum);
				}
				if(costUnLock_KS){
					costUnLock_KS.setShowBtn(rcData.buyRoleCost.costType,rcData.buyRoleCost.costNum);
				}
			}

		}else{//已解锁
			// For example, with MaxLevel 10, levels 1 to 9 show upgrade and level 10 shows repair.
			if((int)sp.level<RoleCostData.self.MaxLevel){
				if(btnUpLvTF){
					btnUpLvTF.gameObject.SetActive(true);
				}
			}else{
				if(btnRepairTF){
					btnRepairTF.gameObject.SetActive(true);
				}
			}
		}
	}
	/// <summary>
	/// Recomputes the buttons from the fields stored by the last showSettleBtn.
	/// </summary>
	public void updateBtn(){
		hideBtn();
		
		Data.SavePlayer sp=roleType==RoleType.T_Tank?Data.self._savePlayers[roleI]:Data.self._saveFollowC[roleI];
		
		RoleCost rcData=roleType==RoleType.T_Tank?RoleCostData.self.buyTankCost[roleI]:RoleCostData.self.buyPlaneCost[roleI];

		if((int)sp.level<=0){
			//未解锁
			if(btnUnLockTF){
				btnUnLockTF.gameObject.SetActive(true);
			}
			if(rcData.buyRoleCost.costType==Constant.T_IitemType.RMB){
				int price=(int)PaymentData.self.DicData[rcData.buyRoleCost.SdkId].Price;
				if(costUnLock){
					costUnLock.setShowBtn(rcData.buyRoleCost.costType,price);
				}
				if(costUnLock_KS){
					costUnLock_KS.setShowBtn(rcData.buyRoleCost.costType,price);
				}
			}else{
				if(costUnLock){
					costUnLock.setShowBtn(rcData.buyRoleCost.costType,rcData.buyRoleCost.costNum);
				}
				if(costUnLock_KS){
					costUnLock_KS.setShowBtn(rcData.buyRoleCost.costType,rcData.buyRoleCost.costNum);
				}
			}
			
		}else{//已解锁
			if((int)sp.level<RoleCostData.self.MaxLevel){
				if(btnUpLvTF){
					btnUpLvTF.gameObject.SetActive(true);
				}
			}else{
				if(btnRepairTF){
					btnRepairTF.gameObject.SetActive(true);
				}
			}
		}
	}
	private void hideBtn(){
		if(btnUnLockTF){
			btnUnLockTF.gameObject.SetActive(false);
		}
		if(btnUpLvTF){
			btnUpLvTF.gameObject.SetActive(false);
		}
		if(btnRepairTF){
			btnRepairTF.gameObject.SetActive(false);
		}
	}
	private static Action unlockAction=null;
	public void BtnUnLock(){
		Data.self.unLockGameRoleBuy(roleType,roleI,()=>{
			showSettleBtn(roleType,roleI,success);
			// The current pick only moves upward: curPlayerI 2 becomes 4 after unlocking tank 4
			// but stays 2 after unlocking tank 1.
			if(roleType==RoleType.T_Tank && roleI>Data.self.curPlayerI){
				Data.self.curPlayerI=roleI;
			}
			if(roleType==RoleType.T_Plane && roleI>Data.self.curFollowCI){
				Data.self.curFollowCI=roleI;
			}



		},()=>{
		});
	}

	public void BtnUpdateLv(){
		Logment.self.setPageGoto(new PageLog(PageEnum.Page_Btn,"升级",LogmentPathEnum.Path_Update));
		PanelUpdate.OpenPanel(roleType,roleI,false);
	}
	public void BtnRepair(){
		Logment.self.setPageGoto(new PageLog(PageEnum.Page_Btn,"修复",LogmentPathEnum.Path_RepairTip));
		PanelRepairTips.OpenPanel(roleType,roleI);
	}
}
