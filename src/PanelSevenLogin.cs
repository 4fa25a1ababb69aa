/*
 * Runs a seven-day login reward panel whose progress lives in static fields saved through
 * PlayerPrefs. getSevelLoginData loads this progress and resets it once a finished week has
 * passed, showSevenLogin decides whether the panel opens today, and OpenPanel activates the scene
 * instance and fills in the day text. When the panel is enabled an entry animation runs, and
 * Update then plays the button animation once and sets canClick, which OnButtonClick checks. A
 * claim, normal or doubled for VIP, grants the reward for the current count, advances the count,
 * stamps today's day of year, saves, and closes the panel once the reward animation calls back,
 * which may then open a pushed gift panel.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelSevenLogin : PanelBase
{
    const string panelName = "PanelSevenLogin";
    /// <summary>
    /// Set lazily by OpenPanel from the panel found under UiMgr and cleared in OnDestroy, so
    /// bePanelActive reports false once the object is gone.
    /// </summary>
    public static PanelSevenLogin self = null;

    public PanelInAni panelInAni;
    /// <summary>
    /// Becomes true when panelInAni finishes, or at once when none is assigned; UpdateShowLoginAni
    /// waits on it before enabling clicks.
    /// </summary>
    [NonSerialized]
    public bool beInAniOver;
    [NonSerialized]
    public bool bePanelAni;
    [NonSerialized]
    public bool bePanelAniOver;
    //当前奖励天数
    public static int curRewardDayNum;
    /// <summary>
    /// //保存已经领取的天数
    /// </summary>
    public static int saveGetLoginRewardNum;
    /// <summary>
    /// //保存领取时日期
    /// </summary>
    public static int saveGetLoginRewardDay = 0;
    //是否领取过首次领取极光弹器
    public static bool beGetFirstSevenDay;

    public LoginInAni loginInAni;
    /// <summary>
    /// Limits the button animation to one play per opening.
    /// </summary>
    bool beLoginInAni;
    public Text loginDaysTX;

    public Button btnGet;   //普通领取按钮
    public Button btnVipGet;    //Vip领取按钮
    public Button btnBack;  //返回  上
    public Button btnBack1;  //返回  下

    public LoginReward loginReward;

    /// <summary>
    /// Indexed by the number of days already claimed, so claims 1 to 7 read entries 0 to 6.
    /// </summary>
    public RewardDatas[] rewardDatas;

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// 在UiMgr的子级寻找七日登录页面
    /// </summary>
    public static void OpenPanel()
    {
        if (self == null)
        {
            // Needs UiMgr.self to hold a panel named panelName that carries this component; the
            // lookup runs only while self is null.
            Transform tran = UiMgr.self.GetPanel(panelName);
            self = tran.GetComponent<PanelSevenLogin>();
        }
        self.openPanel();
    }

    //一进入界面  就响应事件
    public void Awake()
    {
        AddEventListener(new GameObject[] { btnGet.gameObject, btnVipGet.gameObject, btnBack.gameObject, btnBack1.gameObject });
        SetControlPhoneBack();

        // Passing false keeps the local layout values, so the panel's anchored placement applies
        // relative to the canvas.
        transform.SetParent(UiMgr.self.uiCanvas.transform, false);
    }

    private void OnEnable()
    {
        beInAniOver = false;
        // Clicks stay blocked on every enable until UpdateShowLoginAni sees the entry animation
        // done.
        canClick = false;
        if (panelInAni != null)
        {
            panelInAni.SetInAni(() =>
            {
                beInAniOver = true;
            });
        }
        else
        {
            beInAniOver = true;
        }
    }

    private void OnDestroy()
    {
        self = null;
    }


    /// <summary>
    /// 打开界面
    /// </summary>
    public void openPanel()
    {
        gameObject.SetActive(true);
        showLoginReward();
    }

    /// <summary>
    /// 退出界面
    /// </summary>
    public void exitPanel()
    {
        gameObject.SetActive(false);
        loginInAni.hideTransform();
        beInAniOver = false;
        // Clearing this lets Update replay the button animation the next time the panel opens.
        beLoginInAni = false;
        loginReward.selectGetTF.gameObject.SetActive(false);
        loginReward.getGouTF.gameObject.SetActive(false);
        // Runs on every close, whether from a back button or after a claim, to decide whether a
        // pushed gift panel follows.
        ShowPushPayment();
    }

    private void Update()
    {
        UpdateShowLoginAni();
    }

    void UpdateShowLoginAni()
    {
        if (beInAniOver)
        {
            if (!beLoginInAni)
            {
                loginInAni.ShowBtnAni();
                beLoginInAni = true;
                canClick = true;
            }
        }
    }

    void showLoginReward()
    {
        // Compares only the day of year of the last claim with today; after a reset the stored day
        // is 0, which never equals a DayOfYear value, since those run from 1 to 366.
        if (saveGetLoginRewardDay == DateTime.Now.DayOfYear)
        {
            // Already claimed today: shows the count itself, or 1 if it is 0, and 7 minus the
            // count as days left. For example, a count of 3 gives 3 days logged and 4 left.
            loginDaysTX.text = "本周已累计登录<size=22><color=#ffea30>" + (saveGetLoginRewardNum!=0? saveGetLoginRewardNum:1)
                + "天</color></size>，还有<size=22><color=#ffea30>" + (7 - saveGetLoginRewardNum) + "天</color></size>可以领取大礼哦！";
        }
        else
        {
            // Not yet claimed today: today is counted in, so a count of 3 gives 4 days and 3 left;
            // at a count of 6 the remaining value of 0 is shown as 1.
            loginDaysTX.text = "本周已累计登录<size=22><color=#ffea30>" + (saveGetLoginRewardNum + 1) + "天</color></size>，还有<size=22><color=#ffea30>" + (7 - saveGetLoginRewardNum -1!=0? 7-saveGetLoginRewardNum-1 : 1) + "天</color></size>可以领取大礼哦！";
        }
        loginReward.showLogin(saveGetLoginRewardNum);
    }


    //按钮监听
    protected override void OnButtonClick(GameObject go)
    {
        if (!canClick)
        {
            return;
        }
        // The back sound plays for every accepted click, including the two claim buttons.
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        //监听其他按钮
        if (go == btnBack.gameObject || go == btnBack1.gameObject)
        {
            BtnBack();
        }
        else if (go == btnGet.gameObject)
        {
            BtnReward(false);
        }
        else if (go == btnVipGet.gameObject)
        {
            BtnVip();
        }




    }

    //按钮返回方法
    public override void BtnBack()
    {
        exitPanel();
    }

    public void BtnReward(bool bedouble)
    {
        // Week finished, so there is no reward; the tip appears only for doubled claims, and
        // normal claims return silently.
        if (saveGetLoginRewardNum >=7)
        {
            if(bedouble)
            UiMgr.self.panelShowTips.ShowWordTips("您已领取，请明日继续！");
            return;
        }

        // Allows one claim per day of year; a count of 0 skips this check, so a first claim
        // succeeds even when the stored day equals today.
        if (saveGetLoginRewardDay== DateTime.Now.DayOfYear&& saveGetLoginRewardNum!=0)
        {
            if (bedouble)
                UiMgr.self.panelShowTips.ShowWordTips("您已领取，请明日继续！");
            return;
        }

        // While beGetFirstSevenDay is false, the seventh claim (count 6) unlocks the tank role
        // instead of reading rewardDatas. The flag is set true only by the weekly reset in
        // getSevelLoginData, so later weeks grant rewardDatas[6].
        if (!beGetFirstSevenDay && saveGetLoginRewardNum == 6)
        {
            //解锁T2坦克
            Data.self.UpRoleLv(RoleType.T_Tank, 2, 1);
        }
        else
        {
            // Doubled claims multiply the configured amount, so a rewardNums of 50 becomes 100.
            addRward(rewardDatas[saveGetLoginRewardNum].rewardType, rewardDatas[saveGetLoginRewardNum].rewardNums * (!bedouble ? 1 : 2));
        }

        saveGetLoginRewardNum++;
        //添加领取日期
        saveGetLoginRewardDay = DateTime.Now.DayOfYear;

        // The count already includes today's claim, which matches what getSevelLoginData computes
        // on a reload the same day.
        curRewardDayNum = saveGetLoginRewardNum;
        saveSevenLoginData();
        Data.self.SetSaveData();
        showLoginReward();
        //如果不是双倍领取界面
        if (!bedouble)
        {
            // Only the normal claim swaps the get button for the already-claimed one; the VIP path
            // leaves these buttons as they are.
            loginInAni.btnGetAlready.gameObject.SetActive(true);
            loginInAni.btnReward.gameObject.SetActive(false);
        }

        // Passes the index of the reward just granted, which is the count minus one; the panel
        // closes only when LoginReward invokes the callback.
        loginReward.ShowGetReward(() =>
        {
            exitPanel();
        }, saveGetLoginRewardNum - 1);
    }

    private void addRward(Constant.T_IitemType rewardType, int num)
    {
        Data.self.upateGameSaveData(rewardType, num);
    }

    public void BtnVip()
    {
        //如果是vip直接领取
        if (Data.self.saveVip1 || Data.self.saveVip2 || Data.self.saveVip3)
        {
            // Any of the three VIP flags allows the doubled claim.
            BtnReward(true);
            return;
        }

        // Players without VIP are logged as going to the VIP page and sent to PanelVip instead of
        // claiming.
        PageLog pageLog = new PageLog(PageEnum.Page_Btn, "VIP", LogmentPathEnum.Path_Vip);
        Logment.self.setPageGoto(pageLog);
        PanelVip.OpenPanel(false);
    }


    //开启登录界面
    public static bool showSevenLogin()
    {
        //七天领取完毕不再显示
        if (saveGetLoginRewardNum >= 7)
        {
            return false;
        }

        //如果是当天已经领取过
        if (saveGetLoginRewardDay == DateTime.Now.DayOfYear&&saveGetLoginRewardNum!=0)
        {
            // Uses the same guards as BtnReward, so the panel opens on its own only on days when a
            // claim would succeed.
            return false;
        }

        // Marks that the gift box should follow when this automatically opened panel closes;
        // opening through OpenPanel alone leaves it unset.
        beCloseShowGift = true;
        OpenPanel();
        return true;
    }

    //保存登录奖励数值
    public static void saveSevenLoginData()
    {
        PlayerPrefs.SetInt("saveGetLoginRewardNum", saveGetLoginRewardNum);
        PlayerPrefs.SetInt("saveGetLoginRewardDay", saveGetLoginRewardDay);
        // The flag is stored as the string "1" or "0", and getSevelLoginData reads it back as true
        // only when it equals "1".
        PlayerPrefs.SetString("beGetFirstSevenDay", beGetFirstSevenDay == true ? "1" : "0");
    }

    //获取登录签到天数
    public static void getSevelLoginData()
    {
        // Missing int keys read back as 0, so a first run starts with a count of 0.
        saveGetLoginRewardNum = PlayerPrefs.GetInt("saveGetLoginRewardNum");
        saveGetLoginRewardDay = PlayerPrefs.GetInt("saveGetLoginRewardDay");
        beGetFirstSevenDay = PlayerPrefs.GetString("beGetFirstSevenDay") == "1" ? true : false;

        //若是第二周重置为 0
        if (saveGetLoginRewardNum >= 7)
        {
            // The reset waits until a later day than the seventh claim. For example, if the
            // seventh claim was on day 40, reloading on day 40 keeps the count at 7, while
            // reloading on day 41 resets it to 0.
            if (saveGetLoginRewardDay != DateTime.Now.DayOfYear)
            {
                saveGetLoginRewardNum = 0;
                saveGetLoginRewardDay = 0;
                //设置重置最大领取
                beGetFirstSevenDay = true;
                // Saves the reset at once and also zeroes the daily flower exchange count.
                saveSevenLoginData();
                PanelFlowerExchange.getFlowerNumInDay = 0;
                PlayerPrefs.SetInt("getFlowerNumInDay", PanelFlowerExchange.getFlowerNumInDay);
            }
        }

        //如果是当天   不用+1   领取明天的+1  
        if (saveGetLoginRewardDay != DateTime.Now.DayOfYear)
        {
            // Gives the day number to show: the count plus one if nothing was claimed today,
            // otherwise the count itself. For example, a count of 2 with the last claim yesterday
            // gives 3.
            curRewardDayNum = saveGetLoginRewardNum + 1;
        }
        else
        {
            curRewardDayNum = saveGetLoginRewardNum;
        }
    }

    /// <summary>
    /// Set by showSevenLogin and consumed by ShowPushPayment, so the gift box shows at most once
    /// per automatic opening.
    /// </summary>
    static bool beCloseShowGift = false;

    //检测所有推送礼包打开
    public void ShowPushPayment()
    {
        //如果是vip客户  不检测推送礼包
        if (Data.self.saveVip1 || Data.self.saveVip2)
        {
            // Players with saveVip1 or saveVip2 skip both pushes, and beCloseShowGift stays as it
            // was.
            return;
        }

        //限购礼包优先弹出
        if (PanelBuyMonth.BeShowBuyMonthGift)
        {
            // The month gift takes priority when it is offered, bought and not yet collected;
            // returning here leaves beCloseShowGift set.
            if (PanelBuyMonth.beBuyMonthGift && PanelBuyMonth.hasGetMonthGift == false)
            {
                PageLog pageLog = new PageLog(PageEnum.Page_Change, LogmentMgr.self.GetLogmentPathName(LogmentPathEnum.Path_Month), LogmentPathEnum.Path_Month);
                Logment.self.setPageGoto(pageLog);
                PanelBuyMonth.OpenPanel(true);
                return;
            }
        }

        if (beCloseShowGift)
        {
            // Cleared before showing so the gift box is not requested again on the next close.
            beCloseShowGift = false;
            ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_LoginClose);
        }
    }



    /// <summary>
    /// An inspector-editable pair of reward type and amount, one entry per login day.
    /// </summary>
    [Serializable]
    public class RewardDatas
    {
        public Constant.T_IitemType rewardType;
        public int rewardNums;
    }

}
