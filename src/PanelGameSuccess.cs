/*
 * Shows the level-clear screen, saves the result and reveals the screen's parts in a timed
 * sequence. OpenPanel caches the component, opens it and sets the story dialog flag for the
 * chapter. openPanel activates the object, which runs OnEnable's pause and ad request. It then
 * undoes trial picks, and updateGameData saves progress and stars, while initPanelAni hides every
 * part and raises bePanelAni. The next Update consumes that flag and starts showPanelAni, which
 * reveals each part after a delay and finally sets canClick, the gate that OnButtonClick and
 * BtnBack check.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelGameSuccess:PanelBase {
	private const string panelName="PanelSuccess";
	public static PanelGameSuccess self;

	public Transform titleTF;

	public SettleStars settleStars;
	public Transform panel_bgTF;
	public SettleTarget settleTarget;
	public SettleReward settleReward;
	public SortCompent sortCompent;
	public SettleBtnContrl settleBtnContrl;


	public Transform roleShowTF;
	public ShowTanks showTanks;
	public ShowPlanes showPlanes;

	public Transform btnNextTF;
	public Transform btnVipTF;

	public Transform partilceTF;

	public Transform nextLevelTF;
	public Transform passLevelTF;
	/// <summary>
	/// Set by initPanelAni and cleared by Update as it starts showPanelAni, so the sequence runs
	/// once per open.
	/// </summary>
	[NonSerialized]
	public bool beInAniOver=false;
	[NonSerialized]
	public bool bePanelAni=false;
	/// <summary>
	/// True only once showPanelAni has finished revealing all parts.
	/// </summary>
	[NonSerialized]
	public bool bePanelAniOver=false;

	public Button btnUnLock;
	public Button btnUpLV;
	public Button btnRepair;

	public Button btnVip;
	public Button btnNext;
	public Button btnVideo;

	private RoleType roleType;
	private int roleI;

	/// <summary>
	/// Stars earned this run, computed in updateGameData and used by the stars display and the
	/// DeathLog.
	/// </summary>
	private int levelTargetStars;
	public static bool bePanelActive(){
		if(self==null || !self.gameObject.activeSelf){
			return false;
		}
		return true;
	}
	public static void OpenPanel(){
		if(self==null){
			var panelTF=UiMgr.self.GetPanel(panelName);
			self=panelTF.GetComponent<PanelGameSuccess>();
		}
		self.openPanel();
		StoryDialogMgr.self.SetShowDialogFlag(Data.self.selectChapterI);
	}
	void Awake(){
		AddEventListener(btnUpLV.gameObject,btnUnLock.gameObject,btnRepair.gameObject,btnVip.gameObject,btnNext.gameObject,btnVideo.gameObject);
		SetControlPhoneBack();
	}
	void OnEnable(){
		TimeScale.SetPause(true);
		// Chapters 0 to 8 request ad id chapter plus 8, so chapter 2 requests 10. Any other index
		// requests 17.
		switch(Data.self.selectChapterI){
		case 0:
			SDKManager.instance.OpenScreenAdvertisement(8);
			break;
		case 1:
			SDKManager.instance.OpenScreenAdvertisement(9);
			break;
		case 2:
			SDKManager.instance.OpenScreenAdvertisement(10);
			break;
		case 3:
			SDKManager.instance.OpenScreenAdvertisement(11);
			break;
		case 4:
			SDKManager.instance.OpenScreenAdvertisement(12);
			break;
		case 5:
			SDKManager.instance.OpenScreenAdvertisement(13);
			break;
		case 6:
			SDKManager.instance.OpenScreenAdvertisement(14);
			break;
		case 7:
			SDKManager.instance.OpenScreenAdvertisement(15);
			break;
		case 8:
			SDKManager.instance.OpenScreenAdvertisement(16);
			break;
		default:
			SDKManager.instance.OpenScreenAdvertisement(17);
			break;
		}
		if(SDKManager.instance.GetADType(PushType.PushNum_2)){
			btnVideo.gameObject.SetActive(true);
		}else{
			btnVideo.gameObject.SetActive(false);
		}
	}
	void OnDisable(){
		TimeScale.SetPause(false);
	}
	void OnDestroy(){
		self=null;
	}
	void Update(){
		if(bePanelAni){
			bePanelAni=false;
			StartCoroutine(showPanelAni());
		}

	}
	public void openPanel(){
		GamePanel.self.SetJoySticMove();
		gameObject.SetActive(true);
		Data.self.UpdateGamePlayRoleHp();
		//先回退试玩角色
		if(Data.self.tryLastPlayerI!=-1 && Data.self.tryLastPlayerI!=Data.self.curPlayerI){
			Data.self.curPlayerI=Data.self.tryLastPlayerI;
			Data.self.tryLastPlayerI=-1;
		}
		if(Data.self.tryLastFollowCI!=-1 && Data.self.tryLastFollowCI!=Data.self.curFollowCI){
			Data.self.curFollowCI=Data.self.tryLastFollowCI;
			Data.self.tryLastFollowCI=-1;
		}

		updateGameData();
		initPanelAni();

		// Reads values that updateGameData produced, so the calls above must stay in this order,
		// and gameItems must hold at least one item.
		var newlog=new DeathLog(0,Data.self.curReviveNum,"0_0",1,levelTargetStars,settleReward.gameItems[0].itemNum,(int)Data.self.passGameUseTime);
		Logment.self.setDeathLog(newlog);


		TeachMgr.self.setTeachTimes(TeachEnum.Teach_Move,-2);
		TeachMgr.self.setTeachTimes(TeachEnum.Teach_Attack,-2);
		TeachMgr.self.setTeachTimes(TeachEnum.Teach_Word1,-2);
		TeachMgr.self.setTeachTimes(TeachEnum.Teach_SaveAnimal1,-2);
		if(Data.self.selectChapterI==4){
			TeachMgr.self.setTeachTimes(TeachEnum.Teach_FlyModelMove,-2);
			TeachMgr.self.setTeachTimes(TeachEnum.Teach_FlyMoveWord,-2);
		}
	}
	private void updateGameData(){
		EnargyMgr.self.updateEnargy(1);
		settleReward.GetRewardData();
		// Saved progress advances only when the played chapter is the next new one: saved 2 and
		// played 3 gives 3, while replaying an older chapter leaves it unchanged.
		if(Data.self.selectChapterI==(Data.self.savePassChapterI+1)){
			//是新开的关卡
			Data.self.savePassChapterI++;
			// Keeps savePassChapterI+2 within ChapterMaxNum. For example, with ChapterMaxNum 10 a
			// value of 9 is pulled back to 8.
			if(Data.self.savePassChapterI+2>Data.self.ChapterMaxNum){
				Data.self.savePassChapterI=Data.self.ChapterMaxNum-2;
			}
		}
		//本次关卡的星星
		levelTargetStars	=settleTarget.getSettleTarget(true);
		//只记录本关卡的最高星星数
		if(levelTargetStars>Data.self.chapterStars[Data.self.selectChapterI]){
			Data.self.chapterStars[Data.self.selectChapterI]=levelTargetStars;
		}

		// Persists the energy, progress and star changes together after all of them are applied.
		Data.self.SetSaveData();
	}

	private void initPanelAni(){
		titleTF.gameObject.SetActive(false);
		settleStars.gameObject.SetActive(false);
		panel_bgTF.gameObject.SetActive(false);
		settleTarget.gameObject.SetActive(false);
		settleReward.gameObject.SetActive(false);
		// OnEnable already ran during openPanel's SetActive and may have shown this button, so it
		// is hidden again until the sequence restores it.
		btnVideo.gameObject.SetActive(false);
		sortCompent.gameObject.SetActive(false);
		settleBtnContrl.gameObject.SetActive(false);

		roleShowTF.gameObject.SetActive(false);

		btnNextTF.gameObject.SetActive(false);
		btnVipTF.gameObject.SetActive(false);

		partilceTF.gameObject.SetActive(false);
		bePanelAni=true;
		bePanelAniOver=false;
		// Clicks stay blocked until showPanelAni ends.
		canClick=false;
		//判断是否为终关卡
		if(Data.self.selectChapterI+1==Data.self.ChapterMaxNum){
			passLevelTF.gameObject.SetActive(true);
			nextLevelTF.gameObject.SetActive(false);
		}else{
			passLevelTF.gameObject.SetActive(false);
			nextLevelTF.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// The requested delays add up to 3.1 seconds (0.2, 1.5, 0.3, 0.8 and 0.3) before the buttons
	/// become clickable.
	/// </summary>
	IEnumerator showPanelAni(){
		titleTF.gameObject.SetActive(true);
		yield return StartCoroutine(Data.self.GameDelayTime(0.2f));

		settleStars.gameObject.SetActive(true);
		settleStars.showStars(levelTargetStars);
		yield return StartCoroutine(Data.self.GameDelayTime(1.5f));

		panel_bgTF.gameObject.SetActive(true);
		settleTarget.gameObject.SetActive(true);
		settleTarget.showSettleTarget(true,false);
		yield return StartCoroutine(Data.self.GameDelayTime(0.3f));

		settleReward.gameObject.SetActive(true);
		settleReward.showDetials();
		yield return StartCoroutine(Data.self.GameDelayTime(0.8f));

		// The video button comes back only when the video ad is on, as OnEnable checks.
		btnVideo.gameObject.SetActive(SDKManager.instance.GetADType(PushType.PushNum_2));

		btnNextTF.gameObject.SetActive(true);
		btnVipTF.gameObject.SetActive(true);
		yield return StartCoroutine(Data.self.GameDelayTime(0.3f));

		sortCompent.gameObject.SetActive(true);
		settleBtnContrl.gameObject.SetActive(true);
		roleShowTF.gameObject.SetActive(true);
		// The suggested role is fetched only here, at the end of the sequence, and not in
		// openPanel.
		Role role=Data.self.getSettlePushRole(Data.self.selectChapterI);
		roleType=role.roleType;
		roleI=role.roleI;
		showSettlePushPay();
		partilceTF.gameObject.SetActive(true);
		bePanelAniOver=true;
		canClick=true;

		// The finger hint on Next appears only when savePassChapterI is 0 and chapter 0 was
		// played.
		if(Data.self.savePassChapterI+1==1 && Data.self.selectChapterI==0){
			PanelTeach.self.SetFreeTeach(btnNextTF,Vector3.zero,true,TeachFingerDic.F_LeftDown);
		}
		ShowPushGift();
	}
	protected override void OnButtonClick (GameObject go)
	{
		// Every button, including Video and Vip, is ignored while the reveal sequence runs.
		if(!canClick){
			return;
		}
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
		// Same reward flow as the failure panel, with -5 passed in place of -4.
		SDKManager.instance.OnVideoGiftPackgeClick(-5,()=>{VideoCallBack();},()=>{VideoFailueCallBack();});
	}
	public void VideoCallBack(){
		Data.self.upateGameSaveData(Constant.T_IitemType.Diamonds,10);
		UiMgr.self.panelShowTips.ShowWordTips("获得10个钻石");
	}
	public void VideoFailueCallBack(){
		if(SDKManager.instance.adResType==AdPlayResultCode.AdPlayResult_ClickAdClose){
			UiMgr.self.panelShowTips.ShowWordTips("今日视频已经看完了，明天再看吧");
		}else{
			UiMgr.self.panelShowTips.ShowWordTips("视频加载失败，请稍后再试！");
		}
	}

	public override void BtnBack(){
		if(!canClick){
			return;
		}
		var newlog=new PageLog(PageEnum.Page_Btn,"返回",LogmentPathEnum.Path_SelectTank);
		Logment.self.setPageGoto(newlog);
		// Clears any finger hint before leaving.
		PanelTeach.self.SetFreeTeach(null,Vector3.zero,false,TeachFingerDic.F_LeftDown);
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
	/// Hides the pools and shows loading before the "Clear" scene load. The panel closes, which
	/// unpauses through OnDisable, only after that load finishes.
	/// </summary>
	System.Collections.IEnumerator StartGoBackCapter(){
		Data.self.isGameOver=true;
		Data.self.objectPool.SetHideAll();
		Data.self.uiPool.SetHideAll();
		UiMgr.self.panelLoading.openPanel();
		SoundEffectMgr.self.SetLoopAudioStop();
		SoundEffectMgr.self.SetPlayBgAC(SoundEffectMgr.self.M_BG_Menu);
		yield return StartCoroutine(UiMgr.self.panelLoading.StartLoadScene("Clear"));

		gameObject.SetActive(false);
		PanelSelectTank.self.openPanel(false,false,false);

	}

	public void showSettlePushPay(){
		if(roleType==RoleType.T_Tank){
			// A role at MaxLevel falls back to the current tank or follower index, as on the
			// failure screen.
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
		sortCompent.showSort(roleType,roleI);
		// true marks this as the success screen for SettleBtnContrl.
		settleBtnContrl.showSettleBtn(roleType,roleI,true);
		
	}

	private void ShowPushGift(){
		if(ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_Settle)){
			return;
		}
	}



}
