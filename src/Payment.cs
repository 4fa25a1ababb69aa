/*
 * Bridges the game to an Android Java payment class. PaymentSDK is a lazily created singleton that
 * wraps static calls on that class, and many of those calls pass the current Unity activity.
 * Payment is a persistent MonoBehaviour that the rest of the game calls. A purchase starts in
 * SetBuy or SetBigBuy, which store the callbacks and the charge index, mark a payment in progress
 * and call doCharge; the outcome arrives later as a string in handleResult. Off Android, purchases
 * succeed at once and the query methods return fixed fallback values.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// handleResult compares the callback string only against CHARGE_SUCCESS, so any other string,
/// CHARGE_FAILED included, takes the failure path.
/// </summary>
public class PaymentResultCode
{
    //计费接口返回结果

    public const int PAYMENT_SUCCESS = 1,  //计费成功
                    PAYMENT_FAILED = 2,    //计费失败
                    PAYMENT_NORESULT = -1;  //计费结果未知 
    public const string CHARGE_SUCCESS = "1",//计费 成功
                        CHARGE_FAILED = "2";//计费     失败
}

/// <summary>
/// Every instance method except initPaymentSDK uses mJavaClass, which is only assigned in
/// initPaymentSDK. That method must therefore run first, or those calls throw a
/// NullReferenceException; Payment.Awake runs it on Android.
/// </summary>
public class PaymentSDK
{
    private static PaymentSDK mInstance;
    private AndroidJavaClass mJavaClass;
    /// <summary>
    /// NOSIM is the value Payment.GetPcardType returns off Android.
    /// </summary>
    public static string CM = "CM", CT = "CT", CU = "CU" ,NOSIM="NOSIM";
    /// <summary>
    /// Set to true before the Java class is created, so any later initPaymentSDK call only logs and
    /// returns.
    /// </summary>
    private bool isCreated;
    private PaymentSDK() { }

    public static PaymentSDK getInstance
    {
        get
        {
            // Creates the single instance on first access; the private constructor stops other
            // code from making more.
            if (mInstance == null)
            {
                mInstance = new PaymentSDK();
            }
            return mInstance;
        }
    }

    public void initPaymentSDK()
    {
        if (isCreated)
        {
            Debug.Log("already created");
            return;
        }
        //注意：此处必须用AndroidJavaClass的方式，因为AndroidJavaObject之前会先调用默认构造函数，而com.dorteza.PaymentSdkV2.PaymentJoy无默认构造函数，会抛出异常，导致无法创建该类 PaymentJoy的对象
        isCreated = true;
        mJavaClass = new AndroidJavaClass("com.dorteza.PaymentSdkV2.PaymentJoy");
        // onCreate receives the activity Unity currently hosts, read from UnityPlayer's static
        // currentActivity field. The using blocks release the Java references once the call
        // returns.
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mJavaClass.CallStatic("onCreate", currentActivity);
            }
        }

    }
    public void doCharge(int chargeIndex)
    {
        // Returns with no result; Payment learns the outcome when handleResult is called.
        mJavaClass.CallStatic("doCharge", chargeIndex);
    }
    /// <summary>
    /// Same as doCharge(int), but it also passes a channel string; Payment.SetBigBuy uses this
    /// overload.
    /// </summary>
    public void doCharge(int chargeIndex,string channel)
    {
        mJavaClass.CallStatic("doCharge", chargeIndex,channel);
    }
    public int getResult(int chargeIndex)
    {
        return mJavaClass.CallStatic<int>("getResult", chargeIndex);
    }
    public void exitGame()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mJavaClass.CallStatic("exitGame", currentActivity);
            }
        }
    }


    public bool haveMoreGame()
    {
        return mJavaClass.CallStatic<bool>("haveMoreGame");
    }

    public void pause()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mJavaClass.CallStatic("pause", currentActivity);
            }
        }
    }
    public void startMoreGame()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mJavaClass.CallStatic("startMoreGame", currentActivity);
            }
        }
    }
    public bool isMusic()
    {
        // The Java method name, isMusicon, differs from this wrapper's name.
        return mJavaClass.CallStatic<bool>("isMusicon");
    }
    public void setHandleName(string name)
    {
        mJavaClass.CallStatic("setHandleName", name);
    }
    public bool isHavaInternet()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The Java method name starts with a capital I.
                return mJavaClass.CallStatic<bool>("IsHaveInternet",currentActivity);
            }
        }
    }

    public bool isCT()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return mJavaClass.CallStatic<bool>("isCT");
            }
        }
    }
    public bool isCMuser()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return mJavaClass.CallStatic<bool>("isCMuser");
            }
        }
    }
    public string GetPcardType()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return mJavaClass.CallStatic<string>("getPcardType", currentActivity);
            }
        }
    }
    
    public void initOperator()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mJavaClass.CallStatic("initOperator", currentActivity);
            }
        }
    }
    
    public void setMobileNet()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The second argument is always true; this wrapper has no way to pass false.
                mJavaClass.CallStatic("setMobileNet", currentActivity,true);
            }
        }
    }
    public string GetPayType()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return mJavaClass.CallStatic<string>("getPayType");
            }
        }
    }
    //getBwc
    public bool GetBWC()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return mJavaClass.CallStatic<bool>("getBwc");
            }
        }
    }
}
/// <summary>
/// Only one purchase runs at a time. isPaying makes every SetBuy and SetBigBuy call return early
/// until handleResult or the PayingDelay coroutine clears the flag.
/// </summary>
public class Payment : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one that static callers reach.
    /// </summary>
    public static Payment self;
    /// <summary>
    /// True once any charge has succeeded. It is stored in PlayerPrefs as 1 or 0 and read back in
    /// Awake.
    /// </summary>
    public static bool beBillingUsers;
    /// <summary>
    /// Cleared and written to PlayerPrefs on each successful charge.
    /// </summary>
    public static bool beNeedMemoryCard;
    /// <summary>
    /// Each purchase call replaces these callbacks, so handleResult only ever runs the callbacks of
    /// the latest purchase.
    /// </summary>
    System.Action paySucceedAction;
    System.Action payLoseAction;
    [System.NonSerialized]
    public bool isPaying;
    /// <summary>
    /// Charge index of the latest purchase; handleResult uses it to look up the price for the spend
    /// totals.
    /// </summary>
    int payPointI;
    void Awake()
    {
        self = this;
        // Keeps this object and its pending callbacks alive across scene loads.
        DontDestroyOnLoad(gameObject);
        if (Application.platform == RuntimePlatform.Android)
        {
            PaymentSDK.getInstance.initPaymentSDK();
            PaymentSDK.getInstance.setHandleName("JavaInterface");//设置计费回调方法所在类名，此处为当前场景脚本的类名
        }

        // Any stored value other than 0 counts as a billing user. A missing key defaults to 0,
        // which reads as false.
        beBillingUsers = PlayerPrefs.GetInt("beBillingUsers", 0) == 0 ? false : true;
    }

    /// <summary>
    /// Clears isPaying first so a new purchase can start right away. On success it updates the
    /// daily and lifetime spend and runs the success callback. Any other result closes the purchase
    /// panel, resets the lottery text and runs the lose callback, which is null after SetBigBuy or
    /// the two-argument SetBuy.
    /// </summary>
    public void handleResult(string result)
    {
        if (InitSet.self.showLog)
            print("计费回调  resule == " + result);

        isPaying = false;

        if (result == PaymentResultCode.CHARGE_SUCCESS)
        {
            // Daily total keyed by day of year. With a price of 6 and a last pay on day 100: a
            // charge on day 100 adds 6 to the total, while a charge on day 101 sets the day to 101
            // and resets the total to 6.
            if(Data.self.saveLastPayDayOfYear==System.DateTime.Now.DayOfYear)
            {
                // The cast truncates the price, so a price of 0.5 adds 0.
                Data.self.saveDayPayRmbNum += (int)GetRmb(payPointI);
            }
            else
            {
                Data.self.saveLastPayDayOfYear = System.DateTime.Now.DayOfYear;
                Data.self.saveDayPayRmbNum = (int)GetRmb(payPointI);
            }

            Data.self.saveAllPayRmbNum += (int)GetRmb(payPointI);
            // The callback runs before beBillingUsers is set, so it still sees the previous value.
            if (paySucceedAction != null)
                paySucceedAction();
            beBillingUsers = true;
            PlayerPrefs.SetInt("beBillingUsers", beBillingUsers ? 1 : 0);


            #region 优化计费体验 
            AldeniaManager.self. LimitPass=false;
            beNeedMemoryCard = false;
            PlayerPrefs.SetInt("beNeedMemoryCard", beNeedMemoryCard ? 1 : 0);
            #endregion
        }
        else
        {
            #region 如果计费失败或取消则关闭购买界面
            if (PanelRMBTips.bePanelActive())
            {
                PanelRMBTips.self.BtnBack();
            }
            #endregion

            #region 如果计费失败或取消重置转盘界面小字
            PanelLotteryModule.SetPaymentFailLottery();
            #endregion

            if (payLoseAction != null)//如果付费失败回调不为空
            {
                payLoseAction();
            }
        }


    }
    /// <summary>
    /// The parameter hides the field of the same name; callers pass the field. An index missing
    /// from DicData gives 0, which leaves the totals unchanged.
    /// </summary>
    float GetRmb(int payPointI)
    {
        if (PaymentData.self.DicData.ContainsKey(payPointI))
        {
            return PaymentData.self.DicData[payPointI].Price;
        }
        return 0;
    }

    /// <summary>
    /// On Android it stores the callbacks and the index, marks the payment in progress and starts
    /// the charge. Elsewhere it calls succeedAction at once, without touching the spend totals or
    /// beBillingUsers.
    /// </summary>
    public void SetBuy(int index, System.Action succeedAction)
    {
        if (isPaying)
            return;

        if (Application.platform == RuntimePlatform.Android)
        {
            paySucceedAction = succeedAction;
            // Cleared so that a failure callback from an earlier purchase is not run for this one.
            payLoseAction = null;

            SetPaying();
            // Set before doCharge so the index is in place when handleResult reads it.
            payPointI = index;
            PaymentSDK.getInstance.doCharge(index);
        }
        else
        {
            succeedAction();
        }
    }
    /// <summary>
    /// Same flow as the two-argument SetBuy, but it passes a channel string to the charge call.
    /// </summary>
    public void SetBigBuy(int index, string channel,System.Action succeedAction)
    {
        if (isPaying)
            return;

        if (Application.platform == RuntimePlatform.Android)
        {
            paySucceedAction = succeedAction;
            payLoseAction = null;

            SetPaying();
            payPointI = index;
            PaymentSDK.getInstance.doCharge(index, channel);
        }
        else
        {
            succeedAction();
        }
    }
    /// <summary>
    /// Same as the two-argument SetBuy, but it keeps loseAction for the failure path of
    /// handleResult.
    /// </summary>
    public void SetBuy(int index, System.Action succeedAction, System.Action loseAction)
    {
        if (isPaying)
            return;

        if (Application.platform == RuntimePlatform.Android)
        {
            paySucceedAction = succeedAction;
            payLoseAction = loseAction;

            SetPaying();
            payPointI = index;
            PaymentSDK.getInstance.doCharge(index);
        }
        else
        {
            // Off Android, loseAction is never called.
            succeedAction();
        }
    }

    /// <summary>
    /// Saves and then reloads game data before asking the Java side to exit. Unlike the other
    /// wrappers, it creates its own Java class reference and has no platform check.
    /// </summary>
    public void ExitGame()
    {
        Data.self.SetSaveData();
        Data.self.SetLoadData();
        AndroidJavaClass mJavaClass = new AndroidJavaClass("com.dorteza.PaymentSdkV2.PaymentJoy");
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mJavaClass.CallStatic("exitGame", currentActivity);
            }
        }
    }

    public string GetAbout()
    {
        // Builds its own Java class reference and has no platform check, as ExitGame does.
        AndroidJavaClass mJavaClass = new AndroidJavaClass("com.dorteza.PaymentSdkV2.PaymentJoy");
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return mJavaClass.CallStatic<string>("getaboutstr");
            }
        }
    }


    public string GetHelp()
    {
        AndroidJavaClass mJavaClass = new AndroidJavaClass("com.dorteza.PaymentSdkV2.PaymentJoy");
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return mJavaClass.CallStatic<string>("gethelpstr");
            }
        }
    }

    /// <summary>
    /// Off Android the music setting defaults to on.
    /// </summary>
    public bool GetIsMusicOn()
    {
        if (Application.platform != RuntimePlatform.Android)
            return true;
        else
            return PaymentSDK.getInstance.isMusic();
    }

    public bool GetIsMoreGame()
    {
        if (Application.platform == RuntimePlatform.Android)
            return PaymentSDK.getInstance.haveMoreGame();
        else
            return false;
    }

    public void SetMoreGame()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Opens the other-games page only when the Java side reports that one is available.
            if (GetIsMoreGame())
                PaymentSDK.getInstance.startMoreGame();
        }
    }

    public bool GetIsHavaInternet()
    {
        // Off Android it falls back to InitSet.self.beInter.
        if (Application.platform == RuntimePlatform.Android)
            return PaymentSDK.getInstance.isHavaInternet();
        else
            return InitSet.self.beInter;
    }

    public void InitOperator()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            PaymentSDK.getInstance.initOperator();
        }
    }

    public void SetMobileNet()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            PaymentSDK.getInstance.setMobileNet();
        }
    }
    public string GetPayType()
    {
        if (Application.platform == RuntimePlatform.Android)
            return PaymentSDK.getInstance.GetPayType();
        else
            return "SMS";
    }
    public bool GetIsCT()
    {
        if (Application.platform == RuntimePlatform.Android)
            return PaymentSDK.getInstance.isCT();
        else
            return false;
    }
    public bool GetIsCMuser()
    {
        if (Application.platform == RuntimePlatform.Android)
            return PaymentSDK.getInstance.isCMuser();
        else
            return false;
    }
    public string GetPcardType()
    {
        if (Application.platform == RuntimePlatform.Android)
            return PaymentSDK.getInstance.GetPcardType();
        else
            return PaymentSDK.NOSIM;
    }

    /// <summary>
    /// Marks a payment in progress and starts a coroutine that clears the flag after
    /// Data.self.GameDelayTime(1f). If no callback ever arrives, purchases are blocked only for
    /// that wait, and the flag can clear before handleResult does.
    /// </summary>
    public void SetPaying()
    {
        isPaying = true;
        StartCoroutine(PayingDelay());
    }

    IEnumerator PayingDelay()
    {
        yield return Data.self.GameDelayTime(1f);
        isPaying = false;
    }
    public bool GetBWC()
    {
        if (Application.platform == RuntimePlatform.Android)
            return PaymentSDK.getInstance.GetBWC();
        else
            return false;
    }
}
