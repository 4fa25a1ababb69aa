/*
 * Bridges the game to an Android Java class through static calls and turns its string replies into
 * game state. Awake stores the single instance in the static self, keeps it across scene loads
 * and, on Android only, creates the Java class and initialises it with the current activity and
 * appId. Off Android mJavaClass stays null, and the bridge methods check for that and fall back or
 * do nothing. Start requests the channel settings and passes the name of getPacksListBack as the
 * reply target; that method sets the feature flags. initPusePaymentData derives many of the same
 * flags from the channel ID and SIM type, so whichever of the two runs last decides them.
 * Nickname, redeem-code, mail and purchase replies are JSON strings parsed with LitJson; each
 * reward entry is split on '_' and handed to Data.self.ShowKeyAchieve through addData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using MiniJSON;
using UnityEngine.UI;

public class AldeniaManager : MonoBehaviour
{

    /// <summary>
    /// Passed to initAPIT in Initialize; as a serialized public field it can be overridden in the
    /// inspector.
    /// </summary>
    public int appId = 269;
    /// <summary>
    /// Unlike most flags, this stays true unless the packs-list reply explicitly sends "0" for it.
    /// </summary>
    [System.NonSerialized]
    public bool bePopTwice = true;
    /// <summary>
    /// True when the reply omits the key or sends anything but "0"; initPusePaymentData forces it
    /// false for channel "2000000".
    /// </summary>
    [System.NonSerialized]
    public bool ShowLoginVIP = true;
    /// <summary>
    /// Holds the reply's "datetime" value as a string, or "0" when the reply has none;
    /// beGetDateTime becomes true only in the first case.
    /// </summary>
    public string dataTime;
    [System.NonSerialized]
    public bool beGetDateTime = false;

    [System.NonSerialized]
    public bool beShowGift001 = false;

    [System.NonSerialized]
    public bool ShowBtUI = false;//是否展示

    [System.NonSerialized]
    public bool bePopRole = false;
    //是否加载大金币弹框
    [System.NonSerialized]
    public bool ShowBigGold = false;
    //随机控制
    [System.NonSerialized]
    public bool RandomControl = false;

    /// <summary>
    /// 是否为4399包
    /// </summary>
    [System.NonSerialized]
    public bool is4399 = false;

    [System.NonSerialized]
    public bool beStationBuy = false;

    [System.NonSerialized]
    public bool beRepairBtn = false;

    /// <summary>
    /// getPacksListBack only ever stores 0, 1 or 2 here; any other value, or a missing key, gives
    /// 0.
    /// </summary>
    [System.NonSerialized]
    //是否开通联通阅读（版号后期使用） 购买错误新增了一个选择项
    public int SmallBtUI = 0;

    [System.NonSerialized]
    public bool beGetBWC = false;

    [System.NonSerialized]
    public bool beLaborDay = false;



    [System.NonSerialized]
    //是否有限制作战
    public bool LimitPass = false;

    [System.NonSerialized]
    //是否展示车库礼包
    public bool ShowCarportGift = false;

    /// <summary>
    /// JudgeChannel needs an exact string match against one of these four, and GetChannelID maps
    /// the same four to enum values.
    /// </summary>
    string[] ChannelIDs = new string[] { "1000000", "2000000", "0002160", "0001582" };

    /// <summary>
    /// Null off Android; this is what the bridge methods test before calling into Java.
    /// </summary>
    AndroidJavaClass mJavaClass;

    /// <summary>
    /// Persisted in PlayerPrefs as 1 or 0 by updateNameBack and read back in Start.
    /// </summary>
    public static bool beUpdateNickName = false;
    /// <summary>
    /// Set only after a successful rename, and returned by getNickName when there is no Java class.
    /// </summary>
    static string NickName;//玩家昵称
    /// <summary>
    /// Assigned in Awake; static members such as GetNickName dereference it, so they need Awake to
    /// have run.
    /// </summary>
    public static AldeniaManager self;

    public static string packsListReply = "dddd";

    /// <summary>
    /// Runs after Awake, so on Android mJavaClass already exists when the packs list is requested.
    /// </summary>
    void Start()
    {
        getPacksList();
        beUpdateNickName = PlayerPrefs.GetInt("beUpdateNickName") != 0;
    }

    #region 获取并更改样式
    /// <summary>
    /// Off Android GetUserId returns "******", so the result is "玩家_******".
    /// </summary>
    public static string GetNickName()
    {
        return @"玩家_" + self.GetUserId();
    }
    #endregion

    /// <summary>
    /// Logs step 1 before anything else; Initialize is called last, so self is already set when it
    /// runs.
    /// </summary>
    void Awake()
    {
        StepLoggerManager.Instance.SendStep(1);

        self = this;

        DontDestroyOnLoad(this.gameObject);


        self.Initialize();
    }

    public AndroidJavaClass getCls()
    {
        return mJavaClass;
    }
    //初始化(需要在主工程的Activity调用完onCreate即初始化完毕之前调用)
    public void Initialize()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("Aldeniamanager Initialize");
            mJavaClass = new AndroidJavaClass("com.dorteza.gamecenter.sdk.offline.api.SdkAPI");

            // currentActivity is the running Unity activity; the using blocks release both local
            // Java references once initAPIT returns.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    mJavaClass.CallStatic("initAPIT", jo, appId, "");
                }
            }
        }
    }

    public void LoginQHSuccess()
    {
        Data.self.beLogin360 = true;
        // The menu panel or its button may not exist yet, so both are checked before hiding the
        // button.
        if (PanelMainMenu.self && PanelMainMenu.self.btn360TF)
        {
            PanelMainMenu.self.btn360TF.gameObject.SetActive(false);
        }
        Data.self.SetSaveData();
    }

    public void LoginAZSuccess()
    {
        Data.self.beLoginAniZhi = true;
        if (PanelMainMenu.self && PanelMainMenu.self.btnAniZhi)
        {
            PanelMainMenu.self.btnAniZhi.gameObject.SetActive(false);
        }

        Data.self.SetSaveData();
    }

    //获取渠道号
    string channelId = string.Empty;
    /// <summary>
    /// Caches the first non-empty answer; an empty answer is not cached and is asked for again on
    /// the next call, and off Android the result stays empty.
    /// </summary>
    public string getChannelID()
    {
        if (string.IsNullOrEmpty(channelId) && mJavaClass != null)
        {
            channelId = mJavaClass.CallStatic<string>("getChannelId");
        }

        return channelId;
    }

    //判断当前渠道
    public bool JudgeChannel()
    {
        channelId = getChannelID();
        if (string.IsNullOrEmpty(channelId))
        {
            return false;
        }

        for (int i = 0; i < ChannelIDs.Length; i++)
        {
            if (channelId != ChannelIDs[i])
            {
                continue;
            }

            return true;
        }
        return false;
    }

    //获取登陆成功后的用户ID
    public string GetUserId()
    {
        if (mJavaClass != null)
        {
            //获取用户ID
            return mJavaClass.CallStatic<string>("getUid");
        }
        else
        {
            return "******";
        }
    }

    //获得昵称
    public string getNickName()
    {
        if (mJavaClass != null)
        {
            string nickName = mJavaClass.CallStatic<string>("getNickNameT");
            Debug.Log(nickName);
            return nickName;
        }
        else {
            return NickName;
        }
    }

    /// <summary>
    /// Keeps the requested name in setNickName so updateNameBack can commit it. On the beInter path
    /// the reply is built locally with status 1, which updateNameBack treats as a success. With a
    /// bridge, the Java side gets "updateNameBack" as the reply target. Without one, a status 0
    /// reply takes the failure path.
    /// </summary>
    public void updateNickName(string nickName)
    {
        setNickName = nickName;
        if (InitSet.self.beInter)
        {
            updateNameBack("{\"status\":1,\"msg\":\"update failure.\"}");
        }
        else if (mJavaClass != null)
        {
            mJavaClass.CallStatic("updateNickNameT", nickName, "updateNameBack");
        }
        else
        {
            updateNameBack("{\"status\":0,\"msg\":\"update failure.\"}");
        }

    }
    /// <summary>
    /// Counts as success only when the reply text contains "status" and its value is not "0".
    /// Example: {"status":1} commits the name and saves both PlayerPrefs keys; {"status":0}, or a
    /// reply without "status", shows the failure tip. In every case an open PanelSetNickName is
    /// told the outcome.
    /// </summary>
    public void updateNameBack(string backStr)
    {
        if (backStr.Contains("status"))
        {
            JsonData jd = JsonMapper.ToObject(backStr);
            int status = (int)jd["status"];

            if (((IDictionary)jd).Contains("status") && jd["status"].ToString() != "0")
            {  //更新昵称成功
                beUpdateNickName = true;
                PlayerPrefs.SetInt("beUpdateNickName", beUpdateNickName ? 1 : 0);
                // setNickName still holds the name from the last updateNickName call, which is the
                // one being confirmed.
                NickName = setNickName;
                PlayerPrefs.SetString("NickName", NickName);


                if (PanelSetNickName.bePanelActive())
                {
                    PanelSetNickName.self.UpdateNickNameBack(true);
                }
            }
            else
            {
                UiMgr.self.panelShowTips.ShowWordTips("修改昵称失败");
                if (PanelSetNickName.bePanelActive())
                {
                    PanelSetNickName.self.UpdateNickNameBack(false);
                }
            }
        }
        else
        {
            UiMgr.self.panelShowTips.ShowWordTips("修改昵称失败");
            if (PanelSetNickName.bePanelActive())
            {
                PanelSetNickName.self.UpdateNickNameBack(false);
            }
        }
    }

    private string callBackStr;
    /// <summary>
    /// The pending name between updateNickName and updateNameBack.
    /// </summary>
    private string setNickName;
    //触发客服
    public void ShowKeFu()
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("showKefu");//打开客服中心
        }
    }

    //获取激活码 激活道具
    public void getCdKey(string cdkey)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getCDKeyT", cdkey, "getCdkeyBack");
        }
        else
        {
            PanelMainMenu.self.cdKeyPanel.closePanel();
        }
        PanelMainMenu.self.cdKeyPanel.closePanel();
    }

    /// <summary>
    /// Only a status of exactly 1 grants anything. Example: data ["1_5_100","2_8_1"] grants only
    /// the first entry, because only entries whose first '_' field is "1" reach addData.
    /// </summary>
    public void addUserItem(string value)
    {
        JsonData jd = JsonMapper.ToObject(value);
        int status = (int)jd["status"];

        if (status == 1)
        {
            JsonData datas = jd["data"];
            for (int i = 0; i < datas.Count; i++)
            {
                string data = datas[i].ToString();
                string[] d = data.Split('_');
                if (d[0] == "1")
                {
                    addData(d);
                }
            }
        }
    }

    //下载获取鸟币，用来支付的过程回调
    public void discount(string value)
    {
        JsonData jd = JsonMapper.ToObject(value);
        int status = (int)jd["chargeId"];

        Payment.self.SetBuy(status, delegate()
        {

            string data = jd["data"].ToString();
            string[] datas = data.Split(',');
            foreach (string str in datas)
            {
                string[] d = str.Split('_');
                if (d[0] == "1")
                {
                    addData(d);
                }
            }

            ChargeLog log = new ChargeLog(status, 0);
            Logment.self.setCharge(log);

        });
    }


    //兑换码成功或失败
    public void getCdkeyBack(string backStr)
    {
        if (backStr.Contains("status"))
        {
            JsonData jd = JsonMapper.ToObject(backStr);
            if (((IDictionary)jd).Contains("status"))
            {
                int status = (int)jd["status"];
                if (status == 1)
                {
                    string backMes = "恭喜您获得";
                    JsonData datas = jd["data"];
                    for (int i = 0; i < datas.Count; i++)
                    {
                        string data = datas[i].ToString();
                        string[] d = data.Split('_');
                        if (d[0] == "1" || d[0] == "3")
                        {
                            backMes += addData(d);
                            if (i < datas.Count - 1)
                            {
                                backMes += ",";
                            }
                        }
                    }
                    UiMgr.self.panelShowTips.ShowWordTips(backMes);
                    // Returning here keeps the error tip below from also being shown.
                    return;
                }
            }

        }

        UiMgr.self.panelShowTips.ShowWordTips("兑换码错误！");
    }

    /// <summary>
    /// Returns the text from ShowKeyAchieve; only getCdkeyBack uses it, and the other callers
    /// discard it.
    /// </summary>
    string addData(string[] data)
    {
        return Data.self.ShowKeyAchieve(data);
    }
    //获取渠道限制数据
    public void getPacksList()
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getPacksListT", "getPacksListBack");
        }
    }

    public void getPacksListBack(string backStr)
    {
        // The raw reply is kept in the static packsListReply even when empty, so it can be read
        // after the call.
        packsListReply = backStr;
        if (string.IsNullOrEmpty(backStr))
        {
            return;
        }

        // The settings are read from the "param" object. Most flags become true only when their
        // key is present and its value is not "0", so a missing key turns them off. bePopTwice and
        // ShowLoginVIP instead default to true. Example: {"param":{"ShowBtUI":1,"bePopTwice":"0"}}
        // gives ShowBtUI true, bePopTwice false, ShowLoginVIP true, SmallBtUI 0, dataTime "0" and
        // every other flag false.
        JsonData jd = JsonMapper.ToObject(backStr);
        JsonData backData = jd["param"];
        MonoBehaviour.print(backData.ToString());

        // Comparing ToString() to "0" treats a numeric 0 and a string "0" the same way.
        if (((IDictionary)backData).Contains("ShowBtUI") && (backData["ShowBtUI"].ToString() != "0"))
        {
            ShowBtUI = true;
        }
        else
        {
            ShowBtUI = false;
        }
        if (((IDictionary)backData).Contains("bePopTwice") && (backData["bePopTwice"].ToString() == "0"))
        {
            bePopTwice = false;
        }
        else
        {
            bePopTwice = true;
        }
        if (((IDictionary)backData).Contains("bePopRole") && (backData["bePopRole"].ToString() != "0"))
        {
            bePopRole = true;
        }
        else
        {
            bePopRole = false;
        }
        if (((IDictionary)backData).Contains("ShowBigGold") && (backData["ShowBigGold"].ToString() != "0"))
        {
            ShowBigGold = true;
        }
        else
        {
            ShowBigGold = false;
        }
        if (((IDictionary)backData).Contains("RandomControl") && (backData["RandomControl"].ToString() != "0"))
        {
            RandomControl = true;
        }
        else
        {
            RandomControl = false;
        }
        if (((IDictionary)backData).Contains("is4399") && (backData["is4399"].ToString() != "0"))
        {
            is4399 = true;
        }
        else
        {
            is4399 = false;
        }
        if (((IDictionary)backData).Contains("beStationBuy") && (backData["beStationBuy"].ToString() != "0"))
        {
            beStationBuy = true;
        }
        else
        {
            beStationBuy = false;
        }
        if (((IDictionary)backData).Contains("beRepairBtn") && (backData["beRepairBtn"].ToString() != "0"))
        {
            beRepairBtn = true;
        }
        else
        {
            beRepairBtn = false;
        }

        if (((IDictionary)backData).Contains("beLaborDay") && (backData["beLaborDay"].ToString() != "0"))
        {
            Debug.LogError("beLaborDay == " + backData["beLaborDay"].ToString());
            beLaborDay = true;
        }
        else
        {
            beLaborDay = false;
        }
        Debug.LogError("AldeniaManager.self.beLaborDay == " + AldeniaManager.self.beLaborDay);

        if (((IDictionary)backData).Contains("LimitPass") && (backData["LimitPass"].ToString() != "0"))
        {
            LimitPass = true;
        }
        else
        {
            LimitPass = false;
        }
        // Reset first so that only a present key with value "0" leaves it false; both a missing
        // key and any other value set it true.
        ShowLoginVIP = false;
        if (((IDictionary)backData).Contains("ShowLoginVIP"))
        {
            if (backData["ShowLoginVIP"].ToString() != "0")
            {
                ShowLoginVIP = true;
            }
        }
        else
        {
            ShowLoginVIP = true;
        }

        if (((IDictionary)backData).Contains("ShowCarportGift") && (backData["ShowCarportGift"].ToString() != "0"))
        {
            ShowCarportGift = true;
        }
        else
        {
            ShowCarportGift = false;
        }
        if (((IDictionary)backData).Contains("SmallBtUI"))
        {
            if (backData["SmallBtUI"].ToString().Equals("1"))
            {
                SmallBtUI = 1;
            }
            else if (backData["SmallBtUI"].ToString().Equals("2"))
            {
                SmallBtUI = 2;
            }
            else
            {
                SmallBtUI = 0;
            }
        }
        else
        {
            //开通联通阅读
            SmallBtUI = 0;
        }

        if (((IDictionary)backData).Contains("datetime"))
        {
            dataTime = backData["datetime"].ToString();
            beGetDateTime = true;
            // Data loaded the month card before this reply; its days count from the server date.
            PanelBuyMonth.SetReadData();
        }
        else
        {
            dataTime = "0";
        }

        // Passed on unparsed; when the key is missing, ShowGiftBox is not called at all.
        if (((IDictionary)backData).Contains("ShowGiftsbox"))
        {
            ShowGiftBox.self.GetShowGiftBoxData(backData["ShowGiftsbox"].ToString());
        }
    }

    //提交到服务器  0为昨日排行榜，1为今日排行榜，2为历史排行榜
    public void getAddRank(string type)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getAddRankT", type, "getRankBack");
        }
    }

    void getRankBack(string backStr)
    {
    }

    //上传排行榜数据
    public void setGameData(int score, int time, int distance, int deadRoadName, int otherScore, int baseScore)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("uploadRankDataT", "");
            mJavaClass.CallStatic("setGameScore", score);
            mJavaClass.CallStatic("setGameTime", time);
            mJavaClass.CallStatic("setGameDistance", distance);
            mJavaClass.CallStatic("setGameDeadRoadName", deadRoadName);
            mJavaClass.CallStatic("setGameOtherScore", otherScore);
            mJavaClass.CallStatic("setGameBaseScore", baseScore);
        }
    }

    //提交到服务器 参数比如 分数 晶石 装备个数等等
    public void setActivityUI(int score, int dayCharge, int totalPrice, int level, string prop)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("setPlayerScore", score);
            mJavaClass.CallStatic("setPlayerDayCharge", dayCharge);
            mJavaClass.CallStatic("setPlayerTotalPrice", totalPrice);
            mJavaClass.CallStatic("setPlayerLevel", level);
            mJavaClass.CallStatic("setPlayerDropCount", prop);

        }
    }

    //发送我可以接收推广活动
    public void getAcyivityUI()
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getAdPage");
        }
    }

    //四个活动列表 0列表页面 1大列表 2右上角 3 右下角
    public void showActivityPanel(int uiPos)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("showInitAdByPositionT", uiPos);
        }
    }
    // 邮件 <<<<<<*

    public void GetNeverReadMailNum()
    {
        PanelMainMenu.self.showEmailNum();
    }

    //跳转到邮件列表页
    public void SetShowMail()
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getMailPage");
        }
    }

    //获取邮件未读数量
    public int GetUnReadMailNum()
    {
        if (mJavaClass != null)
        {
            return mJavaClass.CallStatic<int>("getNeverReadMailNum");
        }
        else
        {
            return -1;
        }
    }


    /// <summary>
    /// 跳转到活动页
    /// </summary>
    /// <returns>The activity page.</returns>
    public bool GetActivityPage()
    {
        if (mJavaClass != null)
        {
            if (!mJavaClass.CallStatic<bool>("getActivityPage"))
            {
                UiMgr.self.panelShowTips.ShowWordTips("暂无活动，敬请期待！");
                return false;
            }
            else
            {
                return true;
            }

        }
        return false;
    }

    // 邮件  *>>>>>


    //邮件回调  给玩家发放邮件奖励
    public void giveUserReward(string value)
    {
        JsonData jd = JsonMapper.ToObject(value);
        int status = (int)jd["status"];

        if (status == 1)
        {
            JsonData datas = jd["data"];
            for (int i = 0; i < datas.Count; i++)
            {
                string data = datas[i].ToString();
                string[] d = data.Split('_');
                if (d[0] == "1")
                {
                    addData(d);
                }
            }
        }
    }

    /// <summary>
    /// Sets the flags from local facts in three stages: a branch on whether the channel is one of
    /// ChannelIDs, then the limit-pass and memory-card rules for CM cards, and last the InitSet
    /// overrides. Because the overrides run last, they win over everything before them.
    /// </summary>
    public void initPusePaymentData()
    {


        // For the listed channels most promotion flags are cleared, and the SIM type decides the
        // month-card and rating gifts.
        if (self.JudgeChannel())//先判断是不是特定渠道
        {
            ShowBtUI = false;
            bePopTwice = true;
            bePopRole = false;
            ShowBigGold = false;
            RandomControl = false;
            InitSet.self.BeDisappearLottery = true;
            is4399 = false;

            //ONE 64 1
            if (Payment.self.GetPcardType().Equals(PaymentSDK.CU) && getChannelID().Equals("2000000"))
            {
                PanelBuyMonth.BeShowBuyMonthGift = true;
            }
            else
            {
                PanelBuyMonth.BeShowBuyMonthGift = false;
            }
            //ONE 64 2
            if (Payment.self.GetPcardType().Equals(PaymentSDK.CM) && (getChannelID().Equals("1000000") || getChannelID().Equals("0001582")))
            {
                beShowGift001 = true;//评级界面
            }
            else
            {
                beShowGift001 = false;
            }
            //FOUR
            beStationBuy = false;
            beRepairBtn = false;
            beGetBWC = false;

            SmallBtUI = 0;

            //ONE 64 5
            ShowCarportGift = false;
        }
        else
        {
            Debug.LogError("手机卡 === " + Payment.self.GetPcardType());
            Debug.LogError("渠道号 === " + getChannelID());

            //ONE 64 1
            if (Payment.self.GetPcardType().Equals(PaymentSDK.CU) && !getChannelID().Equals("0000066") && !getChannelID().Equals("0002494") && !getChannelID().Equals("0001091"))
            {
                PanelBuyMonth.BeShowBuyMonthGift = true;
            }
            else
            {
                PanelBuyMonth.BeShowBuyMonthGift = false;
            }
            //ONE 64 2
            if (Payment.self.GetPcardType().Equals(PaymentSDK.CM))
            {
                beShowGift001 = true;
            }
            else
            {
                beShowGift001 = false;
            }

            //隐藏优惠界面
            if (getChannelID().Equals("0002275") || getChannelID().Equals("0001142"))
            {
                ShowBtUI = false;
            }

            //ONE 64 3
            if (Payment.self.GetBWC() && !getChannelID().Equals("0000699") && !getChannelID().Equals("0001062") && !getChannelID().Equals("0001142") && !getChannelID().Equals("0002275") && !getChannelID().Equals("0002427"))
            {
                beGetBWC = true;
            }
        }

        LimitPass = false;
        // Limit pass applies only to CM cards on channels other than the ones listed, and only for
        // users who are not billing users.
        if (Payment.self.GetPcardType().Equals(PaymentSDK.CM) && getChannelID() != "2000000" && getChannelID() != "0002160" && getChannelID() != "0001142" && getChannelID() != "0001062" && getChannelID() != "0002427" && getChannelID() != "1000000" && getChannelID() != "0001582" && !Payment.beBillingUsers)
        {
            if (InitSet.self.beShowLimitBox)
            {
                LimitPass = true;
            }

            Payment.beNeedMemoryCard = PlayerPrefs.GetInt("beNeedMemoryCard") != 0;
            //是否需要开通连续包月
            if (!Payment.beBillingUsers && Data.self.savePassChapterI + 1 <= 0)
            {
                Payment.beNeedMemoryCard = true;
                PlayerPrefs.SetInt("beNeedMemoryCard", Payment.beNeedMemoryCard ? 1 : 0);
            }
            //是否需要开启限制作战
            if (Data.self.savePassChapterI + 2 > 1 && !Payment.beNeedMemoryCard)
            {
                LimitPass = false;
            }
        }
        else
        {
            LimitPass = false;
            Payment.beNeedMemoryCard = false;
        }
        if (getChannelID() == "2000000")
        {
            ShowLoginVIP = false;
        }

        // A forced-payment setting turns every promotion flag on, regardless of the channel logic
        // above.
        if (InitSet.self.popUpPayment)
        {
            ShowBtUI = true;
            bePopTwice = true;
            bePopRole = true;
            ShowBigGold = true;
            //判断是否购买月卡
            PanelBuyMonth.BeShowBuyMonthGift = true;
            RandomControl = true;
            is4399 = true;
            beShowGift001 = true;
            beStationBuy = true;
            beRepairBtn = true;
            ShowCarportGift = true;
        }
        if (InitSet.self.beShowLabourDay)
        {
            beLaborDay = true;
        }

        if (InitSet.self.beTestBWC)
        {
            beGetBWC = true;
        }

        // Checked after beTestBWC, so when both are set the feature ends up off.
        if (InitSet.self.beCloseBWC)
        {
            beGetBWC = false;
        }

        // Only the V_4399 build and the enum's default value keep is4399 as set above; any other
        // build channel clears it.
        if (InitSet.self.buildChannel != BuildChannnel.V_4399 && InitSet.self.buildChannel != default(BuildChannnel))
        {
            is4399 = false;
        }

    }

    //获取4399签到界面
    public void Get4399SignPage()
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getSignPage");
        }
    }

    /// <summary>
    /// Any ID other than the four listed, including the empty ID returned off Android, maps to 通用.
    /// </summary>
    public ChannelID GetChannelID()
    {
        string channelId = getChannelID();
        if (channelId.Equals("1000000"))
        {
            return ChannelID.移动;
        }
        else if (channelId.Equals("0002160"))
        {
            return ChannelID.电信;
        }
        else if (channelId.Equals("2000000"))
        {
            return ChannelID.联通;
        }
        else if (channelId.Equals("0001582"))
        {
            return ChannelID.移动MM;
        }
        else
        {
            return ChannelID.通用;
        }
    }
}
