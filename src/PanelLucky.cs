/*
 * Shows the two treasure hunts, normal (index 0) and special (index 1), with their costs and the
 * tries left today, and starts a hunt when its button is pressed. Daily try counts live in static
 * fields mirrored to PlayerPrefs, so PanelLuckyGet reads and raises the same counters through the
 * public static members. Opening the panel reloads both counts, resets them on a new day, then
 * refreshes the labels. A hunt passes the limit check, then either the cost check or a ticket
 * prompt, and only then charges, logs and opens PanelLuckyGet with the reward count.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class PanelLucky:PanelBase
{
	private static string panelName = "Lucky";
    public static PanelLucky self;

	public Button btnBack; 
	public Button btnFind;
	public Button  btnSpecialFind;  
    public ShowCostBtn nomalReward;
    public ShowCostBtn specialReward;

    public Text  nomalLimitNum;
    public Text specialLimitNum; 

    /// <summary>
    /// Tries used today per hunt, compared against InitSet.self.LimitLuckNum and saved under
    /// PlayerPrefs keys of the same names.
    /// </summary>
    public  static int curNomalLuckLimitNum;
    public static int curSpeicalLuckLimitNum;
    /// <summary>
    /// Day of year of the last reset, stored as a float in PlayerPrefs.
    /// </summary>
    static float lastNomalLuckDayTm;
    static float lastSpeicalLuckDayTm; 
    /// <summary>
    /// Set by GetNomalLuckLimitNum when it resets the normal count; GetSpeicalLuckLimitNum reads it
    /// to reset the special count on the same day change.
    /// </summary>
    static bool beNewDay;

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
            return false;
        return true;
    }

    public static void OpenPanel()
	{
        if (self == null)
        {
            Transform panelT = UiMgr.self.GetPanel(panelName);
			self = panelT.GetComponent<PanelLucky>();
		}
		self.openPanel();
	} 

	void Awake()
	{
        AddEventListener(new GameObject[] { btnBack.gameObject, btnFind.gameObject, btnSpecialFind.gameObject});
        SetControlPhoneBack();

        // Entry 0 of costLuckyDatas prices the normal hunt and entry 1 the special one; the same
        // indexes are passed to BtnFind and StartLucky.
        nomalReward.setShowBtn(LuckyData.self.costLuckyDatas[0].costType, LuckyData.self.costLuckyDatas[0].costNums);
        specialReward.setShowBtn(LuckyData.self.costLuckyDatas[1].costType, LuckyData.self.costLuckyDatas[1].costNums);
    }
    void OnDestroy()
    {
        self = null;
    }
	void openPanel()
    {
        gameObject.SetActive(true);
        // Order matters: the normal load sets beNewDay, and the special load depends on it to
        // decide its own reset.
        GetNomalLuckLimitNum();
        GetSpeicalLuckLimitNum();
        updateLimitNum();       
    }
	void  exitPanel()
	{
        gameObject.SetActive(false);
	}
    public void updateLimitNum()
    {
        // A limit of zero or less means no daily cap, so both labels are hidden. Otherwise the
        // remaining count is limit minus used, e.g. a limit of 5 with 2 used shows 3 tries left.
        if (InitSet.self.LimitLuckNum > 0)
        {
            if (CheckNomalLuckLimitNum())
            { 
                nomalLimitNum.text = "今日普通寻宝次数已达上限";
            }
            else
            {                
                nomalLimitNum.text = "今日还可普通寻宝"+ (InitSet.self.LimitLuckNum- curNomalLuckLimitNum) + "次";
            }      
            nomalLimitNum.gameObject.SetActive(true);
        }
        else
        {
            nomalLimitNum.gameObject.SetActive(false);
        }

        if (InitSet.self.LimitLuckNum > 0)
        {
            if (CheckSpeicalLuckLimitNum())
            {
                specialLimitNum.text = "今日神秘夺宝次数已达上限";
            }
            else
            {
                specialLimitNum.text = "今日还可神秘夺宝"+ (InitSet.self.LimitLuckNum- curSpeicalLuckLimitNum) + "次";                
            }
            specialLimitNum.gameObject.SetActive(true);
        }
        else
        {
            specialLimitNum.gameObject.SetActive(false);
        }

    }
    protected override void OnButtonClick(GameObject go)
	{
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
		if (go == btnBack.gameObject)
			BtnBack(); 
        else if (go == btnFind.gameObject)
            BtnFind(0);
        else if (go == btnSpecialFind.gameObject)
            BtnFind(1);
	}
	public override  void  BtnBack()
	{
        exitPanel();
	}

	public void BtnFind(int index)
    {
        // The limit is checked before the cost, so a capped hunt only shows a tip and never
        // reaches the purchase prompt.
        if (index == 0 && CheckNomalLuckLimitNum())
        {
            UiMgr.self.panelShowTips.ShowWordTips("今日普通寻宝次数已达上限");
            return;
        }
        if (index == 1 && CheckSpeicalLuckLimitNum())
        {
            UiMgr.self.panelShowTips.ShowWordTips("今日神秘夺宝次数已达上限");
            return;
        }

        // check enough
        CostLuckyDatas costLuckyData = LuckyData.self.costLuckyDatas[index];
        if (Data.self.costMenoyEnough(costLuckyData.costType, costLuckyData.costNums))
        {
            StartLucky(index);
        }
        else
        {    
            // When the player cannot pay, the ticket prompt gets a callback that retries
            // StartLucky, which checks the cost again before charging.
            PanelTicketTips.OpenPanel(costLuckyData.costNums, Constant.self.GetItem_ItemEnum(costLuckyData.costType),()=> {
                StartLucky(index);
            });
        }
    }

    void StartLucky(int index)
    {
        CostLuckyDatas costLuckyData = LuckyData.self.costLuckyDatas[index];

        // Checked again because this may run from the ticket prompt callback; if the player still
        // cannot pay, nothing happens.
        if (Data.self.costMenoyEnough(costLuckyData.costType, costLuckyData.costNums))
        {
            // The count is raised and saved before the charge, so the labels already show the
            // reduced number of tries left.
            AddLuckLimitNum(index);
            updateLimitNum();
            // The log item id is NomalLuckey offset by the hunt index; a Vit cost is logged as
            // Money and any other cost type as Ticket.
            ConsumeLog mConsume = new ConsumeLog((LogmentItemEnum)(ConsumeItemIdEnum.NomalLuckey+index), costLuckyData.costType==Constant.T_IitemType.Vit? CostTypeEnum.Money:CostTypeEnum.Ticket,
                costLuckyData.costNums, ItemTypeEnum.Item_Buy,1);
            Logment.self.setConsumeLog(mConsume);
            // The cost is deducted by passing its negative amount.
            Data.self.upateGameSaveData(costLuckyData.costType,-costLuckyData.costNums);
            PageLog pLog =new PageLog(PageEnum.Page_Btn,index==0?"普通寻宝":"神秘夺宝",LogmentPathEnum.Path_LuckyGet);
            Logment.self.setPageGoto(pLog);
            PanelLuckyGet.OpenPanel(index);
            // findNums sets how many reward slots are rolled; PanelLuckyGet keeps it for its own
            // repeat button.
            PanelLuckyGet.self.getTreasureReward(costLuckyData.findNums);
        }
    }

    public void OnClickToShowPercent(int type)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        PanelLuckyPercent.OpenPanel(type);
    }

    // 普通
    public static bool CheckNomalLuckLimitNum()
    {
        // True only when a positive limit exists and the used count has reached it; with no limit
        // the hunt is never capped.
        if (InitSet.self.LimitLuckNum <= 0)
            return false;
        if (curNomalLuckLimitNum>= InitSet.self.LimitLuckNum)    
            return true;
        return false;
    }

    public static void AddLuckLimitNum(int index)
    {
        if (index == 0)
        {
            curNomalLuckLimitNum++;          
            // Saved at once so the count survives a restart on the same day.
            PlayerPrefs.SetInt("curNomalLuckLimitNum", curNomalLuckLimitNum);
        }
        else
        {
            curSpeicalLuckLimitNum++;
            PlayerPrefs.SetInt("curSpeicalLuckLimitNum", curSpeicalLuckLimitNum);
        }
    }
    static void GetNomalLuckLimitNum()
    {
        beNewDay = false;
        curNomalLuckLimitNum = PlayerPrefs.GetInt("curNomalLuckLimitNum");
        lastNomalLuckDayTm = PlayerPrefs.GetFloat("lastNomalLuckDayTm");
        // A missing stored day reads as 0, which never equals a DayOfYear (1 to 366), so the first
        // open always resets and saves the count. Only the day of year is compared.
        if (lastNomalLuckDayTm != DateTime.Now.DayOfYear)
        {
            curNomalLuckLimitNum = 0;
            lastNomalLuckDayTm = DateTime.Now.DayOfYear;
            PlayerPrefs.SetInt("curNomalLuckLimitNum", curNomalLuckLimitNum);
            PlayerPrefs.SetFloat("lastNomalLuckDayTm", lastNomalLuckDayTm);
            beNewDay = true;
        }
    }
    // 神秘
    public static bool CheckSpeicalLuckLimitNum()
    {
        if (InitSet.self.LimitLuckNum <= 0)
            return false;
        if (curSpeicalLuckLimitNum >= InitSet.self.LimitLuckNum)
            return true;
        return false;
    }
    static void GetSpeicalLuckLimitNum()
    {      
        curSpeicalLuckLimitNum = PlayerPrefs.GetInt("curSpeicalLuckLimitNum");
        lastSpeicalLuckDayTm = PlayerPrefs.GetFloat("lastSpeicalLuckDayTm");
        // Resets only on the beNewDay flag from GetNomalLuckLimitNum; the stored special day is
        // written but never compared, so this must run after the normal load.
        if (beNewDay)
        { 
            curSpeicalLuckLimitNum = 0;
            lastSpeicalLuckDayTm = DateTime.Now.DayOfYear;
            PlayerPrefs.SetInt("curSpeicalLuckLimitNum", curSpeicalLuckLimitNum);
            PlayerPrefs.SetFloat("lastSpeicalLuckDayTm", lastSpeicalLuckDayTm);
        }
    }
}
