/*
 * Runs one head-to-head battle scene as a per-frame state machine. Awake spawns the two fighters
 * and the judge at their scene points, and each OnEnable resets the round timers and enters 等待.
 * Update then moves through 等待, 进场, 倒计时, 战斗 and 结算. Each phase waits on timers from
 * BattleModeManager.Instance, on the fighters' own states, or on flags from the battle panel's
 * animations. During 战斗 it checks HP and the time limit, forwards taps to the player's fighter and
 * spawns face animations from the HP each side lost. SetRestart lets a revived player skip the
 * countdown, and 结算 opens the settlement panel once, then parks the mode in NULL.
 */
using System;
using UnityEngine;

public class BattleMode : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the getter only logs when it is null and still returns null, so callers
    /// running before Awake get null.
    /// </summary>
    private static BattleMode mInstance;

    public static BattleMode Instance
    {
        get
        {
            if (mInstance == null)
            { Debug.Log("mInstance is not Exist"); }
            return mInstance;
        }
    }



    #region Enum

    public enum BattleModeEnum
    {
        NULL,
        等待,
        进场,
        倒计时,
        战斗,
        结算,
    }

    #endregion


    #region Field

    /// <summary>
    /// Indexed by Data.self.curPlayerI, while rivalPoint is indexed by the rival's roleI, so each
    /// array needs an entry for every role index that can be chosen.
    /// </summary>
    public Transform[] playerPoint;
    public Transform[] rivalPoint;
    public Transform judgePoint;
    public Transform[] adjustSceneTFs;

    [NonSerialized]
    public BattleJudge battleJudge;
    [NonSerialized]
    public BattleObject battlePlayer;
    [NonSerialized]
    public BattleObject battleRival;

    [NonSerialized]
    public BattleModeEnum curBattleModeEnum = BattleModeEnum.NULL;
    /// <summary>
    /// Set by SetRestart and consumed in 进场, where it sends the round straight to 战斗 instead of
    /// through the countdown.
    /// </summary>
    [NonSerialized]
    public bool beRelivePlayer = false;    //复活标记
    /// <summary>
    /// This class only clears it; the losing branch of 结算 waits until something else sets it to
    /// true.
    /// </summary>
    [NonSerialized]
    public bool beUnRelivePlayer = false;    //不用复活标记

    /// <summary>
    /// Seconds spent in 等待, compared against battleStartWaiteTime.
    /// </summary>
    private float curBattleStartWaiteTM = 0;
    /// <summary>
    /// Gates UpdateDownTime: set when both fighters finish entering, cleared once curBattleDownTime
    /// passes battleDownTime.
    /// </summary>
    private bool beBattleDownTime;
    private float curBattleDownTime;

    //对战模式
    private float curBattleTime;
    /// <summary>
    /// Marks a fight ended by the time limit rather than by HP, which is one of the ways 结算 can
    /// finish.
    /// </summary>
    private bool beBattleTimeOver = false;
    /// <summary>
    /// True once the final three-second countdown has been started, so it starts only once per
    /// fight.
    /// </summary>
    private bool beLastOverTimeAni = false;

    /// <summary>
    /// Ensures the tutorial panel opens only on the first 进场 of this instance; OnEnable does not
    /// clear it.
    /// </summary>
    private bool beTeach = false;
    /// <summary>
    /// Guards SetEndPK so the success UI and sound play only once until OnEnable clears it.
    /// </summary>
    private bool beEndPK = false;

    /// <summary>
    /// Set when the ready animation starts; 倒计时 moves to 战斗 only when this and the panel's
    /// bePkReadyOver are both true.
    /// </summary>
    private bool beStartPKReady = false;

    #endregion


    #region MonoMethod
    private int showFaceIndex = 0;              //反馈的表情index
    private float curAttackFaceTime = 0;    //每hit时攻击一方尝试改变表情的间隔时间
    /// <summary>
    /// Set to both sides' HP when combat starts, so the first comparison measures damage taken.
    /// </summary>
    private float lastPlayerHp = 0;         //上一次的我方hp
    /// <summary>
    /// Refreshed together with lastPlayerHp at each face interval, so the comparison measures HP
    /// lost since the previous interval.
    /// </summary>
    private float lastRivalHp = 0;          //上一次的对方hp


    /// <summary>
    /// Runs once per scene object: spawns both fighters and the pooled judge, clears flags, and
    /// bumps the persisted enterPKNum count each time a battle scene wakes.
    /// </summary>
    void Awake()
    {
        mInstance = this;

        battlePlayer = CreateBattleObj(Data.self.curPlayerI, playerPoint[Data.self.curPlayerI]);
        battlePlayer.bePlayer = true;

        battleRival = CreateBattleObj(BattleModeManager.Instance.mRivalData.roleI, rivalPoint[BattleModeManager.Instance.mRivalData.roleI]);
        battleRival.bePlayer = false;

        //判官
        GameObject go = Data.self.objectPool.SetSpawn(GamePlayers.self.battleJudge, Vector3.zero, Quaternion.identity, null, true);
        go.SetActive(true);
        go.transform.position = judgePoint.position;
        go.transform.rotation = judgePoint.rotation;
        battleJudge = go.GetComponent<BattleJudge>();
        battleJudge.SetState(BattleJudgeState.待机);

        beBattleTimeOver = false;
        beLastOverTimeAni = false;

        beRelivePlayer = false;
        beUnRelivePlayer = false;

        beTeach = false;

        BattleModeManager.enterPKNum++;
        PlayerPrefs.SetInt("enterPKNum", BattleModeManager.enterPKNum);


        UiMgr.self.SetAdjustScene(adjustSceneTFs);
    }
  
    /// <summary>
    /// Clones the role's prefab rather than pooling it, copies position, rotation and scale from
    /// the given point, and attaches a BattleObject.
    /// </summary>
    private BattleObject CreateBattleObj(int roleI, Transform point)
    {
        GameObject go = Instantiate(GamePlayers.self.players[roleI].gameObject);
        go.SetActive(true);
        // The normal Player component is switched off so only BattleObject drives the clone during
        // the fight.
        go.GetComponent<Player>().enabled = false;
        go.transform.position = point.position;
        go.transform.rotation = point.rotation;
        go.transform.localScale = point.localScale;
        go.AddComponent<BattleObject>();
        return go.GetComponent<BattleObject>();
    }

    /// <summary>
    /// Unity calls Awake before OnEnable on the same object, so both fighters exist here; this
    /// resets the per-round timers and flags and returns to 等待.
    /// </summary>
    void OnEnable()
    {
        battlePlayer.Init();
        battleRival.Init();

        curBattleDownTime = 0;
        beBattleDownTime = false;
        curBattleModeEnum = BattleModeEnum.等待;

        curBattleTime = 0;

        beRelivePlayer = false;

        curBattleStartWaiteTM = 0;

        beStartPKReady = false;

        beEndPK = false;
    }

    void Update()
    {
        UpdateMode();
    }
    #endregion


    #region Funciton

    /// <summary>
    /// Only entering 战斗 has side effects: both fighters switch to 对战 and the HP snapshots are
    /// taken; other states are just stored.
    /// </summary>
    public void SetBattleModeState(BattleModeEnum modeEnum)
    {
        curBattleModeEnum = modeEnum;
        if (curBattleModeEnum == BattleModeEnum.战斗)
        {
            battlePlayer.SetState(BattleObject.BattleObjState.对战);
            battleRival.SetState(BattleObject.BattleObjState.对战);
            lastPlayerHp = battlePlayer.curHp;
            lastRivalHp = battleRival.curHp;
        }
    }

    /// <summary>
    /// Clears the battle and countdown timers and the time-over flags, hides the final countdown
    /// and shows face 3 on the player. It does not change the mode; the revive path continues once
    /// the mode is in 进场.
    /// </summary>
    public void SetRestart()
    {
        curBattleTime = 0;
        curBattleDownTime = 0;
        beBattleDownTime = false;

        beRelivePlayer = true;     //复活标记
        beLastOverTimeAni = false;
        beBattleTimeOver = false;

        GamePanel.self.battlePanel.downCountAni.gameObject.SetActive(false);

        //复活显示表情
        if (battlePlayer.facePointTF)
        {
            SetFaceShow(battlePlayer.facePointTF, 3, true);
        }

    }

    //状态更新
    private void UpdateMode()
    {
        // Returning here pauses every phase, and no timer accumulates Time.deltaTime while the
        // panel is open.
        if (PanelTeach.bePanelActive())
        {//对战期间出现新手指引保持对战状态
            return;
        }
        switch (curBattleModeEnum)
        {
            case BattleModeEnum.等待:
                {
                    curBattleStartWaiteTM += Time.deltaTime;
                    // Strictly greater: with battleStartWaiteTime of 2, entry begins on the first
                    // frame after more than 2 seconds have accumulated.
                    if (curBattleStartWaiteTM > BattleModeManager.Instance.battleStartWaiteTime)
                    {
                        battleJudge.SetState(BattleJudgeState.踱步);
                        SetBattleModeState(BattleModeEnum.进场);

                        //gtq speak
                        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_GTQ_Speak[UnityEngine.Random.Range(0, SoundEffectMgr.self.E_PK_GTQ_Speak.Length)]);

                        battlePlayer.SetState(BattleObject.BattleObjState.进场);
                        battleRival.SetState(BattleObject.BattleObjState.进场);


                        //显示表情
                        if (battleRival.facePointTF)
                        {
                            SetFaceShow(battleRival.facePointTF, 0, false);
                        }
                        if (battlePlayer.facePointTF)
                        {
                            SetFaceShow(battlePlayer.facePointTF, 0, true);
                        }
                    }
                    break;
                }
            case BattleModeEnum.进场:
                {
                    // The fighters leave 进场 on their own; this waits until neither is still in it.
                    if (battlePlayer.GetState() != BattleObject.BattleObjState.进场 &&
                      battleRival.GetState() != BattleObject.BattleObjState.进场)
                    {//等待两方进场完毕
                        if (!beTeach)
                        {
                            beTeach = true;
                            PanelTeach.OpenPanel(TeachEnum.教学_对战点击屏幕, null, Data.self.selectChapterI);
                        }
                        if (beRelivePlayer)
                        {
                            //复活 
                            beRelivePlayer = false;
                            Instance.SetBattleModeState(BattleModeEnum.战斗);
                        }
                        else
                        {
                            SetBattleModeState(BattleModeEnum.倒计时);

                            //判官站定
                            battleJudge.SetState(BattleJudgeState.待机);

                            beBattleDownTime = true;
                        }
                    }
                    break;
                }
            case BattleModeEnum.倒计时:
                {//倒计时
                    if (beBattleDownTime)
                    {
                        UpdateDownTime();
                    }
                    // Both flags must hold in the same frame; beStartPKReady is cleared so the
                    // switch to 战斗 happens once.
                    if (beStartPKReady && GamePanel.self.battlePanel.bePkReadyOver)
                    {
                        beStartPKReady = false;
                        SetBattleModeState(BattleModeEnum.战斗);
                    }
                    break;
                }
            case BattleModeEnum.战斗:
                {//战斗

                    curBattleTime += Time.deltaTime;

                    // No break follows a switch to 结算, so touch and face updates still run for the
                    // rest of that frame.
                    CheckBattleSuccess();

                    //操作
                    UpdateTouch();

                    UpdateShowFace();

                    break;
                }
            case BattleModeEnum.结算:
                {
                    bool beOver = false;
                    // Time-out path: the final countdown ran, the fight was marked over by time,
                    // and the settle animation finished.
                    if (beLastOverTimeAni && beBattleTimeOver && GamePanel.self.battlePanel.downCountAni.beSettleOver())
                    {
                        beOver = true;
                    }
                    // Settles on a win once the rival is dead and the success animation is over,
                    // on a loss once the player is dead and no revive is pending, or after a
                    // time-out.
                    if ((Data.self.isGameWin && battleRival.beOnDead && GamePanel.self.battlePanel.bePkSuccessOver) ||
                    (!Data.self.isGameWin && battlePlayer.beOnDead && beUnRelivePlayer) || beOver)  //玩家死亡 且 不是复活的情况下（就是每用复活的情况下）
                    {
                        PanelBattleSettle.OpenPanel(Data.self.isGameWin);
                        // NULL matches no case, so UpdateMode idles afterwards and the settle
                        // panel opens only once.
                        SetBattleModeState(BattleModeEnum.NULL);
                    }
                    break;
                }

        }
    }

    /// <summary>
    /// When battleDownTime has passed, the referee waves the flag once and the ready animation
    /// starts; combat begins when it is over.
    /// </summary>
    private void UpdateDownTime()
    {
        curBattleDownTime += Time.deltaTime;
        if (curBattleDownTime > BattleModeManager.Instance.battleDownTime)
        {
            beBattleDownTime = false;

            //判官摇旗
            battleJudge.SetState(BattleJudgeState.挥旗);
            SetStartPKReady();
        }
    }

    /// <summary>
    /// Checks the time limit before HP; a time-out returns early, so HP is not examined on that
    /// frame.
    /// </summary>
    private void CheckBattleSuccess()
    {//检测对战结果

        // With maxBattleTime of 60, the countdown starts on the first frame where curBattleTime is
        // above 57.
        if (!beLastOverTimeAni && BattleModeManager.Instance.maxBattleTime - curBattleTime < 3)
        {//倒计时3秒的动画
            beLastOverTimeAni = true;
            GamePanel.self.battlePanel.downCountAni.SetStartDownCount();
        }
        if (beLastOverTimeAni && GamePanel.self.battlePanel.downCountAni.beDownCountOver())
        {//倒计时3秒的动画播放结束    后续是再进入结算状态
            // Compares HP fractions; a player fraction equal to or below the rival's leaves
            // isGameWin as it was rather than setting it false.
            if ((battlePlayer.curHp / battlePlayer.maxHp) > (battleRival.curHp / battleRival.maxHp))
            {
                Data.self.isGameWin = true;
            }
            beBattleTimeOver = true;
            SetBattleModeState(BattleModeEnum.结算);
            return;
        }

        bool beBattleOver = false;
        // The player is checked first, so if both sides reach 0 in the same frame it counts as the
        // player's loss.
        if (battlePlayer.curHp <= 0)
        {
            beBattleOver = true;
            battlePlayer.SetState(BattleObject.BattleObjState.待机);
            battleRival.SetState(BattleObject.BattleObjState.对战2);

        }
        else if (battleRival.curHp <= 0)
        {
            beBattleOver = true;
            Data.self.isGameWin = true;
            battleRival.SetState(BattleObject.BattleObjState.待机);
            battlePlayer.SetState(BattleObject.BattleObjState.对战2);

            //挑战成功
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_Success_Speak);
        }

        if (beBattleOver)
        {
            SetBattleModeState(BattleModeEnum.结算);
        }
    }

    //操作 攻防控制
    private void UpdateTouch()
    {
        // On Android only the first touch in its Began phase counts; elsewhere the left mouse
        // button press is used, so each press gives one attack call.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount >= 1)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    battlePlayer.SetAttackTouch(Input.GetTouch(0).position);
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            battlePlayer.SetAttackTouch(Input.mousePosition);
        }
    }


    /// <summary>
    /// X is the player's x plus 50, y is the player's y, and z is the midpoint: player z 0 and
    /// rival z 10 give z 5.
    /// </summary>
    public Vector3 GetBattleCenter()
    {
        Vector3 playerPos = battlePlayer.myTF.position;
        return new Vector3(playerPos.x + 50f
            , battlePlayer.myTF.position.y
            , battlePlayer.myTF.position.z + (battleRival.myTF.position.z - battlePlayer.myTF.position.z) / 2);

    }

    /// <summary>
    /// The ready animation is shown only when GamePanel.self exists, but the start sound plays
    /// either way.
    /// </summary>
    public void SetStartPKReady()
    {
        beStartPKReady = true;

        if (GamePanel.self)
        {
            GamePanel.self.battlePanel.pkReady.gameObject.SetActive(true);
        }

        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_StartAni);
    }

    public void SetEndPK()
    {//PK胜利表现
        if (beEndPK)
        {
            return;
        }
        beEndPK = true;

        //挑战成功UI表现
        GamePanel.self.battlePanel.pkSuccess.gameObject.SetActive(true);

        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Pass_Level[0]);
    }

    #endregion


    #region 表情
    //PK表情 随着pk中的操作产生互动

    private void UpdateShowFace()
    {//每隔一个时间  获取攻击一方
        // Ties, including both sides losing 0, take the first branch. For example, if the player
        // lost 10 and the rival lost 4, the rival shows face 1 at once and the player shows face 2
        // after attackAndHurtFaceAniTime.
        curAttackFaceTime += Time.deltaTime;
        if (curAttackFaceTime >= BattleModeManager.Instance.attackFaceAniIntervalTime)
        {//获取最近一段时间中掉血较多的一方  默认为我方增加伤害大于敌方  为攻击时或者打到敌方时
            if (lastPlayerHp - battlePlayer.curHp >= lastRivalHp - battleRival.curHp)
            {
                if (battleRival.facePointTF)
                {
                    SetFaceShow(battleRival.facePointTF, 1, false);
                }
                Tool.SetCoroutine(this, () =>
                {
                    if (battlePlayer.facePointTF)
                    {
                        SetFaceShow(battlePlayer.facePointTF, 2, true);
                    }
                }, BattleModeManager.Instance.attackAndHurtFaceAniTime);
            }
            else
            {
                if (battlePlayer.facePointTF)
                {
                    SetFaceShow(battlePlayer.facePointTF, 1, true);
                }
                Tool.SetCoroutine(this, () =>
                {
                    if (battleRival.facePointTF)
                    {
                        SetFaceShow(battleRival.facePointTF, 2, false);
                    }
                }, BattleModeManager.Instance.attackAndHurtFaceAniTime);
            }

            // The timer and both HP snapshots restart together so the next interval measures fresh
            // damage.
            curAttackFaceTime = 0;
            lastPlayerHp = battlePlayer.curHp;
            lastRivalHp = battleRival.curHp;
        }

    }

    /// <summary>
    /// Spawns a pooled face object at the point and passes it the face index and side. beRight is
    /// true for every player call here; indices used are 0 on entry, 1 and 2 in combat, and 3 on
    /// revive.
    /// </summary>
    private void SetFaceShow(Transform facePointTF, int index, bool beRight)
    {
        GameObject playerFace = Data.self.uiPool.SetSpawn(CommonObj.self.pkFaceAni, facePointTF.position, Quaternion.identity, null, true);
        if (playerFace.GetComponent<FaceAni>())
        {
            playerFace.GetComponent<FaceAni>().SetShow(facePointTF, index, beRight);
        }
    }

    #endregion
}
