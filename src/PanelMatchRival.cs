/*
 * Pre-battle matchmaking screen that fakes a search delay of 2 or 3 seconds, reveals a rival, and
 * then loads the battle chapter. openPanel resets the timers and starts a looping search sound.
 * Update counts time and starts the DelayAppear coroutine once the delay passes. That coroutine
 * fetches and shows the rival and then raises beRivalAppear, which makes Update call DelayStart to
 * switch scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PanelMatchRival : PanelBase {
	
	private const string panelName = "PanelBattleMatchRival";
	public static PanelMatchRival self;

	public SpriteNumber downCountNum;
	public Text playerNameTX;
	public RawImage playerImg;
	public SpriteNumber playerFightNum;
	public Transform rivalTF;
	public Text rivalNameTX;
	public RawImage rivalImg;
	public SpriteNumber rivalFightNum;
	public GameObject rivalFindEffect;
	public GameObject rivalAppearEffect;
	public float appearTM;
	public Texture matchRivalImg;
	public Texture[] playerCardImg;
	int chapterId;
	bool beMatchRival;
	float matchRivalTM;
	float curTime;
	bool beRivalAppear;
	bool beShowFindRivalAC;
	void Awake()
	{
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
	public static void OpenPanel()
	{
		if (self == null)
		{
			Transform obj = UiMgr.self.GetPanel(panelName);

			self = obj.GetComponent<PanelMatchRival>();
		}
		self.openPanel();
	}
	public void openPanel()
	{
		gameObject.SetActive(true);
		ShowDetial(true);
		downCountNum.setNumber(5);
		curTime = 0;
		// The int overload of Random.Range excludes the max, so the delay is 2 or 3 seconds.
		matchRivalTM = UnityEngine.Random.Range(2, 4);
		beMatchRival = true;
		rivalTF.gameObject.SetActive(false);
		rivalImg.texture = matchRivalImg;
		rivalFindEffect.SetActive(true);
		rivalAppearEffect.SetActive(false);
		beRivalAppear = false;
		beShowFindRivalAC = true;
		StartCoroutine(ShowFindRivalAC());
	}
	public void exitPanel()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		curTime += Time.deltaTime;
		// The countdown shows 6 minus elapsed time, never less than 1.
		downCountNum.setNumber((6 - curTime) < 1 ? 1 : (6 - curTime));
		if (beMatchRival && curTime >= matchRivalTM)
		{
			beMatchRival = false;
			beShowFindRivalAC = false;
			StartCoroutine(DelayAppear());
		}

		// DelayStart closes this panel, so it runs only once.
		if (beRivalAppear)
		{
			DelayStart();
		}
	}
	IEnumerator DelayAppear()
	{

		rivalFindEffect.SetActive(false);
		rivalAppearEffect.SetActive(true);
		BattleModeManager.Instance.ClearRivalData();
		yield return new WaitForSeconds(appearTM);
		rivalAppearEffect.SetActive(false);
		BattleModeManager.Instance.GetRival();
		ShowRival();
		yield return new WaitForSeconds(1f);
		beRivalAppear = true;
	}
	/// <summary>
	/// Replays the search sound every second. The sound still plays once more after
	/// beShowFindRivalAC clears, because the flag is checked after playback.
	/// </summary>
	IEnumerator ShowFindRivalAC()
	{
		yield return new WaitForSeconds(1f);
		SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_Find);
		if (beShowFindRivalAC)
		{
			StartCoroutine(ShowFindRivalAC());
		}
	}
	#region 对战匹配
	/// <summary>
	/// Also re-enables clicking. PanelBuyRoleTips calls it to refresh the player card after a tank
	/// purchase.
	/// </summary>
	public void ShowDetial(bool beChange)
	{
		canClick = true;
		playerNameTX.text = AldeniaManager.GetNickName();
		playerImg.texture = playerCardImg[Data.self.curPlayerI];
		playerFightNum.setNumber(RoleCostData.self.getRoleFight(RoleType.T_Tank, Data.self.curPlayerI, Data.self._savePlayers[Data.self.curPlayerI].level));
	}
	void ShowRival()
	{
		SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_Match);
		// With no rival data, the rival card stays hidden.
		if (BattleModeManager.Instance.mRivalData != null)
		{
			rivalTF.gameObject.SetActive(true);
			rivalNameTX.text = BattleModeManager.Instance.mRivalData.name;
			rivalImg.texture = playerCardImg[BattleModeManager.Instance.mRivalData.roleI];
			rivalFightNum.setNumber(RoleCostData.self.getRoleFight(RoleType.T_Tank, BattleModeManager.Instance.mRivalData.roleI, BattleModeManager.Instance.mRivalData.level));
		}
		else
		{
			rivalTF.gameObject.SetActive(false);
		}
	}
	#endregion

	void DelayStart()
	{
		exitPanel();
		Data.self.curGameMode = GameMode.对战模式;
		PanelSelectChapter.self.exitPanel();
		ChapterMgr.self.loadGameLevel(Data.self.selectChapterI);

	}
}
