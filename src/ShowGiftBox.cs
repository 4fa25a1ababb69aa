/*
 * Parses a table of integers separated by commas and underscores, then uses it to decide, for each
 * entry path, whether to open a paid gift panel. Each row holds a gift code, a path id, a percent
 * chance and a remaining show count. beShowGiftBox scans the rows for one path, rolls each row,
 * keeps the cheapest gift that is still eligible under a starting price ceiling, spends one show
 * from that row and opens the gift through openGiftBox, which also logs the page change.
 * GetShowGiftBoxData must run first; until it does, the three checks return false unless
 * InitSet.self.popUpPayment short-circuits the two button checks.
 */
using UnityEngine;

public class ShowGiftBox : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static ShowGiftBox self;
    bool hasShowGiftBox;
	/// <summary>
	/// Rows are kept in input order, and their columns are read as [0] gift code, [1] path id, [2]
	/// chance in percent and [3] shows left. beShowGiftBox decrements column 3 in place, so counts
	/// last only until the next GetShowGiftBoxData call replaces the table.
	/// </summary>
	int[][] showGiftBoxData;

    string showGiftBoxStr = "sdfsd";
    void Awake()
    {
        self = this;
    }

    //例：1 _ （gf1_gf2_gf3）,(vip_vip_vip_vip)
    public void GetShowGiftBoxData(string data)
    {
        showGiftBoxStr = data;
        // For example "4_1_30_2,11_4_100_1" splits into two rows, {4,1,30,2} and {11,4,100,1};
        // input with no comma becomes a one-row table.
        if (data.Contains(","))
        {
            string[] strs = data.Split(',');
            showGiftBoxData = new int[strs.Length][];
            for (int i = 0;i < strs.Length;i++)
            {
                showGiftBoxData[i] = getData(strs[i]);
            }
            hasShowGiftBox = true;
        }
        else
        {
            int[] row = getData(data);
            showGiftBoxData = new int[1][];
            showGiftBoxData[0] = row;
            hasShowGiftBox = true;
        }

        hasShowGiftBox = true;
    }
    int[] getData(string str_data)
    {
        // Each group needs four underscore-separated integers, since beShowGiftBox reads columns 0
        // to 3. A field that int.Parse rejects throws FormatException, and a group with no
        // underscore yields null.
        if (str_data.Contains("_"))
        {
            string[] strs = str_data.Split('_');
            int[] nums = new int[strs.Length];
            for (int i = 0; i < strs.Length; i++)
            {
                nums[i] = int.Parse(strs[i]);
            }
            return nums;
        }
        return null;
    }

    // 打开礼包界面的条件
    public bool beShowGiftBox(GiftBoxPathEnum pathenum)
    {
        // Nothing is offered before data is loaded or while AldeniaManager.self.JudgeChannel()
        // returns true.
        if (!hasShowGiftBox || AldeniaManager.self.JudgeChannel())
        {
            return false;
        }
        GiftBoxEnum gboxEnum = GiftBoxEnum.Gift_NULL;
        // Ceiling for the best candidate. A gift replaces the current choice only when its DicData
        // price is strictly lower, so the first gift must cost under 50 and each later one must
        // undercut it; on equal prices the earlier row wins. Eligible rows priced 30 and then 12
        // end with the 12 gift.
        float price = 50;
        // Row of the chosen gift, so only that row's show count is spent.
        int dataI = 0;
        for (int i = 0;i < showGiftBoxData.Length;i++)
        {
            // path类型和礼包显示次数 == 0时不会弹出打开礼包界面
            if ((int)pathenum == showGiftBoxData[i][1] && showGiftBoxData[i][3] > 0)
            {
                // Random.Range with int arguments excludes the maximum, so ran is 1 to 99. A
                // chance of 30 passes on 30 of 99 draws, a chance of 99 or more always passes, and
                // 0 never does.
                int ran = Random.Range(1, 100);
                if (ran <= showGiftBoxData[i][2])
                {
                    // Every case except 23 ends in continue, so the scan always covers all rows.
                    // Each case pairs a gift code with a fixed DicData price entry and a condition
                    // on a saved or purchase flag.
                    switch (showGiftBoxData[i][0])
                    {
                        case 1://礼包类型
                            // Codes 1, 2 and 16 offer the three VIP tiers while the matching
                            // saveVip flag is unset, priced from DicData 25, 26 and 27.
                            if (!Data.self.saveVip1 && price > PaymentData.self.DicData[25].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_VIP1;
                                price = (float)PaymentData.self.DicData[25].Price;
                                dataI = i;
                            }
                            continue;
                        case 2:
                            if (!Data.self.saveVip2 && price > PaymentData.self.DicData[26].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_VIP2;
                                price = (float)PaymentData.self.DicData[26].Price;
                                dataI = i;
                            }
                            continue;
					case 16:
							if (!Data.self.saveVip3 && price > PaymentData.self.DicData[27].Price)
							{
								gboxEnum = GiftBoxEnum.Gift_VIP3;
								price = (float)PaymentData.self.DicData[27].Price;
								dataI = i;
							}
							continue;
					case 17:
						continue;
                        case 3:
                            // Code 3 offers the combined VIP gift while either of the first two
                            // VIP flags is unset, priced with DicData[26], the same entry as code
                            // 2.
                            if (!Data.self.saveVip1 || !Data.self.saveVip2)
                            {
                                if (price > PaymentData.self.DicData[26].Price)
                                {
                                    gboxEnum = GiftBoxEnum.Gift_VIP_ALL;
                                    price = (float)PaymentData.self.DicData[26].Price;
                                    dataI = i;
                                }
                            }
                            continue;
                        case 4:
                            // Codes 4 and 5 drop out once the matching panel's CheckBuy returns
                            // true.
                            if (!PanelGiftRole1CJ.CheckBuy() && price > PaymentData.self.DicData[3].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_CJHT;
                                price = (float)PaymentData.self.DicData[3].Price;
                                dataI = i;
                            }
                            continue;
                        case 5:
                            if (!PanelGiftRole2WD.CheckBuy() && price > PaymentData.self.DicData[4].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_WDXR;
                                price = (float)PaymentData.self.DicData[4].Price;
                                dataI = i;
                            }
                            continue;
                        case 6:
                            if (!Data.self.saveBuyGiftQGLW && price > PaymentData.self.DicData[5].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_QGLW;
                                price = (float)PaymentData.self.DicData[5].Price;
                                dataI = i;
                            }
                            continue;
                        case 7:
                            // Codes 7, 8, 15, 18 and 13 test _savePlayers slots 3, 4, 5, 6 and 2;
                            // openGiftBox opens the tank trial panel at the same slot index.
                            if ((int)Data.self._savePlayers[3].level <= 0 && price > PaymentData.self.DicData[6].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_Role1_4;
                                price = (float)PaymentData.self.DicData[6].Price;
                                dataI = i;
                            }
                            continue;
                        case 8:
                            if ((int)Data.self._savePlayers[4].level <= 0 && price > PaymentData.self.DicData[7].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_Role1_5;
                                price = (float)PaymentData.self.DicData[7].Price;
                                dataI = i;
                            }
                            continue;
                        case 15:
                            if ((int)Data.self._savePlayers[5].level <= 0 && price > PaymentData.self.DicData[19].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_Role1_6;
                                price = (float)PaymentData.self.DicData[19].Price;
                                dataI = i;
                            }
                            continue;
                        case 18:
                            if ((int)Data.self._savePlayers[6].level <= 0 && price > PaymentData.self.DicData[22].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_Role1_7;
                                price = (float)PaymentData.self.DicData[22].Price;
                                dataI = i;
                            }
                            continue;
                        case 9:
                            // Codes 9, 10 and 19 test _saveFollowC slots 3, 4 and 5, which match
                            // the plane trial indexes opened in openGiftBox.
                            if ((int)Data.self._saveFollowC[3].level <= 0 && price > PaymentData.self.DicData[8].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_Role2_4;
                                price = (float)PaymentData.self.DicData[8].Price;
                                dataI = i;
                            }
                            continue;
                        case 10:
                            if ((int)Data.self._saveFollowC[4].level <= 0 && price > PaymentData.self.DicData[9].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_Role2_5;
                                price = (float)PaymentData.self.DicData[9].Price;
                                dataI = i;
                            }
                            continue;
                        case 19:
                            if ((int)Data.self._saveFollowC[5].level <= 0 && price > PaymentData.self.DicData[23].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_Role2_6;
                                price = (float)PaymentData.self.DicData[23].Price;
                                dataI = i;
                            }
                            continue;
                        case 11://弹窗
                            // Code 11 has no purchase or level condition, so only its price
                            // decides.
                            if (price > PaymentData.self.DicData[15].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_YSQ;
                                price = (float)PaymentData.self.DicData[15].Price;
                                dataI = i;
                            }
                            continue;
                        case 13:
                            if ((int)Data.self._savePlayers[2].level <= 0 && price > PaymentData.self.DicData[16].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_Role1_3;
                                price = (float)PaymentData.self.DicData[16].Price;
                                dataI = i;
                            }
                            continue;
                        case 14:
                            // Code 14 also needs PanelBuyMonth.BeShowBuyMonthGift set and
                            // beBuyMonthGift unset.
                            if (PanelBuyMonth.BeShowBuyMonthGift && !PanelBuyMonth.beBuyMonthGift &&
                               price > PaymentData.self.DicData[100].Price)
                            {
                                gboxEnum = GiftBoxEnum.Gift_Month;
                                price = (float)PaymentData.self.DicData[100].Price;
                                dataI = i;
                            }
                            continue;
                        // Codes 17 and 20, like any unlisted code such as 12, never pick a gift.
                        case 20:
                            continue;
                        case 21:
                            // Codes 21 and 22 drop out once PanelGiftSpecialGold.CheckBuy()
                            // returns true or saveBuyGift_001 is set.
                            if (price > PaymentData.self.DicData[24].Price && !PanelGiftSpecialGold.CheckBuy())
                            {
                                gboxEnum = GiftBoxEnum.黄金荣耀降临礼包;
                                price = (float)PaymentData.self.DicData[24].Price;
                                dataI = i;
                            }
                            continue;
                        case 22:
                            if (price > PaymentData.self.DicData[21].Price && !Data.self.saveBuyGift_001)
                            {
                                gboxEnum = GiftBoxEnum.熊二支援礼包;
                                price = (float)PaymentData.self.DicData[21].Price;
                                dataI = i;
                            }
                            continue;
                        case 23:
                            // Only this case reaches the ad call below, which spends a show of
                            // this row.
                            break;
                        default:
                            continue;
                    }
                    // With no OppoInit.self, code 23 selects nothing and the scan goes on. When
                    // the ad is shown, any cheaper gift found in earlier rows is not opened and
                    // its row keeps its count.
                    if (OppoInit.self)
                    {
                        showGiftBoxData[i][3]--;
                        OppoInit.self.InterstitialAd();
                        return true;
                    }
                }
            }
        }
        // Take path 1 with rows {4,1,100,2} and {6,1,100,1}, both gifts unbought and both rolls
        // passing. If DicData[5] is under 50 and cheaper than DicData[3], the second row wins, its
        // count drops to 0 so later calls skip it, and PanelGiftQGLW opens.
        if (gboxEnum != GiftBoxEnum.Gift_NULL)
        {
            showGiftBoxData[dataI][3]--;
            openGiftBox(pathenum,gboxEnum);
            return true;
        }
        return false;
    }

    void openGiftBox(GiftBoxPathEnum pathenum, GiftBoxEnum boxenum)
    {
		// Cleared only by default, so every listed case, Gift_NewYear included, logs the page
		// change even when that case opens no panel.
		bool beOpenPath = true;
		PageLog pageLog = new PageLog ();
		// The goal page and the remark both get the LogmentMgr name for the gift's path.
		pageLog.SetPageLogType (PageEnum.Page_Change);
        switch (boxenum)
        {
            case GiftBoxEnum.Gift_VIP1:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Vip1));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Vip1));
                PanelVip_Gold.OpenPanel(false);
                break;
            case GiftBoxEnum.Gift_VIP2:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Vip2));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Vip2));
                PanelVip_Diamond.OpenPanel(false);
                break;
			case GiftBoxEnum.Gift_VIP3:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Vip3));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Vip3));
				PanelVip_ZhiZun.OpenPanel(false,false);
				break;
			case  GiftBoxEnum.Gift_VIP3_CZ:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Vip3_CZ));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Vip3_CZ));
				PanelDynamicGift.OpenPanel(false);
				break;
 			case GiftBoxEnum.Gift_VIP_ALL:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Vip));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Vip));
                PanelVip.OpenPanel(false);
                break;
            case GiftBoxEnum.Gift_CJHT:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_CJHT));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_CJHT));
				PanelGiftRole1CJ.OpenPanel(false, false);
                break;
            case GiftBoxEnum.Gift_WDXR:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_WDXR));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_WDXR));
				PanelGiftRole2WD.OpenPanel(false);
                break;
            case GiftBoxEnum.Gift_QGLW:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_QGLW));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_QGLW));
                PanelGiftQGLW.OpenPanel();
                break;
            case GiftBoxEnum.Gift_Role1_4:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
                PanelTryUseRole.OpenPanel(RoleType.T_Tank, 3, true, false,null, false);
                break;
            case GiftBoxEnum.Gift_Role1_5:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
                PanelTryUseRole.OpenPanel(RoleType.T_Tank, 4, true, false,null, false);
                break;
            case GiftBoxEnum.Gift_Role1_6:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
                PanelTryUseRole.OpenPanel(RoleType.T_Tank, 5, true, false, null, false);
                break;
            case GiftBoxEnum.Gift_Role1_3:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
                PanelTryUseRole.OpenPanel(RoleType.T_Tank, 2, true, false, null, false);
                break;
            case GiftBoxEnum.Gift_Role1_7:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
                PanelTryUseRole.OpenPanel(RoleType.T_Tank, 6, true, false, null, false);
                break;
            case GiftBoxEnum.Gift_Role2_4:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
                PanelTryUseRole.OpenPanel(RoleType.T_Plane, 3, true, false, null, false);
                break;
            case GiftBoxEnum.Gift_Role2_5:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
                PanelTryUseRole.OpenPanel(RoleType.T_Plane, 4, true, false,null, false);
                break;
            case GiftBoxEnum.Gift_Role2_6:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_TryRole));
                PanelTryUseRole.OpenPanel(RoleType.T_Plane, 5, true, false, null, false);
                break;
            case GiftBoxEnum.Gift_Month:
				pageLog.SetGoalPage (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Month));
				pageLog.SetRemark (LogmentMgr.self.GetLogmentPathName (LogmentPathEnum.Path_Month));
                PanelBuyMonth.OpenPanel(false);
                break;
			case GiftBoxEnum.Gift_NewYear:
				break;
            case GiftBoxEnum.黄金荣耀降临礼包:
                pageLog.SetGoalPage(LogmentMgr.self.GetLogmentPathName(LogmentPathEnum.黄金荣耀降临礼包));
                pageLog.SetRemark(LogmentMgr.self.GetLogmentPathName(LogmentPathEnum.黄金荣耀降临礼包));
                PanelGiftSpecialGold.OpenPanel(false);
                break;
            case GiftBoxEnum.熊二支援礼包:
                pageLog.SetGoalPage(LogmentMgr.self.GetLogmentPathName(LogmentPathEnum.熊二支援礼包001));
                pageLog.SetRemark(LogmentMgr.self.GetLogmentPathName(LogmentPathEnum.熊二支援礼包001));
                PanelGiftRole2ZY_001.OpenPanel();
                break;
            default:
				beOpenPath = false;
                break;
        }
		if (beOpenPath) {
			// Logged only after the panel call has returned.
			Logment.self.setPageGoto (pageLog);
		}
    }

    // 打开礼包界面的条件
    public bool beShowGiftYSQBtn()
    {
        // With popUpPayment set, this returns true before the data and channel checks run.
        if (InitSet.self.popUpPayment)//关闭弹窗付费
        {
            return true;
        }
        if (!hasShowGiftBox || AldeniaManager.self.JudgeChannel())
        {
            return false;
        }
        // True when any row has path id 4 and gift code 11; unlike beShowGiftBox, this check
        // ignores both the chance and the remaining show count.
        for (int i = 0; i < showGiftBoxData.Length; i++)
        {
            // path类型和礼包显示次数 == 0时不会弹出打开礼包界面
            if (showGiftBoxData[i][1] == 4 && showGiftBoxData[i][0] == 11)
            {
                return true;
            }
        }
        return false;
    }

	// 打开礼包界面的条件
	public bool beShowTryRoleBuy()
	{
		if (InitSet.self.popUpPayment)//关闭弹窗付费
		{
			return true;
		}
		if (!hasShowGiftBox || AldeniaManager.self.JudgeChannel())
		{
			return false;
		}
		// True when any row carries gift code 12 on any path; beShowGiftBox never picks code 12,
		// so within this class such rows affect only this check.
		for (int i = 0; i < showGiftBoxData.Length; i++)
		{
			if (showGiftBoxData[i][0] == 12)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Maps a gift path to a logging path. The settle path splits on Data.self.isGameWin, and the
	/// login-close path and any unlisted path fall back to Path_SevenLogin.
	/// </summary>
	public LogmentPathEnum GetGiftBoxPathEnum(GiftBoxPathEnum pathenum)
	{
		switch(pathenum)
		{
		case GiftBoxPathEnum.Path_LoginClose:
			return 			LogmentPathEnum.Path_SevenLogin;
			case  GiftBoxPathEnum.Path_SelectChapter:
				return 			LogmentPathEnum.Path_SelectChapter;
			case  GiftBoxPathEnum.Path_SelectPlane:
				return 			LogmentPathEnum.Path_SelectPlane;
			case  GiftBoxPathEnum.Path_SelectTank:
				return 			LogmentPathEnum.Path_SelectTank;
		case GiftBoxPathEnum.Path_Settle:
			if (Data.self.isGameWin)
			{
				return LogmentPathEnum.Path_Win;
			}else{
				return LogmentPathEnum.Path_Fail;
			}
		}

		return LogmentPathEnum.Path_SevenLogin;
	}
}
