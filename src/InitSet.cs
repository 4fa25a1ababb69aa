/*
 * Holds inspector-set switches for testing and build variants in a persistent singleton reached
 * through InitSet.self. Awake registers the instance. Start acts on two switches: it requests gift
 * box data when showGift is set and wipes all PlayerPrefs when beClearAllData is set.
 */
using UnityEngine;

public class InitSet : MonoBehaviour
{
    public static InitSet self;
    [CNName("清除存档")]
    public bool beClearAllData;
    [CNName("屏蔽教学")]
    public bool beCancleTeach;
    [CNName("屏蔽对话")]
    public bool beCancleDialog;
    [CNName("任意关可玩")]
    public bool passAllChapter;
    [CNName("设置解锁关卡")]
    public bool setChapter;
    [KV.VisibilityWithBool("setChapter", true)]
    public int setChapterI;
    [CNName("测试服务器开关")]
    public bool popUpPayment;
    [CNName("屏蔽试用角色")]
    public bool beUnTryRole;

    [CNName("测试弹特殊礼包")]
    public bool showGift;
    [KV.VisibilityWithBool("showGift", true)]
    public string showGiftStr;

    [CNName("屏蔽寻宝")]
    public bool BeDisappearLottery;
    [CNName("屏蔽0.01元计费")]
    public bool beDisappear001;

    [CNName("抽奖限制次数")]
    public int LimitLuckNum;

    [CNName("屏蔽无尽模式")]
    public bool beDisappearEndLess;

    [CNName("特殊礼包模式")]
    public bool beTestBWC;

    [CNName("全部屏蔽特殊礼包模式-打包后无特殊礼包模式")]
    public bool beCloseBWC;

    [CNName("测试商店特殊礼包模式")]
    public bool beTestGiftInShop;

    [CNName("开启五一劳动节模式")]
    public bool beShowLabourDay;

    [CNName("测试移动硬卡")]
    public bool beShowLimitBox;

    public bool showLog;
    public bool closeLogPage;

    //渠道包
    public BuildChannnel buildChannel;

    public VersionType versionType;

    public string[] versionName;


    [CNName("测试联网")]
    public bool beInter;
    [CNName("测试对战排行榜奖励领取")]
    public bool beTestRankReward;

    private void Awake()
    {
        self = this;
        // Kept across scene loads, so the switches stay readable after the boot scene is gone.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (self.showGift)
        {
            ShowGiftBox.self.GetShowGiftBoxData(self.showGiftStr);
        }

        // While this switch is on, every start deletes all saved preferences. That includes the
        // beShowAnimation flag the boot loaders read, so the intro plays again.
        if (self.beClearAllData)
            PlayerPrefs.DeleteAll();
    }
}
