/*
 * Shows the level-failure screen and routes its buttons. The static OpenPanel looks up the panel
 * through UiMgr once, caches its component in self and calls openPanel. openPanel undoes
 * trial-role picks, pauses through TimeScale, fills the suggested-role area through showDetials
 * and showSettlePushPay, logs a DeathLog and updates tutorial counters. Unlock, upgrade and repair
 * clicks go to SettleBtnContrl for the stored roleType and roleI. Next runs StartGoBackCapter to
 * load the "Clear" scene and open PanelSelectTank, and OnDisable requests a screen ad chosen by
 * chapter.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelGameFail:PanelBase {
	private const string panelName="PanelFail";
	/// <summary>
	/// Cached by OpenPanel and reset in OnDestroy, so a destroyed panel is fetched again on the
	/// next OpenPanel.
	/// </summary>
	public static PanelGameFail self;
	public SortCompent sortCompent;
	public SettleBtnContrl settleBtnContrl;
	public SettleTarget settleTarget;
	public ShowTanks showTanks;
	public ShowPlanes showPlanes;
	public Button btnUnLock;
	public Button btnUpLV;
	public Button btnRepair;
	public Button btnNext;
	public Button btnVip;
	public Button btnVideo;

	private RoleType roleType;
	private int roleI;
	public static bool bePanelActive(){
		if(self==null||!self.gameObject.activeSelf){
			return false;
		}
		return true;
	}
	public static void OpenPanel(){
		if(self==null){
			var panel=UiMgr.self.GetPanel(panelName);
			self=panel.GetComponent<PanelGameFail>();
		}
		self.openPanel();
	}
	void Awake(){
		AddEventListener(btnUnLock.gameObject,btnUpLV.gameObject,btnRepair.gameObject,btnNext.gameObject,btnVip.gameObject,btnVideo.gameObject);
		SetControlPhoneBack();
	}
	void OnDestroy(){
		self=null;
	}
	void OnEnable(){
		// The speak volume changes only when all sounds are on, and OnDisable sets it back to 1
		// under the same check.
		if(SoundEffectMgr.self.beAllSoundPlay){
			SoundEffectMgr.self.SetSpeakAudioVolume(0);
		}

	}
	void OnDisable(){
		if(SoundEffectMgr.self.beAllSoundPlay){
			SoundEffectMgr.self.SetSpeakAudioVolume(1);
		}

		// Chapters 0 to 8 map to ad id chapter plus 18, so chapter 3 requests 21. Any other index,
		// including a negative one, requests 27.
		switch(Data.self.selectChapterI){
		case 0:
			SDKManager.instance.OpenScreenAdvertisement(18);
			break;
		case 1:
			SDKManager.instance.OpenScreenAdvertisement(19);
			break;
		case 2:
			SDKManager.instance.OpenScreenAdvertisement(20);
			break;
		case 3:
			SDKManager.instance.OpenScreenAdvertisement(21);
			break;
		case 4:
			SDKManager.instance.OpenScreenAdvertisement(22);
			break;
		case 5:
			SDKManager.instance.OpenScreenAdvertisement(23);
			break;
		case 6:
			SDKManager.instance.OpenScreenAdvertisement(24);
			break;
		case 7:
			SDKManager.instance.OpenScreenAdvertisement(25);
			break;

		case 8:
			SDKManager.instance.OpenScreenAdvertisement(26);
			break;

		default:
			SDKManager.instance.OpenScreenAdvertisement(27);
			break;
		}
		// The video button is refreshed on close, so the next showing reflects the PushNum_2 ad
		// state at that time.
		if(SDKManager.instance.GetADType(PushType.PushNum_2)){
			btnVideo.gameObject.SetActive(true);
		}else{
			btnVideo.gameObject.SetActive(false);
		}


	}
	public void openPanel(){
		//先回退试玩角色
		if(Data.self.tryLastPlayerI!=-1 && Data.self.tryLastPlayerI!=Data.self.curPlayerI){
			Data.self.curPlayerI=Data.self.tryLastPlayerI;
			Data.self.tryLastPlayerI=-1;
		}
		if(Data.self.tryLastFollowCI!=-1 && Data.self.tryLastFollowCI!=Data.self.curFollowCI){
			Data.self.curFollowCI=Data.self.tryLastFollowCI;
			Data.self.tryLastFollowCI=-1;
		}
		// Pausing and SetActive come before showDetials, so OnEnable has already muted speech when
		// the role area is filled.
		TimeScale.SetPause(true);
		GamePanel.self.SetJoySticMove();
		gameObject.SetActive(true);
		ChapterMgr.self.GameStart=false;
		showDetials();
		Data.self.UpdateGamePlayRoleHp();
		SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Settle_Fail);

		// The fourth argument is 0 here where PanelGameSuccess passes 1, and the int cast
		// truncates the play time.
		var newlog=new DeathLog(0,Data.self.curReviveNum,"0_0",0,0,0,(int)Data.self.passGameUseTime);
		Logment.self.setDeathLog(newlog);

		ShowPushGift();

		// Four tutorials are set to -2 on every failure, plus two flight tutorials only for
		// chapter index 4.
		TeachMgr.self.setTeachTimes(TeachEnum.Teach_Move,-2);
		TeachMgr.self.setTeachTimes(TeachEnum.Teach_Attack,-2);
		TeachMgr.self.setTeachTimes(TeachEnum.Teach_Word1,-2);
		TeachMgr.self.setTeachTimes(TeachEnum.Teach_SaveAnimal1,-2);
		if(Data.self.selectChapterI==4){
			TeachMgr.self.setTeachTimes(TeachEnum.Teach_FlyModelMove,-2);
			TeachMgr.self.setTeachTimes(TeachEnum.Teach_FlyMoveWord,-2);
		}

	}
	public void exitPanel(){
		gameObject.SetActive(false);
		TimeScale.SetPause(false);
	}
	private void ShowPushGift(){
		if(ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_Settle)){
			return;
		}
	}
	public void showDetials(){
		Role role=Data.self.getSettlePushRole(Data.self.selectChapterI);
		roleType=role.roleType;
		roleI=role.roleI;
		showSettlePushPay();
		settleTarget.showSettleTarget(false,false);
	}
	protected override void OnButtonClick (GameObject go)
	{
		SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
		if(go==btnNext.gameObject){
			BtnBack();
		}else if(go==btnUnLock.gameObject){
			settleBtnContrl.BtnUnLock();
		}else if(go==btnUpLV.gameObject){
			settleBtnContrl.BtnUpdateLv();
		}else if(go==btnRepair.gameObject){
			settleBtnContrl.BtnRepair();
		}else if(go==btnVip.gameObject){
			BtnVip();
		}else if(go==btnVideo.gameObject){
			GetVideoAward();
		}
	}
		


	public void GetVideoAward(){
		// On success 10 diamonds are added and a tip is shown. On failure VideoFailueCallBack
		// picks its tip from SDKManager.adResType.
		SDKManager.instance.OnVideoGiftPackgeClick(-4,()=>{VideoCallBack();},()=>{VideoFailueCallBack();});
	}

	public void VideoCallBack(){
		Data.self.upateGameSaveData(Constant.T_IitemType.Diamonds,10);
		UiMgr.self.panelShowTips.ShowWordTips("获得10个钻石");
	}
	public void VideoFailueCallBack(){
		// ClickAdClose gets its own message, and any other result shows the load-failure tip.
		if(SDKManager.instance.adResType==AdPlayResultCode.AdPlayResult_ClickAdClose){
			UiMgr.self.panelShowTips.ShowWordTips("今日视频已经看完了，明天再看吧");
		}else{
			UiMgr.self.panelShowTips.ShowWordTips("视频加载失败，请稍后再试！");
		}
	}


	public override void BtnBack(){
		var newlog=new PageLog(PageEnum.Page_Btn,"返回",LogmentPathEnum.Path_SelectTank);
		Logment.self.setPageGoto(newlog);
		GamePanel.self.gameObject.SetActive(false);
		StartCoroutine(StartGoBackCapter());
	}
	public void BtnVip() {
		//打点
		var newlog=new PageLog(PageEnum.Page_Btn,"VIP",LogmentPathEnum.Path_Vip);
		Logment.self.setPageGoto(newlog);
		PanelVip.OpenPanel(false);
	}
	/// <summary>
	/// Stops looping audio, marks the game over and hides both pools before the loading panel
	/// appears. exitPanel, which unpauses, runs only after the "Clear" scene load finishes.
	/// </summary>
	System.Collections.IEnumerator StartGoBackCapter(){
		SoundEffectMgr.self.SetLoopAudioStop();
		Data.self.isGameOver=true;
		Data.self.objectPool.SetHideAll();
		Data.self.uiPool.SetHideAll();
		UiMgr.self.panelLoading.openPanel();
		SoundEffectMgr.self.SetPlayBgAC(SoundEffectMgr.self.M_BG_Menu);
		yield return StartCoroutine(UiMgr.self.panelLoading.StartLoadScene("Clear"));
		exitPanel();
		PanelSelectTank.OpenPanel(false,false,false);

	}
	public void showSettlePushPay(){
		if(roleType==RoleType.T_Tank){
			// A role already at MaxLevel falls back to the current pick. For example, with
			// MaxLevel 10 a suggested tank at level 10 is replaced by curPlayerI.
			if((int)Data.self._savePlayers[roleI].level>=RoleCostData.self.MaxLevel){
				roleI=Data.self.curPlayerI;
			}
			showTanks.gameObject.SetActive(true);
			showPlanes.gameObject.SetActive(false);
			showTanks.showTanks(roleI);
		}else{
			if((int)Data.self._saveFollowC[roleI].level>=RoleCostData.self.MaxLevel){
				roleI=Data.self.curFollowCI;
			}
			showTanks.gameObject.SetActive(false);
			showPlanes.gameObject.SetActive(true);
			showPlanes.showPlanes(roleI);
		}
		// Sort and buttons use the possibly replaced roleI, and false marks this as the failure
		// screen for SettleBtnContrl.
		sortCompent.showSort(roleType,roleI);
		settleBtnContrl.showSettleBtn(roleType,roleI,false);
	}
}
