/*
 * Main menu panel, which runs once MainMenuInitAni reports the intro over. Update then opens
 * PanelBanHao once and waits for beShowBanHaoBack. After that it runs the one-time post-intro
 * steps: the offline reward or seven-day login popup, the activity page, and step log 5. It also
 * repeatedly runs the start animation and queues at most one login-close gift box per open. Awake
 * and Start set up buttons per version type and build channel. openPanel and exitPanel show and
 * hide the panel by moving it, and they push or pop a back-key exit action on UiMgr.PanelAction.
 * The button handlers forward to other panels and services.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PanelMainMenu : MonoBehaviour
{
    private const string panelName = "PanelMainMenu";
    public static PanelMainMenu self;
    public Transform startAniTF;
    public UnityEngine.UI.Text ID;
    public Transform emailNumTF;
    public UnityEngine.UI.Text emailnum;
    public CDKeyPanel cdKeyPanel;
    public MainMenuInitAni initAni;
    public Transform btnLottery;
    public Transform btn360TF;
    public Transform btnAniZhi;
    public Transform btn4399;
    /// <summary>
    /// 检查登入
    /// </summary>
    bool checkLogin;
    [System.NonSerialized]
    public bool canClick;
    Vector3 initPos;
    public Transform JiXanTF;

    public Transform XuanDouTF;
    /// <summary>
    /// 检查跳出特殊礼包
    /// </summary>
    bool checkShowSpeicalGift;
    [System.NonSerialized]
    public bool beShowBanHao;//是否打开了 版号界面
    /// <summary>
    /// Update does nothing after the PanelBanHao step until this is true. Nothing in this class
    /// sets it true.
    /// </summary>
    [System.NonSerialized]
    public bool beShowBanHaoBack;
    /// <summary>
    /// True only when the cached instance exists and its object is active.
    /// </summary>
    public static bool bePanelActive()
    {
        if (PanelMainMenu.self == null || !PanelMainMenu.self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }
    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform tf = UiMgr.self.GetPanel(PanelMainMenu.panelName);
            self = tf.GetComponent<PanelMainMenu>();
        }
        self.openPanel();
    }
    void Awake()
    {
        // The on-screen position. exitPanel moves the panel 1000 units to the right and openPanel
        // moves it back, so the panel stays active while off screen.
        initPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        self = this;
        // The version type picks which of the two extra entries is visible. Any other value leaves
        // both as they are in the scene.
        if (InitSet.self.versionType == VersionType.Nomal)
        {
            JiXanTF.gameObject.SetActive(false);
            XuanDouTF.gameObject.SetActive(false);
        } else if (InitSet.self.versionType == VersionType.JiZhan)
        {
            JiXanTF.gameObject.SetActive(true);
            XuanDouTF.gameObject.SetActive(false);
        }else if(InitSet.self.versionType == VersionType.XuanDou)
        {
            JiXanTF.gameObject.SetActive(false);
            XuanDouTF.gameObject.SetActive(true);
        }
        beShowBanHao = false;
        beShowBanHaoBack = false;
        //打开启动业务
        SDKManager.instance.OpenScreenAdvertisement(2);
    }
    void Start()
    {
        Debug.Log("InitSet.self.buildChannel==="+InitSet.self.buildChannel);
        if (Payment.self.GetIsHavaInternet())
        {
            Payment.self.InitOperator();
        }
        AldeniaManager.self.initPusePaymentData();
        // The 360 login button shows only on that channel, when its SDK object exists and the
        // player has not logged in through it. The AnZhi button below follows the same pattern.
        if (InitSet.self.buildChannel==BuildChannnel.QH_360&&SanLiuLing.self&&!Data.self.beLogin360)
        {
            btn360TF.gameObject.SetActive(true);
        }
        else
        {
            btn360TF.gameObject.SetActive(false);
        }
        if (InitSet.self.buildChannel == BuildChannnel.安智 && AnZhi.self && !Data.self.beLoginAniZhi)
        {
            btnAniZhi.gameObject.SetActive(true);
        }
        else
        {
            btnAniZhi.gameObject.SetActive(false);
        }
        if (InitSet.self.buildChannel == BuildChannnel.V_4399)
        {
            if (AldeniaManager.self.is4399)
            {
                btn4399.gameObject.SetActive(true);
            }
            else
            {
                btn4399.gameObject.SetActive(false);
            }
        }
        else 
        {
            btn4399.gameObject.SetActive(false);
        }
        StepLoggerManager.Instance.SendStep(4);
        BattleModeManager.Instance.InitManager();
    }
    void OnEnable()
    {

        // The lottery button is hidden when disabled globally. Otherwise it shows when either
        // RandomControl or popUpPayment is on.
        if (InitSet.self.BeDisappearLottery)
        {
            btnLottery.gameObject.SetActive(false);
        }
        else
        {
            if (AldeniaManager.self.RandomControl || InitSet.self.popUpPayment)
            {
                btnLottery.gameObject.SetActive(true);
            }
            else
            {
                btnLottery.gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        // PanelBanHao is opened once, on the first frame after the intro ends.
        if (initAni.initAniOver && !beShowBanHao)
        {
            beShowBanHao = true;
            PanelBanHao.OpenPanel();
        }
        if (beShowBanHaoBack == false) return;
        if (initAni.initAniOver && !checkLogin)//开始动画播放完
        {
            checkLogin = true;
            // With no internet, the offline reward panel opens, and it moves on to the seven-day
            // login when closed. When online, a shown seven-day login counts as the popup. Either
            // way the flag stops the gift box from opening on top.
            if (!Payment.self.GetIsHavaInternet())
            {
                PanelOnlineReward.OpenPanel();
                checkShowSpeicalGift = true;
            }
            else if (PanelSevenLogin.showSevenLogin())
            {
                checkShowSpeicalGift = true;
            }
            showAdPage();
            StepLoggerManager.Instance.SendStep(5);
        }
        // This runs every frame after the intro. Because showStartAni guards itself, the start
        // animation cycles: 2 s shown, 2 s pause, then again.
        if (initAni.initAniOver)//开始动画播放完
        {
            showStartAni();
            if (!checkShowSpeicalGift)
            {
                checkShowSpeicalGift = true;
                // The gift box is queued only if no popup appeared. openPanel resets the flag, so
                // this happens at most once per open.
                ShowGiftBox.self.beShowGiftBox(GiftBoxPathEnum.Path_LoginClose);
            }
        }
    }
    /// <summary>
    /// 退出
    /// </summary> 
    public void BtnExit()
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        LogPageManager.Instance.Flush();
        Payment.self.ExitGame();
    }

    public void openPanel()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        transform.position = new Vector3(initPos.x, initPos.y, initPos.z);
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_logo);
        initMainMenu();
        // The reset comes after initMainMenu, so the next intro-over frame can queue the gift box
        // again.
        checkShowSpeicalGift = false;
    }

    public void exitPanel()
    {
        transform.position = new Vector3(initPos.x + 1000, initPos.y, initPos.z);
        // This pairs with the Add in initMainMenu, but it removes whatever entry is last in
        // PanelAction.
        if (UiMgr.self.PanelAction.Count >= 1) UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
    }

    public void initMainMenu()
    {
        // While the main menu is open, the back key runs BtnExit. exitPanel pops this entry.
        UiMgr.self.PanelAction.Add(() =>
        {
            BtnExit();
        });
        ID.text = "玩家编号：" + AldeniaManager.self.GetUserId();
        showEmailNum();
        // Clearing the guard lets the start animation run again after a reopen.
        beShowStartAni = false;
    }

    public void showEmailNum()
    {
        int num = AldeniaManager.self.GetUnReadMailNum();
        if (num > 0)
        {
            emailnum.text = num.ToString();
            emailNumTF.gameObject.SetActive(true);
        }
        else
        {
            emailNumTF.gameObject.SetActive(false);
        }
    }

    public void showAdPage()
    {
        AldeniaManager.self.setActivityUI(0, ((int)Data.self.saveDayPayRmbNum),
         (int)Data.self.saveAllPayRmbNum, Data.self.savePassChapterI + 1, Data.self.GetPlayerHasItems(true));
        AldeniaManager.self.getAcyivityUI();
    }

    bool beShowStartAni;
    void showStartAni()
    {
        // While a cycle (2 s shown plus a 2 s pause) is in progress, repeated calls from Update
        // return here.
        if (beShowStartAni == true) return;
        beShowStartAni = true;
        startAniTF.gameObject.SetActive(true);
        StartCoroutine(showStartAniDelay());
    }

    IEnumerator showStartAniDelay()
    {
        yield return new WaitForSeconds(2f);
        startAniTF.gameObject.SetActive(false);
        StartCoroutine(canShowStartAni());
    }
    IEnumerator canShowStartAni()
    {
        yield return new WaitForSeconds(2f);
        beShowStartAni = false;
    }
    //------------------------------------------------------
    public void BtnStart()
    {
        PageLog page = new PageLog(PageEnum.Page_Btn, "开始", LogmentPathEnum.Path_SelectTank);
        Logment.self.setPageGoto(page);
        // The main menu moves off screen and drops its back action before the tank selection panel
        // opens.
        exitPanel();
        PanelSelectTank.OpenPanel(false, false, false);
    }

    public void BtnOption()
    {
        PanelGameOption.OpenPanel();
    }
    public void BtnLogin()
    {
        PanelSevenLogin.OpenPanel();
    }
    public void BtnActivity()
    {
        AldeniaManager.self.setActivityUI(0, ((int)Data.self.saveDayPayRmbNum),
         (int)Data.self.saveAllPayRmbNum, Data.self.savePassChapterI + 1, Data.self.GetPlayerHasItems(true));
        AldeniaManager.self.GetActivityPage();
    }
    public void BtnService()
    {
        AldeniaManager.self.ShowKeFu();
    }

    public void BtnCDKey()
    {
        cdKeyPanel.gameObject.SetActive(true);
    }

    public void BtnEmail()
    {
        AldeniaManager.self.setActivityUI(0, ((int)Data.self.saveDayPayRmbNum),
         (int)Data.self.saveAllPayRmbNum, Data.self.savePassChapterI + 1, Data.self.GetPlayerHasItems(true));
        AldeniaManager.self.SetShowMail();
    }
}
