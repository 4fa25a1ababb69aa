/*
 * Nickname entry panel capped at five characters. BtnOK validates the text, blocks further clicks
 * and asks AldeniaManager to update the name. The result comes back through UpdateNickNameBack,
 * which either closes the panel and opens the PK goal panel or re-enables clicks for a retry.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSetNickName : PanelBase {
	
	private const string panelName = "PanelSetNickName";
	public static PanelSetNickName self;

	public  GameObject btnBack;
	public  GameObject btnOK;
	
	public InputField nickNameField;
	void Awake()
	{
		AddEventListener(new GameObject[] { btnBack, btnOK });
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

			self = obj.GetComponent<PanelSetNickName>();
		}
		self.openPanel();
	}
	void OnDestroy()
	{
		self = null;

	}
	/// <summary>
	/// Trims typed input to five characters every frame.
	/// </summary>
	void Update()
	{
		if (nickNameField.text.Length > 5)
		{
			nickNameField.text = nickNameField.text.Substring(0, 5);
		}
	}
	public void openPanel()
	{
		gameObject.SetActive(true);
		canClick = true;
		nickNameField.placeholder.GetComponent<Text>().text = AldeniaManager.GetNickName();
		nickNameField.text = AldeniaManager.GetNickName();
	}
	public void exitPanel()
	{
		gameObject.SetActive(false);
	}
	protected override void OnButtonClick(GameObject go)
	{
		if (!canClick)
			return;
		SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
		if (go == btnBack)
		{
			BtnBack();
		}
		if (go == btnOK)
		{
			BtnOK();
		}
	}
	public override void BtnBack()
	{
		exitPanel();
	}
	void BtnOK()
	{
		// Requires a network connection and a non-empty name before sending. Either failure shows
		// a tip and keeps the panel usable.
		if (!Payment.self.GetIsHavaInternet())
		{
			UiMgr.self.panelShowTips.ShowWordTips("请保持网络连接！");
			return;
		}
		if (nickNameField.text.Length <= 0)
		{
			UiMgr.self.panelShowTips.ShowWordTips("名称不能为空！");
			return;
		}
		// Blocks clicks until UpdateNickNameBack reports, so the request cannot be sent twice.
		canClick = false;
		if (nickNameField.text.Length > 5)
		{
			nickNameField.text = nickNameField.text.Substring(0, 5);
		}
		AldeniaManager.self.updateNickName(nickNameField.text);
	}

	public void UpdateNickNameBack(bool success)
	{
		if (success)
		{
			exitPanel();
			PanelBattlePKGoal.OpenPanel();
		}
		else
		{
			canClick = true;
		}
	}
}
