/*
 * Runs the flower exchange shop: the player picks an exchange type, the matching FlowerExchange
 * offers fill the item slots, and an exchange button spends flowers on the item in that slot. Both
 * display and purchase read the exchangeType field, so a type button must set it before the slots
 * are redrawn. Role offers are refused when the role's saved level is above zero, and on purchase
 * they call UpRoleLv and open the reward panel; prop offers add items to the inventory. A static
 * helper also rolls the flower drop at level end, scaled down by a daily counter kept in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 小红花兑换
/// </summary>
public class PanelFlowerExchange : PanelBase
{
	private const string panelName = "PanelFlowerExchange";
	public static PanelFlowerExchange self;
    /// <summary>返回按钮</summary>
    public Button btnBack;
    /// <summary>兑换按钮</summary>
    public Button btnExchange1,btnExchange2;
    /// <summary>兑换类型按钮</summary>
    public Button btnExchangeType1, btnExchangeType2,btnExchangeType3;
    /// <summary>小红花数量</summary>
    public Text flowerExchangeNum;

    public SelectButton selectButton;

    /// <summary>
    /// Display slots; slot i shows offer i of the current type, so there must be at least as many
    /// slots as the longest offer list.
    /// </summary>
    public List<ExchangeShowItem> exchangeItemList = new List<ExchangeShowItem>();

    /// <summary>
    /// One display slot; exchangeImg holds one icon per ExchangeType value, indexed by the enum's
    /// integer value, and null entries are skipped.
    /// </summary>
    [System.Serializable]
    public class ExchangeShowItem
    {
        /// <summary>物品 </summary>
        public Transform exchangeTF;
        /// <summary>物品名字 </summary>
        public Text exchangeItemName;
        /// <summary>所需小红花数量 </summary>
        public Text exchangeNeedNum;
        /// <summary>物品图标 </summary>
        public List<Transform> exchangeImg = new List<Transform>();
    }

    /// <summary>
    /// Offers per type; display takes the first entry whose exchangeType matches, so a later entry
    /// with the same type is never shown.
    /// </summary>
    public List<FlowerExchange> flowerExchangeLists = new List<FlowerExchange>();

    /// <summary>
    /// Current tab; it starts at the enum's default value and is kept while the panel is hidden, so
    /// reopening shows the last chosen type.
    /// </summary>
    private ExchangeType exchangeType;

    /// <summary>
    /// Running total of dropped flowers, loaded from and saved to PlayerPrefs by
    /// GetFlowerForEndLevel.
    /// </summary>
    public static int getFlowerNumInDay;

    /// <summary>
    /// 每次显示的都是最上面的
    /// </summary>
    public static bool bePanelActive()
	{
		// False when the panel was never fetched, has been destroyed, or is hidden.
		if (self == null
            || !self.gameObject.activeSelf)
		{
			return false;
		}
		return true;
	}

	public static void OpenPanel()
	{
		// Fetches the panel from UiMgr only on first use or after OnDestroy has cleared self.
		if (self == null)
		{
			Transform panel = UiMgr.self.GetPanel(panelName);
			self = panel.GetComponent<PanelFlowerExchange>();
		}
		self.openPanel();
	}

	void Awake()
	{
        // Registers all six buttons so that their clicks reach OnButtonClick.
        AddEventListener(btnBack.gameObject, btnExchange1.gameObject, btnExchange2.gameObject, btnExchangeType1.gameObject
            , btnExchangeType2.gameObject, btnExchangeType3.gameObject);
        SetControlPhoneBack();
    }

	void OnDestroy()
	{
		self = null;
	}

	void openPanel()
	{
		gameObject.SetActive (true);
        // Redraws the slots for the remembered type, then refreshes the flower count.
        ShowExchangeType();
        ShowFlowerNum();
	}

	void exitPanel()
	{
		gameObject.SetActive (false);
	}

	#region 按钮点击效果
	protected override void OnButtonClick (GameObject go)
	{
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBack.gameObject)
        {
            BtnBack();
        }
        else if (go == btnExchange1.gameObject)
        {
            // The exchange buttons pass the slot index, 0 or 1, which picks the offer within the
            // current type.
            BtnExchange(0);
        }
        else if (go == btnExchange2.gameObject)
        {
            BtnExchange(1);
        }
        else if (go == btnExchangeType1.gameObject)
        {
            BtnExchangeType(ExchangeType.兑换熊大);
        }
        else if (go == btnExchangeType2.gameObject)
        {
            BtnExchangeType(ExchangeType.兑换熊二);
        }
        else if (go == btnExchangeType3.gameObject)
        {
            BtnExchangeType(ExchangeType.兑换道具);
        }
    }
    
    /// <summary>
    /// 返回
    /// </summary>
    public override void BtnBack()
    {
        exitPanel();
    }

    /// <summary>
    /// 兑换
    /// </summary>
    public void BtnExchange(int exchangeIndex)
    {
        DoExchangeItem(exchangeIndex);
    }
    /// <summary>
    /// 兑换类型
    /// </summary>
    public void BtnExchangeType(ExchangeType exchangeType)
    {
        // Stored before redrawing, because ShowExchangeType and DoExchangeItem both read the
        // field.
        this.exchangeType=exchangeType;
        ShowExchangeType();
    }
    #endregion

    #region 显示UI
    /// <summary>
    /// 显示兑换类型
    /// </summary>
    private void ShowExchangeType()
    {
        // Every slot is hidden first, so slots beyond the new type's offer count stay hidden; if
        // no FlowerExchange matches the type, all of them stay hidden.
        HideTFs();
        // The tab highlight index is the enum's integer value.
        selectButton.SetSelectButton((int)exchangeType);
        for (int i=0;i<flowerExchangeLists.Count;i++)
        {
            if (exchangeType == flowerExchangeLists[i].exchangeType)
            {
                ShowExchangeItem(flowerExchangeLists[i].flowerExchangeDataList);
                return;
            }
        }
    }
    /// <summary>
    /// 显示兑换物品
    /// </summary>
    private void ShowExchangeItem(List<FlowerExchangeData> flowerExchangeDataList)
    {
        for (int i = 0; i < flowerExchangeDataList.Count; i++)
        {
            ExchangeShowItem exchangeShowItem = exchangeItemList[i];
            exchangeShowItem.exchangeTF.gameObject.SetActive(true);
            exchangeShowItem.exchangeItemName.text = ItemManager.GetInstance.GetItem(flowerExchangeDataList[i].itemEnum).name;
            exchangeShowItem.exchangeNeedNum.text = flowerExchangeDataList[i].needNum.ToString();

            for (int j=0;j<exchangeShowItem.exchangeImg.Count;j++)
            {
                if (exchangeShowItem.exchangeImg[j] != null)
                {
                    // Only the icon whose index equals the current type's integer is shown; for
                    // example, type value 2 shows exchangeImg[2] and hides indices 0 and 1.
                    if (j == (int)exchangeType)
                    {
                        exchangeShowItem.exchangeImg[j].gameObject.SetActive(true);
                    }
                    else
                    {
                        exchangeShowItem.exchangeImg[j].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 显示小红花数量
    /// </summary>
    private void ShowFlowerNum()
    {
        // The count shown is the inventory count of Item_Prop_Flower.
        flowerExchangeNum.text = ItemManager.GetInstance.GetItem(LogmentItemEnum.Item_Prop_Flower).Count.ToString();
    }
    #endregion
    #region 逻辑方法
    /// <summary>
    /// 隐藏所有的物品
    /// </summary>
    private void HideTFs()
    {
        for (int i=0;i<exchangeItemList.Count;i++)
        {
            exchangeItemList[i].exchangeTF.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 兑换物品
    /// </summary>
    private void DoExchangeItem(int exchangeIndex)
    {
        // This is null when the type has no offers or the index is past the end of its list, so a
        // button with no offer does nothing, not even refresh the count.
        FlowerExchangeData flowerExchangeData= GetFlowerExchangeData(exchangeType,exchangeIndex);
        if (flowerExchangeData == null)
        {
            return;
        }
        switch (exchangeType)
        {
            case ExchangeType.兑换熊大:
            case ExchangeType.兑换熊二:
                // Role offers map the item to a role; a tank is checked in _savePlayers and a
                // plane in _saveFollowC, and a level above zero counts as already owned, so the
                // tip is shown and no flowers are spent.
                Role role = LogmentMgr.self.GetLogmentItemRole(flowerExchangeData.itemEnum);
                if ((role.roleType == RoleType.T_Tank
                    && Data.self._savePlayers[role.roleI].level > 0)
                    ||(role.roleType == RoleType.T_Plane
                   && Data.self._saveFollowC[role.roleI].level > 0))
                {
                    UiMgr.self.panelShowTips.ShowWordTips("您已拥有"+ItemManager.GetInstance.GetItem(flowerExchangeData.itemEnum).name +"，请兑换其他物品！");
                    break;
                }
                LogData logData = new LogData(ItemTypeEnum.Item_Buy, (int)flowerExchangeData.itemEnum, flowerExchangeData.needNum,
               CostTypeEnum. Cost_Diamond, PageEnum.Page_Mian.GetHashCode());
                // UseItem is both the funds check and the spend; when it returns false the grant
                // is skipped and a shortage tip is shown.
                if (!ItemManager.GetInstance.UseItem(LogmentItemEnum.Item_Prop_Flower, flowerExchangeData.needNum, logData))
                {
                    UiMgr.self.panelShowTips.ShowWordTips("您拥有的小红花不足，请继续收集！");
                    break;
                }
               
                // The role's level is raised through UpRoleLv only after the flowers are spent,
                // and the reward panel then opens with that role.
                Data.self.UpRoleLv(role.roleType, role.roleI, 1);
                PanelFlowerGet.OpenPanel(role);
                break;
            case ExchangeType.兑换道具:
                logData = new LogData(ItemTypeEnum.Item_Buy,(int)flowerExchangeData.itemEnum,
                flowerExchangeData.needNum, CostTypeEnum.Cost_Diamond,PageEnum.Page_Mian.GetHashCode());
                if (!ItemManager.GetInstance.UseItem(LogmentItemEnum.Item_Prop_Flower, flowerExchangeData.needNum, logData))
                {
                    UiMgr.self.panelShowTips.ShowWordTips("您拥有的小红花不足，请继续收集！");
                    break;
                }
                // Props grant exchangeNum units of the item; for example, an offer of 3 for 20
                // flowers adds 3 after 20 are spent.
                ItemManager.GetInstance.AddItem(flowerExchangeData.itemEnum, flowerExchangeData.exchangeNum);
                UiMgr.self.panelShowTips.ShowFlowerChangePropAni();
                break;
        }
        // Refreshes the count on every path past the null check, refusals included.
        ShowFlowerNum();
    }

    FlowerExchangeData GetFlowerExchangeData(ExchangeType exchangeType, int exchangeIndex)
    {
        // Scans for the first list of the requested type that is long enough for the index; a
        // matching list that is too short is skipped and the search goes on.
        FlowerExchangeData flowerExchangeData = null;
        for (int i=0;i<flowerExchangeLists.Count;i++)
        {
            if (exchangeType == flowerExchangeLists[i].exchangeType
                && exchangeIndex<flowerExchangeLists[i].flowerExchangeDataList.Count)
            {
                return flowerExchangeLists[i].flowerExchangeDataList[exchangeIndex];
            }
        }
        return flowerExchangeData;
    }


    /// <summary>
    /// 活动结束掉落的数量
    /// </summary>
    public static int GetFlowerForEndLevel(int chapterI,bool beEndless)
    {
        // No flowers drop unless AldeniaManager reports beLaborDay, and in that case the counter
        // is left untouched.
        if (!AldeniaManager.self.beLaborDay)
        {
            return 0;
        }
        // The counter is reloaded from PlayerPrefs on every call and defaults to 0 when the key is
        // absent.
        getFlowerNumInDay = PlayerPrefs.GetInt("getFlowerNumInDay");
        //获得小红花的随机数
        int sectionI= chapterI / 5;
        int minG = sectionI + 1;
        int maxG = sectionI + 2;
        int getFlowerNum =Random.Range(minG, maxG+1);
        // Above 100 flowers the roll is divided by 3, and above 50 by 2, using integer division;
        // for example, a roll of 2 above 100 becomes 0.
        if (getFlowerNumInDay>100)
        {
            getFlowerNum = getFlowerNum / 3;
        }
        else if (getFlowerNumInDay>50)
        {
            getFlowerNum = getFlowerNum / 2;
        }
        // The reduced amount is what is added to the counter, saved and returned.
        getFlowerNumInDay += getFlowerNum;
        PlayerPrefs.SetInt("getFlowerNumInDay", getFlowerNumInDay);
        return getFlowerNum;
    }
    #endregion
}
