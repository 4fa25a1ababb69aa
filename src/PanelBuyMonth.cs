/*
 * Runs a 30-day card with a purchase view, a details view and a daily reward view. All card state
 * is static and kept in PlayerPrefs. SetReadData loads it and rebuilds the day count from the
 * purchase date, BuyBack records a purchase, BtnGet pays the day's reward, and SetSaveData writes
 * the fields back. ShowDetials picks the visible view from that state, and every button goes
 * through OnButtonClick. When the panel is opened on the login-close path, closing it opens the
 * login-close gift box.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 月特权卡
/// </summary>
public class PanelBuyMonth : PanelBase
{
    private const string panelName = "PanelMonthGift"; //连续充值 
    public static PanelBuyMonth self;
    public Transform buyMonthTF, rewardMonthTF, monthInfoTF; //月特权卡界面，月礼包领取界面 
    public Button btnBack1, btnBack2, btnBack3, btnBuy_YG, btnBuy_KS, btnGet; //返回 购买
    public GameObject btnShowInfo;
    public Transform btnHasGet;
    public Text tipWord;
    public Transform fristRewardTF;
    /// <summary>
    /// When true, BtnBack opens the login-close gift box after hiding the panel.
    /// </summary>
    bool beInLoginClose;
    bool beShowMonthInfo; //显示月特权卡详细内容
    public static bool BeShowBuyMonthGift;
    public static bool beBuyMonthGift; //已购买月礼包
    /// <summary>
    /// Day number of the last claimed reward. It is 0 right after purchase, before any claim.
    /// </summary>
    static int CurGetMonthGiftNum;
    /// <summary>
    /// Purchase date, stored as day of year and year. SetReadData measures days since purchase from
    /// these values.
    /// </summary>
    static int InitBuyMonthDay, InitBuyMonthYear;
    static bool beHasGetFristReward; //已经领取首次奖励
    public static bool hasGetMonthGift; //已领月礼包
    /// <summary>
    /// Today's day number counted from the purchase day, which is day 1.
    /// </summary>
    static int CurGetMonthDays = 1; //连续登陆天数
    public static bool beShowGiftCloseLogin; //已显示礼包弹出——>登陆弹出


    /// <summary>
    /// The first call finds the panel through UiMgr and caches it. OnDestroy clears the cache, so
    /// the next call looks the panel up again.
    /// </summary>
    public static void OpenPanel(bool beInLoginClose)
    {
        if (self == null)
        {
            Transform tf = UiMgr.self.GetPanel(PanelBuyMonth.panelName);
            self = tf.GetComponent<PanelBuyMonth>();
        }
        self.openPanel(beInLoginClose);
    }

    void Awake()
    {
        base.AddEventListener(btnBack1.gameObject, btnBack2.gameObject, btnBuy_KS.gameObject, btnBuy_YG.gameObject,
            btnGet.gameObject, btnBack3.gameObject, btnShowInfo);
        //控制手机返回
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    public void openPanel(bool beInLoginClose)
    {
        this.beInLoginClose = beInLoginClose;
        beShowMonthInfo = false;
        gameObject.SetActive(true);
        ShowDetials();
    }

    /// <summary>
    /// 显示详细内容
    /// </summary>
    void ShowDetials()
    {
        // Before purchase, beShowMonthInfo chooses between the details view and the purchase view.
        if (beBuyMonthGift == false)
        {
            if (beShowMonthInfo)
            {
                monthInfoTF.gameObject.SetActive(true);
                buyMonthTF.gameObject.SetActive(false);
                rewardMonthTF.gameObject.SetActive(false);
            }
            else
            {
                monthInfoTF.gameObject.SetActive(false);
                buyMonthTF.gameObject.SetActive(true);
                rewardMonthTF.gameObject.SetActive(false);
            }
        }
        else
        {
            buyMonthTF.gameObject.SetActive(false);
            rewardMonthTF.gameObject.SetActive(true);
            tipWord.gameObject.SetActive(true);
            // Remaining-days text. On day 5 with today claimed (5 == 5), it shows 30 - 5 = 25.
            // With today unclaimed it counts today as well and shows 30 - 4 = 26. At day 30 or
            // more the tip is hidden.
            if (CurGetMonthGiftNum < 30 && CurGetMonthDays < 30)
            {
                if (hasGetMonthGift && CurGetMonthGiftNum == CurGetMonthDays)
                {
                    tipWord.text = "还可领取" + (30 - CurGetMonthDays) + "天";
                }
                else   //当天还未领取月礼包
                {
                    tipWord.text = "还可领取" + (30 - (CurGetMonthDays - 1)) + "天";
                }
            }
            else
            {
                tipWord.gameObject.SetActive(false);
            }
            btnGet.gameObject.SetActive(hasGetMonthGift == false);
            btnHasGet.gameObject.SetActive(hasGetMonthGift);
            // The first-reward marker is shown before any claim, or on day 1 while that day's
            // reward is still open.
            fristRewardTF.gameObject.SetActive(CurGetMonthGiftNum == 0 || (CurGetMonthGiftNum == 1 && hasGetMonthGift == false));
        }
    }

    protected override void OnButtonClick(GameObject obj)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (obj == btnBack3.gameObject)
        {
            // Leaves the details view. With beShowMonthInfo false, ShowDetials shows the purchase
            // or reward view.
            beShowMonthInfo = false;
            ShowDetials();
        }
        else if (obj == btnShowInfo)
        {
            beShowMonthInfo = true;
            ShowDetials();
        }
        else if (obj == btnBack1.gameObject || obj == btnBack2.gameObject)
        {
            BtnBack();
        }
        else if (obj == btnBuy_YG.gameObject || obj == btnBuy_KS.gameObject)
        {
            BtnBuy();
        }
        else if (obj == btnGet.gameObject)
        {
            BtnGet();
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    public override void BtnBack()
    {
        gameObject.SetActive(false);
        if (beInLoginClose)
        {
            ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_LoginClose);
        }
    }

    private void BtnGet()
    {
        // The guard means one open day pays at most once: 5 diamonds and 1000 coins, plus 5000
        // coins on the card's first claim. Recording today's day number in CurGetMonthGiftNum is
        // what makes ShowDetials and SetReadData treat the day as claimed.
        if (hasGetMonthGift == false)
        {
            Data.self.upateGameSaveData(Constant.T_IitemType.Diamonds, 5);
            Data.self.upateGameSaveData(Constant.T_IitemType.Coins, 1000);
            if (beHasGetFristReward == false)
            {
                beHasGetFristReward = true;
                Data.self.upateGameSaveData(Constant.T_IitemType.Coins, 5000);
            }
            CurGetMonthGiftNum = CurGetMonthDays;
            beHasGetFristReward = true;
            hasGetMonthGift = true;
            Data.self.SetSaveData();
            ShowDetials();
        }
    }

    /// <summary>
    /// 开始购买
    /// </summary>
    private void BtnBuy()
    {
        // Only the success callback does any work: it records the purchase, refreshes the view,
        // and logs a charge with the same 100 passed to SetBuy. The failure callback is empty.
        Payment.self.SetBuy(100, () =>
        {
            BuyBack();
            ShowDetials();
            ChargeLog chargeLog = new ChargeLog(100, 1);
            Logment.self.setCharge(chargeLog);
        }, () => { });
    }

    void BuyBack()
    {
        beBuyMonthGift = true;
        hasGetMonthGift = false;
        CurGetMonthGiftNum = 0;
        // The purchase date comes from AldeniaManager's dataTime, or from the device clock when
        // that value is "0".
        if (AldeniaManager.self.dataTime.Equals("0"))
        {
            DateTime dateAndTime = DateTime.Now;
            InitBuyMonthDay = dateAndTime.DayOfYear;//购买时间的本就第几天
            InitBuyMonthYear = DateTime.Now.Year;
        }
        else
        {
            DateTime dateAndTime = DateTime.Parse(AldeniaManager.self.dataTime);
            InitBuyMonthDay = dateAndTime.DayOfYear;//购买时间的本就第几天
            InitBuyMonthYear = dateAndTime.Year;
        }
        // The purchase day counts as day 1 and is open to claim, because CurGetMonthGiftNum was
        // reset to 0 above.
        CurGetMonthDays = 1;
        SetSaveData();
    }
    /// <summary>
    /// Loads the card state and rebuilds the day count from the buy date. It must run after
    /// AldeniaManager has its dataTime.
    /// </summary>
    public static void SetReadData()
    {
        // Booleans are stored as 1 or 0. Missing keys read as not bought, nothing claimed, first
        // reward not taken, and day 1.
        beBuyMonthGift = PlayerPrefs.GetInt("beBuyMonthGift", 0) == 1 ? true : false;
        CurGetMonthGiftNum = PlayerPrefs.GetInt("CurGetMonthGiftNum", 0);
        InitBuyMonthDay = PlayerPrefs.GetInt("InitBuyMonthDay", 0);
        InitBuyMonthYear = PlayerPrefs.GetInt("InitBuyMonthYear", 0);
        beHasGetFristReward = PlayerPrefs.GetInt("beHasGetFristReward", 0) == 1 ? true : false;
        CurGetMonthDays = PlayerPrefs.GetInt("CurGetMonthDays", 1);
        // The reward starts out marked as claimed, so nothing is claimable unless one of the
        // branches below opens it.
        hasGetMonthGift = true;
        if (beBuyMonthGift == true)
        {
            // With no claim made since purchase, the first day is open without needing a date.
            if (CurGetMonthGiftNum == 0)
            {
                hasGetMonthGift = false;
            }
            else
            {
                // Without a date from AldeniaManager, the day count is not rebuilt and the reward
                // stays marked as claimed.
                if (AldeniaManager.self.dataTime.Equals("0"))
                    return;
                DateTime dateAndTime = DateTime.Parse(AldeniaManager.self.dataTime);
                int dayOfYear = dateAndTime.DayOfYear; //当前本年度的第几天
                int year = dateAndTime.Year;
                // 31 is the fallback when the purchase day is later in the same year than today.
                // Because it is above 30, the card expires below.
                CurGetMonthDays = 31;
                if (InitBuyMonthYear == dateAndTime.Year)
                {
                    if (InitBuyMonthDay <= dayOfYear)
                    {
                        // Same year: a card bought on day 100 is on day 104 - 100 + 1 = 5 when
                        // today is day 104.
                        CurGetMonthDays = (dayOfYear - InitBuyMonthDay) + 1;
                    }
                }
                else
                {
                    // Across a year end: bought on day 360 of a 365-day year, with today as day 3,
                    // gives 3 + (365 - 360) + 1 = 9.
                    CurGetMonthDays = (dayOfYear + ((DateTime.IsLeapYear(InitBuyMonthYear) == true ? 366 : 365) - InitBuyMonthDay)) + 1;
                }
                PlayerPrefs.SetInt("CurGetMonthDays", CurGetMonthDays);
                // After day 30, or two or more calendar years after purchase, the card is cleared
                // and the cleared state is saved.
                if (CurGetMonthDays > 30 || (year - InitBuyMonthYear) >= 2)
                {
                    beBuyMonthGift = false;
                    CurGetMonthGiftNum = 0;
                    CurGetMonthDays = 0;
                    beHasGetFristReward = false;
                    SetSaveData();
                }
                else if (CurGetMonthGiftNum < CurGetMonthDays)
                {
                    hasGetMonthGift = false;
                }
            }
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public static void SetSaveData()
    {
        // Booleans are written as 1 or 0, which matches the reads in SetReadData.
        PlayerPrefs.SetInt("beBuyMonthGift", beBuyMonthGift == true ? 1 : 0);
        PlayerPrefs.SetInt("CurGetMonthGiftNum", CurGetMonthGiftNum);
        PlayerPrefs.SetInt("InitBuyMonthDay", InitBuyMonthDay);
        PlayerPrefs.SetInt("InitBuyMonthYear", InitBuyMonthYear);
        PlayerPrefs.SetInt("beHasGetFristReward", beHasGetFristReward == true ? 1 : 0);
        PlayerPrefs.SetInt("CurGetMonthDays", 0);
        PlayerPrefs.Save();
    }

}
