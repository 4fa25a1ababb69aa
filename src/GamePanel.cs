/*
 * Runs the in-level HUD. Each time the panel is enabled, it picks which sub-panels, skill buttons
 * and attack button to show for the current game mode and tutorial progress, resets per-run fields
 * on Data.self and starts the background music. Each frame, Update opens the start dialog once,
 * passes joystick and attack input to Player.self, counts down skill cooldowns into the fill
 * images, and runs the skill-tip and idle-hint markers. Each cooldown pair of lists holds a full
 * duration and a remaining time, and only index 0 of each is counted down, so GetSkillCD must fill
 * them before Update reads them.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GamePanel : MonoBehaviour
{
    /// <summary>
    /// Panel name passed to UiMgr.self.GetPanel when OpenPanel has no cached instance yet.
    /// </summary>
    const string panelName = "GamePanel";
    /// <summary>
    /// Singleton set in Awake and cleared in OnDestroy; the static helpers and other classes reach
    /// the HUD through it.
    /// </summary>
    public static GamePanel self;
    public GameObject nomalPanel;
    public GameObject flyShootPanel;
    public PanelBattlePlay battlePanel;
    public EventTrigger attackBtn;
    /// <summary>
    /// Seconds between sends of the attack-button state to the player; Update sends the held state
    /// only when tempAttackBtnCD has run down to zero.
    /// </summary>
    public float attackBtnCD = 1.0f;
    public Transform BossComePanel;
    //--------------主界面按键CD
    public Image[] playerSkillCDTmImage;
    //玩家跟随
    [NonSerialized]
    public List<float> playerSkillCD = new List<float>(3);
    /// <summary>
    /// Remaining cooldown in seconds per player skill, where 0 means ready; it is paired by index
    /// with playerSkillCD, which holds the full duration.
    /// </summary>
    [NonSerialized]
    public List<float> playerSkillIsInCD = new List<float>(3);
    //玩家轰炸机技能
    List<float> followCSkillCD = new List<float>(3);
    /// <summary>
    /// Remaining follower-skill cooldown; GetSkillCD adds one zero entry per follower skill.
    /// </summary>
    [NonSerialized]
    public List<float> followCSkillIsInCD = new List<float>(3);
    //跟随C轰炸机技能
    List<float> followCFlySkilCD = new List<float>(3);
    /// <summary>
    /// Remaining fly-skill cooldown; it is built from the same follower skill list as
    /// followCSkillIsInCD, so both start with the same durations but count down on their own.
    /// </summary>
    [NonSerialized]
    public List<float> followCFlyShillIsInCD = new List<float>(3);

    /// <summary>
    /// Index 0 is the player skill, 1 the follower skill, 2 the fly skill and 3 the transform skill
    /// shown during combination; ShowSkillCD pairs each with the same index in
    /// playerSkillCDTmImage.
    /// </summary>
    public Button[] playerSkillBtn;   //跟随塔和 飞行技能按钮

    public AudioClip BossComeAudio;

    /// <summary>
    /// True between AttackBtnDown and AttackBtnUp; Update passes it to
    /// Player.self.SetControlAttack.
    /// </summary>
    private bool isAttackBtnDown = false;
    private float tempAttackBtnCD = 0f;

    private float transformPlayerSkillCD = 0f;
    private float transformPlayerSkillIsInCD = 0f;
    public TaskShow taskShow;
    public Joystick joystick;
    public GameDoubleHit gameDoubleHit;
    public GoRight goRightAni;
    public BossHp bossHp;
    public Transform skillTipAni;
    public GameObject taskTopShow;//关卡进度UI
    public TipRewardRole tipRewardRole; //无尽模式奖励角色提示
    public GameObject pauseObj;//暂停按钮
    public CombinationLab combinationLab; //合体进度条
    public GameObject btnCombination; //合体按钮
    /// <summary>
    /// Cached in Awake; the tutorial tweens move this transform, and initBtnTransformPos is where
    /// they return it.
    /// </summary>
    private RectTransform btnCombinationTF;
    public GameObject btnCombinationBG;
    public RawImage transformSkillImg;  //变形合体技能icon
    public Texture[] transformSkillImgs;

    [NonSerialized]
    public bool beTeachFlySkill = false;   //是否教学过飞行技能
    [NonSerialized]
    public bool beTeachMove = false;      //是否教学过摇杆
    /// <summary>
    /// 初始面板位置 退出时让他回到原位
    /// </summary>
    private Vector3 initPos;
    /// <summary>
    /// 技能CD最低值
    /// </summary>
    private float minSkillCD;
    /// <summary>
    /// 主界面按钮CD赋值
    /// </summary>
    private float tempFillAmount = 0f;
    /// <summary>
    /// 进关卡剧情对话
    /// </summary>
    private bool beStoryDialog;
    //游戏通关动画(包括结算界面)
    [NonSerialized]
    public bool beGameWinAni = false;
    /// <summary>
    /// 技能教学
    /// </summary>
    private bool beShowSkillTipAni = false;   //是否开启
    /// <summary>
    /// Index into playerSkillBtn that the tip marker follows; -1 after the combination skill is
    /// used, so that the next ready state places the marker on button 3 again.
    /// </summary>
    private int tipSkillIndex = 0;           //哪个玩家技能
    /// <summary>
    /// Seconds left before setShowSkillTipAni picks the next button; it is set to 5 each time a
    /// button is chosen.
    /// </summary>
    private float showSkillTipAniTime = 0f;    //显示多少秒
    /// <summary>
    /// 免费教学
    /// </summary>
    private bool beShowFreeTeach = false;
    /// <summary>
    /// Seconds counted by showFreeTeach while the joystick is idle; the hint appears once this
    /// passes 5, and SetFreeTeachClose resets it.
    /// </summary>
    private float freeTeachDelayTime = 0f;
    /// <summary>
    /// 高级合体UI
    /// </summary>
    [NonSerialized]
    public bool beTeachBtnTransform = false;  //是否教学合体技能
    /// <summary>
    /// Read from PlayerPrefs in Awake and saved when the combination tutorial ends, so that
    /// tutorial runs once across sessions.
    /// </summary>
    private bool beHasTeachBtnTransform = false;   //是否玩家教学过了合体按钮
    private Vector3 initBtnTransformPos;//初次添加到Canvas位置
    #region 面板前置
    /// <summary>
    /// True only when the singleton exists and its own GameObject is active; the activity of its
    /// parents is not checked.
    /// </summary>
    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Looks the panel up through UiMgr only when no instance is cached, then activates it, which
    /// runs OnEnable.
    /// </summary>
    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform t = UiMgr.self.GetPanel(panelName);
            if (t)
                self = t.GetComponent<GamePanel>();
        }
        self.gameObject.SetActive(true);
    }
    /// <summary>
    /// Records the combination button's layout position before any tutorial tween shifts it, and
    /// reads the one-time tutorial flag.
    /// </summary>
    private void Awake()
    {
        self = this;

        btnCombinationTF = btnCombination.GetComponent<RectTransform>();
        initBtnTransformPos = btnCombinationTF.anchoredPosition3D;
        beHasTeachBtnTransform = PlayerPrefs.GetInt("beHasTeachBtnTransform", 0) == 1 ? true : false;
    }
    /// <summary>
    /// Rebuilds the HUD state for a new run each time the panel is shown. The GameMode.对战模式 branch
    /// hides the normal, task and pause UI and shows battlePanel. Every other mode shows the normal
    /// panel and sets button visibility from tutorial progress, chapter and mode.
    /// </summary>
    private void OnEnable()
    {
        if (Data.self.curGameMode == GameMode.对战模式)
        {
            flyShootPanel.gameObject.SetActive(false);
            nomalPanel.gameObject.SetActive(false);
            battlePanel.gameObject.SetActive(true);
            taskShow.gameObject.SetActive(false);
            attackBtn.gameObject.SetActive(false);
            taskTopShow.SetActive(false);
            pauseObj.SetActive(false);       
        }
        else
        {
            flyShootPanel.gameObject.SetActive(false);
            nomalPanel.gameObject.SetActive(true);
            battlePanel.gameObject.SetActive(false);
            taskShow.gameObject.SetActive(true);
            taskTopShow.SetActive(true);
            pauseObj.SetActive(true);

            // Rebuilds the cooldown lists, so the index-0 reads in ShowSkillCD depend on the
            // current player and follower each having at least one skill.
            GetSkillCD();
            //1、教学完开启、2、取消教学开启 、3、有关卡开启    //教学要先按技能才能出攻击键
            if (TeachMgr.self.CheckTeachOver(TeachEnum.Teach_Attack) || InitSet.self.beCancleTeach || Data.self.selectChapterI > 0 || Data.self.curGameMode == GameMode.无尽模式)
            {
                attackBtn.gameObject.SetActive(true);
                //1、教学完开启、2、取消教学开启 、3、有关卡开启   highLevelTranforme合体技  不开启
                if (Data.self.curPlayerI == 4 || Data.self.curPlayerI == 5 || Data.self.curPlayerI == 6)
                {
                    combinationLab.gameObject.SetActive(true);
                }
                else
                {
                    combinationLab.gameObject.SetActive(false);
                }
            }
            else
            {
                attackBtn.gameObject.SetActive(false);
                combinationLab.gameObject.SetActive(false);
            }

            beTeachBtnTransform = false;
            if (btnCombinationBG)
            {
                btnCombinationBG.SetActive(false);
            }
            // This overrides the combinationLab choice made above: the lab shows only when
            // CheckShowBtnCombination passes and the button tutorial is already done. Otherwise
            // setStartTaskAni starts the tutorial, which shows the lab itself.
            if (CheckShowBtnCombination() && beHasTeachBtnTransform)
            {
                combinationLab.gameObject.SetActive(true);
            }
            else
            {
                combinationLab.gameObject.SetActive(false);
            }


            // The player and follower skill buttons use the same unlock rule as the attack button,
            // but keyed to the Teach_Tank1_Skill tutorial. The fly (2) and transform (3) buttons
            // always start hidden; SetFlyPanel and BtnCombination show them.
            if (TeachMgr.self.CheckTeachOver(TeachEnum.Teach_Tank1_Skill) || InitSet.self.beCancleTeach || Data.self.selectChapterI > 0 || Data.self.curGameMode == GameMode.无尽模式)
            {
                playerSkillBtn[0].gameObject.SetActive(true);
                playerSkillBtn[1].gameObject.SetActive(true);
            }
            else
            {
                playerSkillBtn[0].gameObject.SetActive(false);
                playerSkillBtn[1].gameObject.SetActive(false);
            }
            playerSkillBtn[3].gameObject.SetActive(false);
            playerSkillBtn[2].gameObject.SetActive(false);
        }

        PlayerCombinationMgr.Instance.InitCombination();               //初始化进度

        BossComePanel.gameObject.SetActive(false);                     //BOSS将要来动画
        beGameWinAni = false;
        // -1 means no saved role; OnDisable restores a saved player or follower only when it
        // differs from the current one.
        Data.self.tryLastPlayerI = -1;
        Data.self.tryLastFollowCI = -1;
        SpecialEnemy.ShowShoesAudioNum = 0;                        //boss跟随声音

        // GameMode.对战模式 gets BossBgAudio; every other mode gets gameBgAudio.
        if (Data.self.curGameMode == GameMode.对战模式)
        {
            SoundEffectMgr.self.SetPlayBgAC(UiMgr.self.BossBgAudio);
        }
        else
        {
            SoundEffectMgr.self.SetPlayBgAC(UiMgr.self.gameBgAudio);
        }


        bossHp.gameObject.SetActive(false);

        Data.self.curReviveNum = 0;
        Data.self.passGameUseTime = 0;
        beTeachMove = false;

        skillTipAni.gameObject.SetActive(false);

        StoryDialogMgr.self.SetInit();                          //对话系统是否打过了                              
        // Blocks SetReleaseSkills, SetFollowCReleaseSkills, SetFlySkill, stopGame and
        // BtnCombination until it is cleared; within this panel, only the end of the combination
        // tutorial clears it.
        Data.self.beBtnDisable = true;
        beTeachFlySkill = false;
        // False makes the next Update record initPos and open the start dialog for the current
        // mode.
        beStoryDialog = false;
        Data.self.bePlayerShieldStartTime = false;

        Data.self.beGameRunning = true;

        if (Data.self.curGameMode == GameMode.无尽模式)
        {
            Data.self.EnterEndLessModelNum++;
        }
        Data.self.EndLessBossWave = 0;
        Data.self.endLessAttackEnemy = 0;
        Data.self.isEndLessReward = false;
    }
    /// <summary>
    /// Restores the player and follower saved in tryLastPlayerI and tryLastFollowCI when they
    /// differ from the current ones, then marks the run as stopped and sets the mode back to 普通模式.
    /// </summary>
    private void OnDisable()
    {
        if (Data.self.tryLastPlayerI != -1 && Data.self.tryLastPlayerI != Data.self.curPlayerI)
        {
            Data.self.curPlayerI = Data.self.tryLastPlayerI;
            Data.self.tryLastPlayerI = -1;
        }
        if (Data.self.tryLastFollowCI != -1 && Data.self.tryLastFollowCI != Data.self.curFollowCI)
        {
            Data.self.curFollowCI = Data.self.tryLastFollowCI;
            Data.self.tryLastFollowCI = -1;
        }

        Data.self.beGameRunning = false;

        Data.self.curGameMode = GameMode.普通模式;
    }
    private void OnDestroy()
    {
        self = null;
    }
    #endregion

    //获取技能冷却时间
    public void GetSkillCD()
    {
        // Rebuilds the cooldown lists from the current player's and follower's skill data, raising
        // each duration to at least minSkillCD; for example, with minSkillCD at 0.5, a 0.2 CD
        // becomes 0.5 and a 3 CD stays 3. Every remaining-time entry starts at 0, so all skills
        // begin ready.
        playerSkillCD.Clear();
        playerSkillIsInCD.Clear();

        float cd = 0;

        for (int i = 0; i < Data.self.PlayerPropertys[Data.self.curPlayerI].SkillPropertys.Length; i++)
        {
            cd = Data.self.PlayerPropertys[Data.self.curPlayerI].SkillPropertys[i].SkillCD <= minSkillCD ? minSkillCD : Data.self.PlayerPropertys[Data.self.curPlayerI].SkillPropertys[i].SkillCD;
            playerSkillCD.Add(cd);
            playerSkillIsInCD.Add(0);
        }


        followCSkillCD.Clear();
        followCSkillIsInCD.Clear();
        followCFlySkilCD.Clear();
        followCFlyShillIsInCD.Clear();

        // Both follower lists take the same durations from the follower's skills; the fly skill
        // has no separate data source.
        for (int i = 0; i < Data.self.FollowCPropertys[Data.self.curFollowCI].SkillPropertys.Length; i++)
        {
            cd = Data.self.FollowCPropertys[Data.self.curFollowCI].SkillPropertys[i].SkillCD <= minSkillCD ? minSkillCD : Data.self.FollowCPropertys[Data.self.curFollowCI].SkillPropertys[i].SkillCD;
            followCSkillCD.Add(cd);
            followCSkillIsInCD.Add(0);
            followCFlySkilCD.Add(cd);
            followCFlyShillIsInCD.Add(0);
        }
    }
    /// <summary>
    /// Counts each index-0 remaining time down by Tool.deltaTime and snaps it to 0 once it is no
    /// longer positive. The fill shows remaining over total, and a disabled Button component shows
    /// a full fill; for example, 1.5 s left of a 6 s CD gives a fill of 0.25.
    /// </summary>
    private void ShowSkillCD()
    {
        if (playerSkillIsInCD[0] > 0)
            playerSkillIsInCD[0] -= Tool.deltaTime;
        else
            playerSkillIsInCD[0] = 0;
        tempFillAmount = (!playerSkillBtn[0].enabled) ? 1 : playerSkillIsInCD[0] / playerSkillCD[0];
        // Writes fillAmount only when the value changes, avoiding a UI write every frame while
        // idle.
        if (playerSkillCDTmImage[0].fillAmount != tempFillAmount)
            playerSkillCDTmImage[0].fillAmount = tempFillAmount;

        // The transform button shares the player skill's index-0 timer, because BtnCombination
        // loads the combined role's CD into playerSkillCD[0].
        tempFillAmount = (!playerSkillBtn[3].enabled) ? 1 : playerSkillIsInCD[0] / playerSkillCD[0];

        if (playerSkillCDTmImage[3].fillAmount != tempFillAmount)
            playerSkillCDTmImage[3].fillAmount = tempFillAmount;   //变形合体图标专用

        if (followCSkillIsInCD[0] > 0) followCSkillIsInCD[0] -= Tool.deltaTime;
        else followCSkillIsInCD[0] = 0;
        tempFillAmount = (!playerSkillBtn[1].enabled) ? 1 : followCSkillIsInCD[0] / followCSkillCD[0];
        if (playerSkillCDTmImage[1].fillAmount != tempFillAmount)
            playerSkillCDTmImage[1].fillAmount = tempFillAmount;

        if (followCFlyShillIsInCD[0] > 0) followCFlyShillIsInCD[0] -= Tool.deltaTime;
        else followCFlyShillIsInCD[0] = 0;
        tempFillAmount = (!playerSkillBtn[2].enabled) ? 1 : followCFlyShillIsInCD[0] / followCFlySkilCD[0];
        if (playerSkillCDTmImage[2].fillAmount != tempFillAmount)
            playerSkillCDTmImage[2].fillAmount = tempFillAmount;

        showSkillTipAni();
    }
    /// <summary>
    /// Order matters here. The one-time dialog runs first, even in 对战模式; after that, battle mode or
    /// a missing Player.self stops all further per-frame work.
    /// </summary>
    void Update()
    {
        if (!beStoryDialog)
        {
            // Records the panel's resting position once per enable, for SetAppear and
            // SetDisAppear.
            initPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);

            beStoryDialog = true;

            if (Data.self.curGameMode == GameMode.普通模式)
            {
                PanelStoryDialog.OpenPanel(Data.self.selectChapterI, DialogPath.Path_ChapterStart);
            }
            else if (Data.self.curGameMode == GameMode.无尽模式)
            {
                PanelStoryDialog.OpenPanel(-1, DialogPath.Path_EndLessStart);
            }
            else if (Data.self.curGameMode == GameMode.对战模式)
            {
                PanelStoryDialog.OpenPanel(-1, DialogPath.Path_PKStart);
            }
        }
        if (Data.self.curGameMode == GameMode.对战模式)
            return;

        if (!Player.self)       //如果玩家没有创建出来禁止操作
            return;

        // The joystick drives movement only when the player is not under keyboard control and
        // neither result panel is open. The second argument is true when the knob sits at or to
        // the right of the background's x.
        if (Player.self && Player.self.gameObject.activeSelf && !Player.self.isKeyBoardControl && !PanelGameSuccess.bePanelActive() && !PanelGameFail.bePanelActive())
            Player.self.SetControlMove(joystick.isClick, joystick.joystickCenter.anchoredPosition.x >= joystick.joystickBackground.anchoredPosition.x);


        // The attack state is sent once and then held for attackBtnCD seconds; for example, with
        // 1.0, a press just after a send takes effect up to a second later.
        if (tempAttackBtnCD <= 0)
        {
            Player.self.SetControlAttack(isAttackBtnDown);
            tempAttackBtnCD = attackBtnCD;
        }
        else
        {
            tempAttackBtnCD -= Tool.deltaTime;
        }



        ShowSkillCD();


        // Play time uses Time.deltaTime and pauses while the game is won, over, or playing a
        // combination animation.
        if (!Data.self.isGameWin && !Data.self.isGameOver && !PlayerCombinationMgr.Instance.beCombinaAni)
            Data.self.passGameUseTime += Time.deltaTime;

        showFreeTeach();
    }
    /// <summary>
    /// i picks which player skill and sound clip to use, but all player skills share the single
    /// timer at index 0. The cooldown starts only when SetControlSkill reports that the skill
    /// fired, while the tank tutorial ends on skill 0 whether or not it fired.
    /// </summary>
    public void SetReleaseSkills(int i)
    {
        if (playerSkillIsInCD[0] != 0 || Data.self.beBtnDisable)
            return;

        if (Player.self.SetControlSkill(i))
        {
            beShowSkillTipAni = false;
            playerSkillIsInCD[0] = playerSkillCD[0];
            playerSkillCDTmImage[0].fillAmount = 1;
            SoundEffectMgr.self.SetPlayEffectAC(UiMgr.self.playerSkillAudios[0].audioClips[i]);
        }

        if (PanelTeach.bePanelActive() && i == 0 && PanelTeach.self.teachEnum == TeachEnum.Teach_Tank1_Skill)    //教学达标
        {
            PanelTeach.self.SetEndTeach(TeachEnum.Teach_Tank1_Skill);
        }
    }
    /// <summary>
    /// Unlike SetReleaseSkills, the cooldown starts right after DoControlSkill, and i only picks
    /// the sound clip.
    /// </summary>
    public void SetFollowCReleaseSkills(int i)
    {
        if (followCSkillIsInCD[0] != 0 || Data.self.beBtnDisable)
            return;
        beShowSkillTipAni = false;
        FollowC.self.DoControlSkill();
        followCSkillIsInCD[0] = followCSkillCD[0];
        playerSkillCDTmImage[1].fillAmount = 1;
        SoundEffectMgr.self.SetPlayEffectAC(UiMgr.self.playerSkillAudios[0].audioClips[i]);
    }
    /// <summary>
    /// Starts the fly-skill cooldown; during the fly-skill tutorial it also ends that tutorial and
    /// sets beTeachFlySkill.
    /// </summary>
    public void SetFlySkill()
    {
        if (followCFlyShillIsInCD[0] != 0 || Data.self.beBtnDisable)
            return;

        FollowC.self.SetFlySkill();
        followCFlyShillIsInCD[0] = followCFlySkilCD[0];
        playerSkillCDTmImage[2].fillAmount = 1f;
        SoundEffectMgr.self.SetPlayEffectAC(UiMgr.self.playerSkillAudios[0].audioClips[0]);

        if (PanelTeach.bePanelActive() && PanelTeach.self.teachEnum == TeachEnum.Teach_FlyModelSkill)
        {
            PanelTeach.self.SetEndTeach(TeachEnum.Teach_FlyModelSkill);
            beTeachFlySkill = true;
        }
    }
    public void SetShowBossCome()
    {
        BossComePanel.gameObject.SetActive(true);
        SoundEffectMgr.self.SetPlayEffectAC(BossComeAudio);
    }
    //暂停游戏
    public void stopGame()
    {
        // Pause is refused during the win animation, during any tutorial, when the player is dead,
        // or while buttons are blocked. The joystick drag is ended before the pause panel opens,
        // and volumes are muted only when sound is on.
        if (beGameWinAni || PanelTeach.self.teachEnum != TeachEnum.Teach_Null)                   //正播放通关动画和播放教学动画时不能停止游戏
            return;
        if (Player.self.curStateType == Player.StateEnum.Dead)
            return;
        if (Data.self.beBtnDisable)
            return;
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        SetJoySticMove();
        PanelGamePause.OpenPanel();
        TimeScale.SetPause(true);
        //暂停游戏声音淡出
        if (SoundEffectMgr.self.beAllSoundPlay)
        {
            SoundEffectMgr.self.SetBgAudioVolume(0f);
            SoundEffectMgr.self.SetSpeakAudioVolume(0f);
        }
        // On the 百度 build channel the SDK object is paused too; if it is missing, a message is
        // printed instead.
        if (InitSet.self.buildChannel == BuildChannnel.百度)
        {
            if (BaiduInit.self)
            {
                BaiduInit.self.Pause();
            }
            else
            {
                print("百度SDK没有Init（），BaiduInit");
            }
        }
    }
    //退出游戏主面板
    public void GoBackCapter()
    {
        // Stops chapter play and hides pooled objects right away; the coroutine repeats these
        // steps, restores volume and loads the scene.
        ChapterMgr.self.GameStart = false;
        Data.self.isGameOver = true;       //关掉子弹生成
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();

        StartCoroutine(StartGoBackCapter());
    }

    /// <summary>
    /// 游戏失败弹出失败面板回到选择坦克界面
    /// 需要清理掉特效和子弹还有其他NPC
    /// 需要弹出加载界面
    /// </summary>
    IEnumerator StartGoBackCapter()
    {
        // Volumes go back to 1 because stopGame set them to 0 when pausing.
        SoundEffectMgr.self.SetLoopAudioStop();

        //回复声音
        if (SoundEffectMgr.self.beAllSoundPlay)
        {
            SoundEffectMgr.self.SetBgAudioVolume(1f);
            SoundEffectMgr.self.SetSpeakAudioVolume(1f);
        }

        ChapterMgr.self.GameStart = false;
        Data.self.isGameOver = true;        //关掉子弹生成
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();


        UiMgr.self.panelLoading.openPanel();
        SoundEffectMgr.self.SetPlayBgAC(SoundEffectMgr.self.M_BG_Menu);
        // Waits for the loading panel to finish loading the "Clear" scene before hiding this
        // panel. Hiding runs OnDisable, which restores trial roles and resets the mode before the
        // tank selection opens.
        yield return StartCoroutine(UiMgr.self.panelLoading.StartLoadScene("Clear"));

        gameObject.SetActive(false);
        PanelSelectTank.OpenPanel(false, false, false);
    }
    public void AttackBtnDown()
    {
        isAttackBtnDown = true;
        // Every press also asks PanelTeach to end the attack tutorial.
        PanelTeach.self.SetEndTeach(TeachEnum.Teach_Attack);
    }
    public void AttackBtnUp()
    {
        isAttackBtnDown = false;
    }

    public void SetJoySticMove()
    {
        // Ends the joystick drag with no event data, releasing any held movement input.
        joystick.OnEndDrag(null);
    }


    //关卡开始UI
    public void setStartTaskAni()
    {
        // The level-start UI is put off when the combination tutorial starts, because the
        // tutorial's end calls taskShow.setStartTask itself.
        if (!SetTeachBtnTransform(true))
        {
            taskShow.setStartTask();
        }
    }
    //标示大于4波怪物剩余波数
    public void showAnimalWavesNear(int wavenums, int maxwave)
    {
        taskShow.showAnimalWavesNear(wavenums, maxwave);
    }

    //显示攻击效果
    public void showHitAni(HitAniType aniType, AudioClip audioClip)
    {
        gameDoubleHit.showHitAni(aniType);
        SoundEffectMgr.self.SetPlayEffectAC(audioClip);
    }
    //指引去下一关卡的标示
    public void showGoRightAni(bool show)
    {
        goRightAni.showGoRight(show);
    }
    //显示游戏通关
    public void showGameWin()
    {
        // In 无尽模式 the win animation can run on every call and isGameWin is not set. In other modes
        // a second call is ignored, and chapter play and follower fly control stop.
        if (Data.self.curGameMode == GameMode.无尽模式)
        {
            beGameWinAni = true;
            Data.self.objectPool.SetHideAll();
            taskShow.showGameWinAni();
            Data.self.UpdateGamePlayRoleHp();
            Data.self.beBtnDisable = true;
            //禁止玩家移动
            Player.self.IsDisControl = true;
            SetJoySticMove();
        }
        else
        {
            if (beGameWinAni)
                return;
            beGameWinAni = true;
            Data.self.isGameWin = true;
            Data.self.UpdateGamePlayRoleHp();
            Data.self.beBtnDisable = true;
            taskShow.showGameWinAni();
            SetJoySticMove();
            ChapterMgr.self.GameStart = false;
            //禁止玩家移动
            Player.self.IsDisControl = true;
            FollowC.self.SetFlyControl(false);
        }
    }
    //显示 Boss血量
    public void showBossHp(int hp, int MaxHp, int AllMaxHp, ChapterBossEnum bossEnum)
    {
        // In 无尽模式 the per-bar maximum is a tenth of the total, with integer division; for example,
        // an AllMaxHp of 5000 gives bars of 500.
        if (Data.self.curGameMode == GameMode.无尽模式)
        {
            bossHp.showBossHp(hp, AllMaxHp / 10, AllMaxHp, bossEnum);
        }
        else
        {
            bossHp.showBossHp(hp, MaxHp, AllMaxHp, bossEnum);
        }
    }

    /// <summary>
    /// While combined, only the transform button (3) gets the marker: it is placed once when the
    /// skill becomes ready and hidden while the skill cools down, and tipSkillIndex -1 forces it to
    /// be placed again. Otherwise the marker follows the chosen button, and every 5 seconds
    /// setShowSkillTipAni may move it.
    /// </summary>
    private void showSkillTipAni()
    {
        //判断是否变形状态
        if (PlayerCombinationMgr.Instance.BeCombinationIng())
        {
            //合体变形时相应后播放动画
            if (playerSkillIsInCD[0] == 0 && tipSkillIndex != 3)
            {
                tipSkillIndex = 3;
                skillTipAni.position = playerSkillBtn[tipSkillIndex].transform.position;
                skillTipAni.gameObject.SetActive(true);
            }
            if (playerSkillIsInCD[0] != 0)
            {
                skillTipAni.gameObject.SetActive(false);
                tipSkillIndex = -1;
            }
            return;
        }

        bool beIsShow = true;
        // In fly mode only the fly skill counts; on the ground the marker hides only when both the
        // player and follower skills are cooling down, and it always hides during the combination
        // tutorial.
        if (Data.self.beFlyModel)
        {
            if (followCFlyShillIsInCD[0] > 0 || !playerSkillBtn[2].gameObject.activeSelf)
                beIsShow = false;
        }
        else if (playerSkillIsInCD[0] > 0 && followCSkillIsInCD[0] > 0)
            beIsShow = false;
        if (beTeachBtnTransform)     //正在教学
            beIsShow = false;

        if (!beIsShow)
        {
            beShowSkillTipAni = false;
            skillTipAni.gameObject.SetActive(false);
            return;
        }

        if (!beShowSkillTipAni)
        {
            beShowSkillTipAni = true;
            setShowSkillTipAni();
        }


        showSkillTipAniTime -= Time.deltaTime;
        if (showSkillTipAniTime >= 0)
            skillTipAni.position = new Vector3(playerSkillBtn[tipSkillIndex].transform.position.x, playerSkillBtn[tipSkillIndex].transform.position.y, playerSkillBtn[tipSkillIndex].transform.position.z);
        else
            setShowSkillTipAni();
    }

    /// <summary>
    /// Picks the next button for the marker. In fly mode that is the fly button, when it is shown
    /// and ready. On the ground it is the player skill first and then the follower skill, skipping
    /// the one already marked, so two ready skills take turns every 5 s. If neither qualifies, the
    /// timer stays negative and showSkillTipAni calls this again next frame.
    /// </summary>
    private void setShowSkillTipAni()
    {
        if (Data.self.beFlyModel)
        {
            if (playerSkillBtn[2].gameObject.activeSelf && followCFlyShillIsInCD[0] == 0)
            {
                tipSkillIndex = 2;
                showSkillTipAniTime = 5f;
                skillTipAni.gameObject.SetActive(true);
            }
        }
        else
        {
            if (!playerSkillBtn[0].gameObject.activeSelf || !playerSkillBtn[1].gameObject.activeSelf)
                return;
            if (playerSkillIsInCD[0] == 0 && tipSkillIndex != 0)
            {
                tipSkillIndex = 0;
                showSkillTipAniTime = 5f;
                skillTipAni.gameObject.SetActive(true);
                return;
            }

            if (followCSkillIsInCD[0] == 0 && tipSkillIndex != 1)
            {
                tipSkillIndex = 1;
                showSkillTipAniTime = 5f;
                skillTipAni.gameObject.SetActive(true);
                return;
            }

        }
    }

    /// <summary>
    /// Attack mode, a stopped chapter, a win or touching the joystick cancels the idle hint. The
    /// delay counts only in chapter 0 with no tutorial active. After just over 5 s untouched, the
    /// finger hint points at the joystick, offset to the right by half the background width.
    /// </summary>
    private void showFreeTeach()
    {
        if (Data.self.isAttackMode || !ChapterMgr.self.GameStart || Data.self.isGameWin || joystick.isClick)
        {
            //取消显示免费教学
            SetFreeTeachClose();
            return;
        }

        if (PanelTeach.bePanelActive() || PanelTeach.self.teachEnum != TeachEnum.Teach_Null || beShowFreeTeach || Data.self.selectChapterI != 0)
            return;

        if (!beShowFreeTeach)
            freeTeachDelayTime += Time.deltaTime;

        if (freeTeachDelayTime > 5f)
        {
            beShowFreeTeach = true;
            PanelTeach.self.SetFreeTeach(joystick.transform, new Vector3(joystick.joystickBackground.rect.width / 2, 0, 0), true, TeachFingerDic.F_RightDown);
        }
    }
    /// <summary>
    /// Does nothing unless the hint is showing; resets the 5 s delay so the wait starts over.
    /// </summary>
    public void SetFreeTeachClose()
    {
        if (!beShowFreeTeach)
            return;
        beShowFreeTeach = false;
        freeTeachDelayTime = 0;
        PanelTeach.self.SetFreeTeach(null, Vector3.zero, false, TeachFingerDic.F_RightDown);
    }


    /// <summary>
    /// 刷新飞行关卡的UI
    /// </summary>
    public void SetFlyPanel(bool befly)
    {
        // Switches to the fly HUD and hides the ground skill buttons.
        flyShootPanel.SetActive(true);
        nomalPanel.SetActive(false);
        taskTopShow.SetActive(true);
        pauseObj.SetActive(true);

        playerSkillBtn[0].gameObject.SetActive(false);
        playerSkillBtn[1].gameObject.SetActive(false);
        // The fly button shows only with a follower other than index 0, and then only when
        // tutorials are cancelled, the fly tutorial is done, or the chapter is above 4.
        bool beFightDrone = Data.self.curFollowCI == 0 ? false : (InitSet.self.beCancleTeach ? true : TeachMgr.self.CheckTeachOver(TeachEnum.Teach_FlyModelSkill) || Data.self.selectChapterI > 4);
        playerSkillBtn[2].gameObject.SetActive(beFightDrone);
    }
    //设置飞行关卡开启UI
    public void SetFlyStart()
    {
        if (flyShootPanel)
        {
            flyShootPanel.GetComponent<FlyRunPanel>().SetShowFlyStart();
        }
    }
    //设置飞行关卡Boss来了 UI
    public void SetFlyBossComeWarn()
    {
        if (flyShootPanel)
        {
            flyShootPanel.GetComponent<FlyRunPanel>().SetShowBossComeWarn();
        }
    }
    public void SetShowCardTip(bool beShow)
    {
        taskShow.cardControlEffect.SetCardTip();
    }
    /// <summary>
    /// 设置对战模式玩家的血量
    /// </summary>
    /// <param name="bePlayer"></param>
    /// <param name="curHp"></param>
    public void ShowBattleHp(bool bePlayer, int curHp, int maxHp)
    {
        battlePanel.ShowHp(bePlayer, curHp, maxHp);
    }

    /// <summary>
    /// Refused while buttons are blocked, during the tutorial, or when the player or follower has
    /// no HP left. When the lab switches to 使用中, the ground skill buttons give way to button 3. Its
    /// cooldown replaces playerSkillCD[0] with the combined role's first skill CD, raised to at
    /// least minSkillCD, and it starts ready.
    /// </summary>
    public void BtnCombination()
    {
        if (Data.self.beBtnDisable || beTeachBtnTransform || Player.self.curHp <= 0 || FollowC.self.curHp <= 0)
            return;

        if (combinationLab.SetCombinationType(CombinationType.使用中))
        {
            PanelTeach.self.SetFreeTeach(btnCombination.transform, Vector3.zero, false, TeachFingerDic.F_LeftDown);
            playerSkillBtn[0].gameObject.SetActive(false);
            playerSkillBtn[1].gameObject.SetActive(false);
            playerSkillBtn[3].gameObject.SetActive(true);

            //变形技能
            float cd = PlayerCombinationMgr.Instance.combinationConfig[PlayerCombinationMgr.Instance.GetCombinationRoleI()].playerProperty.SkillPropertys[0].SkillCD;
            cd = cd <= minSkillCD ? minSkillCD : cd;
            playerSkillCD[0] = cd;
            playerSkillIsInCD[0] = 0;
            transformSkillImg.texture = transformSkillImgs[PlayerCombinationMgr.Instance.GetCombinationRoleI()];
        }
    }


    public void SetAppear()
    {
        // Moves the panel back to the position recorded in Update.
        transform.position = new Vector3(initPos.x, initPos.y, initPos.z); ;
    }
    public void SetDisAppear()
    {
        // Hides the panel by shifting it 5000 units right instead of deactivating it, so OnDisable
        // and the OnEnable resets do not run.
        transform.position = initPos + new Vector3(5000f, 0, 0);
    }

    //检查是否显示合体按钮
    private bool CheckShowBtnCombination()
    {
        // The combination button applies only to player indices 4 to 6, after the attack tutorial
        // or from chapter 1. It applies always in 无尽模式, in 普通模式 except in chapters 4, 7, 11, 16
        // and 22, and never in other modes.
        if (Data.self.curPlayerI == 4 || Data.self.curPlayerI == 5 || Data.self.curPlayerI == 6)
        {
            if (TeachMgr.self.CheckTeachOver(TeachEnum.Teach_Attack) || Data.self.selectChapterI >= 1)
            {
                if (Data.self.curGameMode == GameMode.无尽模式)
                {
                    return true;
                }
                else if (Data.self.curGameMode == GameMode.普通模式)
                {
                    if (Data.self.selectChapterI != 4 && Data.self.selectChapterI != 7 && Data.self.selectChapterI != 11 && Data.self.selectChapterI != 16 && Data.self.selectChapterI != 22)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    //动画教学 合体技 BTN 
    public bool SetTeachBtnTransform(bool beTeach)
    {
        // A two-phase tutorial. With true, it raises the button 200 units, blocks buttons and
        // holds the button there for 2 s (the tween targets its current position), then calls
        // itself with false. That call tweens the button back to initBtnTransformPos in 0.2 s,
        // saves the done flag, unblocks buttons and starts the level task UI. It returns true only
        // when the first phase starts.
        if (beHasTeachBtnTransform)
            return false;


        if (CheckShowBtnCombination())
        {
            if (beTeach)
            {
                combinationLab.gameObject.SetActive(true);
                PlayerCombinationMgr.Instance.SetCombinationCollectN(1, 0,true);
                beTeachBtnTransform = true;
                btnCombinationTF.anchoredPosition3D = btnCombinationTF.anchoredPosition3D + new Vector3(0, 200f, 0);
                btnCombinationBG.SetActive(true);
                Data.self.beBtnDisable = true;

                SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Appear);
                // SetUpdate(true) runs the tween on unscaled time, so it finishes even while
                // TimeScale is paused.
                btnCombinationTF.DOAnchorPos3D(btnCombinationTF.anchoredPosition3D, 2).OnComplete(() => SetTeachBtnTransform(false)).SetUpdate(true);
                return true;
            }
            else
            {
                SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Move);
                btnCombinationTF.DOAnchorPos3D(initBtnTransformPos, 0.2f).OnComplete(() =>
                {
                    beTeachBtnTransform = false;
                    beHasTeachBtnTransform = true;
                    btnCombinationBG.SetActive(false);
                    PlayerPrefs.SetInt("beHasTeachBtnTransform", beHasTeachBtnTransform ? 1 : 0);
                    Data.self.beBtnDisable = false;

                    btnCombination.gameObject.SetActive(false);
                    btnCombination.gameObject.SetActive(true);
                    taskShow.setStartTask();    //教学完成

                }).SetUpdate(true);
            }
        }
        return false;
    }
}
