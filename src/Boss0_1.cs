/*
 * Runs a boss fight from Unity's Update loop. OnEnable resets state and starts an intro ShowRobot
 * clip, with buttons locked and followers on standby until that clip ends. Each frame, Update
 * refreshes the body centre. SetCheckAnimState then advances the state from the animator's current
 * clip, SetBossAttack counts down and picks the next attack from the BossLoopAttack table, and
 * SetCheckData ticks timers and teaching prompts. The CanAttack flag passes control back and
 * forth: SetBossAttack clears it when it starts an attack, and SetCheckAnimState sets it again
 * when the attack ends. Hits arrive through SetReceiveAttack, and death runs a timed chain of
 * effects in StartDead before the object deactivates itself.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class Boss0_1 : Enemy

{

    /// <summary>
    /// SetAnimParam writes the cast value to the animator's StateI integer, so the member order
    /// fixes the values: ShowRobot 0, Idle 1 and Attack 2. Reordering the members would request
    /// different animator states.
    /// </summary>
    public enum StateEnum

    {

        ShowRobot,

        Idle,

        Attack,

    }



    // 试用的角色

    [CNName("试用角色")]

    public float tryRoleHpPercent = .75f;



    // 皮肤教学

    [CNName("技能教学")]

    public float teachSkillHpPercent = .2f;



    /// <summary>
    /// Firing rule for one attack type. When isContinueAttack is false, SetBossAttack fires the
    /// type attackNum times, with attackIntervalTime seconds between shots. When it is true, the
    /// type fires once and SetCheckAnimState keeps it running until attackContinueTm seconds have
    /// counted down.
    /// </summary>
    [Serializable]

    public class attNumAndTime

    {

        public bool isContinueAttack;



        [KV.VisibilityWithBool("isContinueAttack", false)]

        public int attackNum;



        [KV.VisibilityWithBool("isContinueAttack", true)]

        public float attackContinueTm;



        [KV.VisibilityWithBool("isContinueAttack", false)]

        public float attackIntervalTime;

    }



    [Serializable]

    public class attackType

    {

        public attNumAndTime attackNumAndTm;

        /// <summary>
        /// Wait in seconds before this type's first shot. SetBossAttack reads it when the previous
        /// type finishes, not when this one does.
        /// </summary>
        public float attackTypeIntervalTm;

        /// <summary>
        /// Indicators lit while the countdown to this type runs; they are switched off whenever the
        /// boss cannot attack.
        /// </summary>
        public Transform[] LightSign;

    }



    public BossType bossType;

    /// <summary>
    /// The attack cycle in play order. BossAttackTFs and the animator clips named "Attack" plus the
    /// index are looked up by the same index, so they must line up with this array.
    /// </summary>
    public attackType[] BossLoopAttack;

    /// <summary>
    /// Attack objects indexed like BossLoopAttack. SetCheckAnimState switches one on when its clip
    /// starts, and setNonAttack switches all of them off.
    /// </summary>
    public Transform[] BossAttackTFs;

    public Transform[] RedBodyTF;

    public Transform MyBodyTF;

    /// <summary>
    /// Hidden while attack index 3 plays and shown again when that attack ends.
    /// </summary>
    public Transform BigDaoDanTF;

    [NonSerialized]

    public Transform targetTF;

    /// <summary>
    /// Pause after the last type in BossLoopAttack, before the cycle restarts at index 0.
    /// </summary>
    public float LoopAttackIntervalTm;

    /// <summary>
    /// Wait before the very first attack; setInit loads it into attackIntervalTm.
    /// </summary>
    public float LoopAttackPreTm;



    public float CameraSetDeepth;

    public float CameraSetWide;

    public float CameraSetHeigh;



    private float attackIntervalTm;

    /// <summary>
    /// Seconds left for a continuous attack. SetCheckData counts it down and holds it at 0.
    /// </summary>
    private float attackContinueTm;



    /// <summary>
    /// True only while the boss is idle and free to start an attack. SetBossAttack runs its
    /// countdown and indicators only while this is set.
    /// </summary>
    private bool CanAttack;

    /// <summary>
    /// Set when an attack is requested and cleared on the first frame its clip plays, so the attack
    /// object is switched on once per attack.
    /// </summary>
    private bool isAttackFire;

    /// <summary>
    /// Stays false through the intro, so SetReceiveAttack ignores hits until the ShowRobot clip
    /// ends.
    /// </summary>
    private bool isCanBeAttack;

    /// <summary>
    /// Index of the attack now playing, copied from curAttackMode when the attack starts.
    /// SetCheckAnimState keeps using it after curAttackMode has already moved on to the next type.
    /// </summary>
    private int curAttackI;

    private int curAttackMode;

    /// <summary>
    /// Shots fired so far of the current counted type; it is reset to 0 whenever the type changes.
    /// </summary>
    private int curAttackNum;



    /// <summary>
    /// Read from the selected chapter's BossHpConfigues entry for this bossType and passed through
    /// unchanged to GamePanel.showBossHp.
    /// </summary>
    int CurChapterBossHpOfOne;

    public float HurtNumY = 2;

    public float HurtNumZ = 2;

    public AudioClip BornAudio;

    public AudioClip BigDaoDanTip;

    public AudioClip ShowRobotReday;

    public AudioClip[] QianggeFaile;// 怼哥失败



    public Animator ThisAnimator;

    public Animator GuangTouQiangAnimator;

    public StateEnum curStateEnum;

    static string stateI_Str = "StateI";



    /// <summary>
    /// Latched true the first time FollowC is found dead. From then on, an upcoming attack mode 0
    /// or 1 is replaced by 2 or 3. Only OnEnable clears it.
    /// </summary>
    bool isFollowCAlreadDead;

    bool IsUseRobotTank;

    bool IsTeachSkill;



    /// <summary>
    /// Caches the transform and collider geometry. The radius and centre are scaled by localScale.x
    /// only.
    /// </summary>
    void Awake()

    {

        myTF = transform;

        thisCapsuleCollider = GetComponent<CapsuleCollider>();

        bodyRadius = thisCapsuleCollider.radius * myTF.localScale.x;

        capsuleColliderCenterV3 = thisCapsuleCollider.center * myTF.localScale.x;

        myTFWidth = 7;

    }



    /// <summary>
    /// Runs each time the boss is enabled. It resets the per-fight flags, registers the boss as a
    /// ground enemy, looks up its HP-bar setting and then calls setInit.
    /// </summary>
    private void OnEnable()

    {

        // 是否启用机器人坦克

        IsUseRobotTank = false;

        // 是否启用技能教学

        IsTeachSkill = false;

        isFollowCAlreadDead = false;

        isDead = false;

        targetTF = Player.self.myTF;

        MyBodyTF.gameObject.SetActive(true);

        Data.self.curGroundEnemyBionts.Add(this);

        // Takes the first config whose bossType matches. If none matches, CurChapterBossHpOfOne
        // keeps whatever value it held before.
        for (int i = 0; i < ChapterMgr.self.chaptersCtrl[Data.self.selectChapterI].BossHpConfigues.Length; i++)

        {

            if (ChapterMgr.self.chaptersCtrl[Data.self.selectChapterI].BossHpConfigues[i].bossType == this.bossType)

            {

                CurChapterBossHpOfOne = ChapterMgr.self.chaptersCtrl[Data.self.selectChapterI].BossHpConfigues[i].BossHpOfOne;

                break;

            }

        }

        setInit();

    }



    /// <summary>
    /// Starts the intro: full HP, no attacking or taking damage, ShowRobot state, buttons disabled
    /// and followers on standby. SetCheckAnimState undoes these when the ShowRobot clip finishes.
    /// </summary>
    void setInit()

    {

        // HP grows linearly with chapter level. For example, baseblood 1000, bloodadd 200 and
        // level 3 give 1600. SetTeach recomputes the same sum as its denominator.
        maxHp = baseblood + bloodadd * Data.self.GetChapterLv();

        curHp = maxHp;

        CanAttack = false;

        isCanBeAttack = false;

        curAttackI = 0;

        curAttackNum = 0;

        curAttackMode = 0;

        myTF.eulerAngles = new Vector3(0, 180, 0);

        SoundEffectMgr.self.SetPlayEffectAC(BornAudio);

        curStateEnum = StateEnum.ShowRobot;

        CameraMgr.self.SetCameraMove(false, CameraSetDeepth, CameraSetHeigh, CameraMgr.self.myTF.position.z - Player.self.myTF.position.z - 13f, .5f);

        // The first countdown uses LoopAttackPreTm rather than a type's own interval.
        attackIntervalTm = LoopAttackPreTm;

        ChapterMgr.self.CurLockBoss = this;

        if (FollowT.self)

        {

            FollowT.self.setisstandby(true);

        }

        if (FollowC.self)

        {

            FollowC.self.setisstandby(true);

        }

        Data.self.beBtnDisable = true;



        if (GamePanel.self)

            GamePanel.self.showBossHp(curHp, CurChapterBossHpOfOne, maxHp, ChapterBossEnum.Boss_QG);

    }



    void SetState(StateEnum stateEnum)

    {

        SetAnimParam(stateEnum);

    }



    /// <summary>
    /// Applies the side effects for a state, then writes the state to the animator and to
    /// curStateEnum. For Attack it also sets AttackI from curAttackI, which must already hold the
    /// chosen index.
    /// </summary>
    void SetAnimParam(StateEnum stateEnum)

    {

        switch (stateEnum)

        {

            case StateEnum.ShowRobot:

                SoundEffectMgr.self.SetPlayEffectAC(BornAudio);

                break;

            case StateEnum.Attack:

                isAttackFire = true;

                CanAttack = false;

                ThisAnimator.SetInteger("AttackI", curAttackI);

                // Attack index 3 hides BigDaoDanTF while it plays; SetCheckAnimState shows it
                // again when the attack ends.
                if (curAttackI == 3)

                {

                    BigDaoDanTF.gameObject.SetActive(false);

                }

                break;

        }

        ThisAnimator.SetInteger(stateI_Str, (int)stateEnum);



        curStateEnum = stateEnum;

    }



    /// <summary>
    /// Advances the state machine from what animator layer 0 is playing. Each check matches the
    /// clip by name, so frames where the animator is still moving into the requested clip change
    /// nothing.
    /// </summary>
    void SetCheckAnimState()

    {

        curAnimatorStateInfo = ThisAnimator.GetCurrentAnimatorStateInfo(0);

        switch (curStateEnum)

        {

            case StateEnum.Idle:

                break;

            case StateEnum.ShowRobot:

                // normalizedTime reaches 1 once the clip has played through a single time, and
                // that ends the intro.
                if (curAnimatorStateInfo.IsName("ShowRobot") && curAnimatorStateInfo.normalizedTime >= 1)

                {

                    SetState(StateEnum.Idle);

                    GuangTouQiangAnimator.Play("Start");

                    CanAttack = true;

                    isCanBeAttack = true;

                    Player.self.IsDisControl = false;

                    if (FollowT.self)

                    {

                        FollowT.self.setisstandby(false);

                    }

                    if (FollowC.self)

                    {

                        FollowC.self.setisstandby(false);

                    }

                    SoundEffectMgr.self.SetPlayEffectAC(ShowRobotReday);

                    Data.self.beBtnDisable = false;

                    // Closes the arena on a band from boss z+10 minus TheCameraZArea up to boss
                    // z+10.
                    CameraMgr.self.SetDoor(false, myTF.position + new Vector3(0, 0, 10) - new Vector3(0, 0, CameraMgr.self.TheCameraZArea), myTF.position + new Vector3(0, 0, 10)); //设置关门效果

                }

                break;

            case StateEnum.Attack:

                if (curAnimatorStateInfo.IsName("Attack" + curAttackI))

                {

                    // On the first frame inside the attack clip, the attack object is switched on,
                    // once.
                    if (isAttackFire)

                    {

                        isAttackFire = false;

                        BossAttackTFs[curAttackI].gameObject.SetActive(true);

                    }

                    else if (BossLoopAttack[curAttackI].attackNumAndTm.isContinueAttack)

                    {

                        // A continuous attack ends when attackContinueTm runs out. SetBossAttack
                        // loaded that timer when the attack started, and SetCheckAnimState counts
                        // it down.
                        if (attackContinueTm <= 0)

                        {

                            BossAttackTFs[curAttackI].gameObject.SetActive(false);

                            SetAnimParam(StateEnum.Idle);

                            CanAttack = true;

                            if (curAttackI == 3)

                            {

                                BigDaoDanTF.gameObject.SetActive(true);

                            }

                        }

                    }

                    else if (!BossAttackTFs[curAttackI].gameObject.activeSelf)

                    {

                        // A counted attack ends once its attack object is no longer active. The
                        // boss then returns to Idle and SetBossAttack may schedule again.
                        SetAnimParam(StateEnum.Idle);

                        CanAttack = true;

                        if (curAttackI == 3)

                        {

                            BigDaoDanTF.gameObject.SetActive(true);

                        }

                    }

                }

                break;

        }

    }



    /// <summary>
    /// Schedules attacks. While the boss is not free to attack, it only clears the indicators.
    /// Otherwise it counts attackIntervalTm down with the next type's indicators lit; at 0 it
    /// starts curAttackMode and advances the counters.
    /// </summary>
    void SetBossAttack()

    {

        if (isDead)

            return;

        if (!CanAttack)//不可攻击，则将指示器全部关闭

        {

            for (int i = 0; i < BossLoopAttack.Length; i++)

            {

                for (int j = 0; j < BossLoopAttack[i].LightSign.Length; j++)

                {

                    BossLoopAttack[i].LightSign[j].gameObject.SetActive(false);

                }

            }

            return;

        }

        if (attackIntervalTm <= 0)

        {

            curAttackI = curAttackMode;

            SetState(StateEnum.Attack);

            // A continuous type fires once per cycle, so the mode advances straight away.
            if (BossLoopAttack[curAttackMode].attackNumAndTm.isContinueAttack)

            {

                attackContinueTm = BossLoopAttack[curAttackMode].attackNumAndTm.attackContinueTm;

                curAttackMode++;

                curAttackNum = 0;

                //攻击方式循环

                if (curAttackMode >= BossLoopAttack.Length)

                {

                    curAttackMode = 0;

                    attackIntervalTm = LoopAttackIntervalTm;

                    GuangTouQiangAnimator.Play("Happy");

                }

                else

                {

                    // The wait before the next type comes from that next type's own
                    // attackTypeIntervalTm.
                    attackIntervalTm = BossLoopAttack[curAttackMode].attackTypeIntervalTm;

                }

            }

            else

            {

                // Worked example: with attackNum 3 and attackIntervalTime 0.5, shots one and two
                // each set a 0.5 s wait. Shot three makes curAttackNum 3, which moves to the next
                // type and resets the count.
                curAttackNum++;

                if (curAttackNum >= BossLoopAttack[curAttackMode].attackNumAndTm.attackNum)

                {

                    curAttackMode++;

                    curAttackNum = 0;

                    //攻击方式循环

                    if (curAttackMode >= BossLoopAttack.Length)

                    {

                        curAttackMode = 0;

                        attackIntervalTm = LoopAttackIntervalTm;

                        GuangTouQiangAnimator.Play("Happy");

                    }

                    else

                    {

                        attackIntervalTm = BossLoopAttack[curAttackMode].attackTypeIntervalTm;

                    }

                }

                else

                {

                    attackIntervalTm = BossLoopAttack[curAttackMode].attackNumAndTm.attackIntervalTime;

                }

            }

            //如果角色己死亡，则拳头只能发射第三种或者第四种子弹

            if (isFollowCAlreadDead)

            {

                // Runs after the counters advance, so an upcoming mode 0 becomes 2 and 1 becomes
                // 3, while modes 2 and 3 stay as they are.
                if (curAttackMode == 0 || curAttackMode == 1)

                {

                    curAttackMode += 2;

                }

                if (curAttackMode == 2)

                {

                    GuangTouQiangAnimator.Play("Happy");

                }

            }

            else if (curAttackMode == 0)

            {

                GuangTouQiangAnimator.Play("Happy");

            }

        }

        else

        {

            // Counting happens only on frames where CanAttack is set, so time spent in an attack
            // clip does not shorten the next wait.
            attackIntervalTm -= Tool.deltaTime;

            for (int i = 0; i < BossLoopAttack[curAttackMode].LightSign.Length; i++)

            {

                // Only indicators that were off get switched on. The mode 3 warning sound
                // therefore plays once for each indicator switched on, not every frame.
                if (!BossLoopAttack[curAttackMode].LightSign[i].gameObject.activeSelf)

                {

                    BossLoopAttack[curAttackMode].LightSign[i].gameObject.SetActive(true);

                    if (curAttackMode == 3)

                    {

                        SoundEffectMgr.self.SetPlayEffectAC(BigDaoDanTip);

                    }

                }

            }



        }

    }



    /// <summary>

    /// 设置角色相关数据

    /// </summary>

    void SetCheckData()

    {

        // Latches the FollowC death once per fight.
        if (FollowC.self && FollowC.self.isDead && !isFollowCAlreadDead)

        {

            isFollowCAlreadDead = true;

        }

        // Counts the continuous-attack timer down by Tool.deltaTime and holds it at 0 once it runs
        // out. The teaching checks run after this.
        if (attackContinueTm <= 0)

        {

            attackContinueTm = 0;

        }

        else

        {

            attackContinueTm -= Tool.deltaTime;

        }

        SetTeach();

    }

    /// <summary>
    /// Applies a hit. Hits are ignored once HP is gone, when damage is not positive, or before the
    /// intro ends. The HP check also means the death branch below runs only once.
    /// </summary>
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, HurtType hurtType, float debuffTm,

        HurtEffectType hurtEffectType)

    {

        if (curHp <= 0 || attack <= 0 || !isCanBeAttack)

        {

            return;

        }

        curHp -= attack;



        // GetComponent on this object finds this Boss0_1, so every accepted hit adds
        // killBossCollectN to the combination collect.
        if (myTF.GetComponent<Boss0_1>() || myTF.GetComponent<Boss0_1>() || myTF.GetComponent<Boss0>() ||

            myTF.GetComponent<Boss1>())

        {

            PlayerCombinationMgr.Instance.AddCombinationCollect(PlayerCombinationMgr.Instance.killBossCollectN);

        }



        // Hits of 9999 or more change HP and the bar but spawn no floating number.
        if (attack < 9999)

        {

            Vector3 uiHurtPos =

                new Vector3(bodyCenterV3.x, bodyCenterV3.y + UnityEngine.Random.Range(-HurtNumY, HurtNumY),

                    bodyCenterV3.z + UnityEngine.Random.Range(-HurtNumZ, HurtNumZ));

            if (isCrit)

            {

                Data.self.uiPool.SetSpawn(CommonObj.self.uiCriticalHurtNumObj, uiHurtPos)

                    .GetComponent<UINumber>().SetImaNum(attack);

            }

            else

            {

                Data.self.uiPool.SetSpawn(CommonObj.self.uiHurtNumObj, uiHurtPos).GetComponent<UINumber>()

                    .SetImaNum(attack);

            }

        }

        if (GamePanel.self)

            GamePanel.self.showBossHp(curHp, CurChapterBossHpOfOne, maxHp, ChapterBossEnum.Boss_QG);

        if (curHp > 0)

        {

            switch (hurtType)

            {

                case HurtType.None:

                    break;

                case HurtType.Red:

                    break;

                default:

                    break;

            }

        }

        else

        {

            // setDead is handed to Tool.SetCoroutine with 1, after the Angry animation starts,
            // rather than called here directly.
            GuangTouQiangAnimator.Play("Angry");

            Tool.SetCoroutine(this, () => { setDead(); }, 1);

        }

    }



    /// <summary>
    /// Ends the fight once. It stops every attack object, starts the death effect chain, plays a
    /// random defeat clip and undoes any fog or sky weather.
    /// </summary>
    protected override void setDead()

    {

        if (isDead)

            return;

        isDead = true;

        // An attack whose hit has not fired yet ends without it.
        isAttackFire = false;

        setNonAttack();

        StartCoroutine(StartDead());

        // Random.Range with ints excludes the upper bound, so any index from 0 to
        // QianggeFaile.Length minus 1 can be picked.
        SoundEffectMgr.self.SetPlayEffectAC(QianggeFaile[UnityEngine.Random.Range(0, QianggeFaile.Length)]);

        if (WeatherMgr.Instance.isFog)

        {

            WeatherMgr.Instance.BackFog(0f, 1f);

        }

        if (WeatherMgr.Instance.isSky)

        {

            WeatherMgr.Instance.BackSky(1);

        }

    }



    /// <summary>
    /// Plays each _Dead entry in order, at its own point or at the body centre when none is set,
    /// and waits EffectCD seconds after each. With three entries of 0.5 s, the object deactivates
    /// about 1.5 s after the chain starts.
    /// </summary>
    IEnumerator StartDead()

    {

        for (int i = 0; i < _Dead.Length; i++)

        {

            Data.self.objectPool.SetSpawn(_Dead[i].EffectObj,

                _Dead[i].effectPointTF != null ? _Dead[i].effectPointTF.position : bodyCenterV3, Quaternion.identity);

            if (_Dead[i].effectAC != null)

            {

                SoundEffectMgr.self.SetPlayEffectAC(_Dead[i].effectAC);

            }

            if (_Dead[i].isShakeCamera)

            {

                CameraMgr.self.shakeScreen(ShakeType.shakeType1);

            }



            if (i == _Dead.Length - 1) //最后一个死亡特效关掉主体

            {

                MyBodyTF.gameObject.SetActive(false);



            }

            yield return new WaitForSeconds(_Dead[i].EffectCD);

        }

        // Cleanup runs only after the whole chain. Deactivating the object also triggers
        // OnDisable.
        Data.self.curAttackBossNum--;

        Data.self.curGroundEnemyBionts.Remove(this);

        Data.self.setAllEnemyDead();

        ChapterMgr.self.CurLockBoss = null;

        gameObject.SetActive(false);

        Data.self.endLessAttackEnemy++;



    }



    /// <summary>
    /// Order matters. bodyCenterV3 is refreshed first for damage numbers and effects. The state
    /// check then runs, so it can end an attack and set CanAttack before SetBossAttack reads it in
    /// the same frame.
    /// </summary>
    void Update()

    {

        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;

        SetCheckAnimState();

        SetBossAttack();

        SetCheckData();



    }



    void setNonAttack()

    {

        for (int i = 0; i < BossAttackTFs.Length; i++)

        {

            BossAttackTFs[i].gameObject.SetActive(false);

        }

    }



    /// <summary>
    /// Makes sure no attack object stays active after the boss is disabled.
    /// </summary>
    private void OnDisable()

    {

        setNonAttack();

    }



    /// <summary>
    /// Tutorial prompts for chapter index 0 in main-line mode; each one opens at most once per
    /// enable.
    /// </summary>
    void SetTeach()

    {

        if (Data.self.curGameMode != GameMode.MainLine || GamePanel.self == null) return;



        if (Data.self.selectChapterI == 0)

        {

            // Multiplying by 1.0f makes the ratio floating-point. With a maximum of 1000, HP 750
            // gives 0.75, which meets the default 0.75 threshold. That opens the try-role panel,
            // unless curPlayerI is 4.
            if (Data.self.curPlayerI != 4 && (curHp * 1.0f / (baseblood + bloodadd * Data.self.GetChapterLv()) <= tryRoleHpPercent) && !IsUseRobotTank)

            {

                PanelTryUseRole.OpenPanel(RoleType.T_Tank, 4, false, false, null, false);

                IsUseRobotTank = true;

            }

            // Uses the same ratio against teachSkillHpPercent. At the default 0.2, HP 200 of 1000
            // opens the skill lesson pointing at the first skill button.
            if (curHp * 1.0f / (baseblood + bloodadd * Data.self.GetChapterLv()) <= teachSkillHpPercent && !IsTeachSkill)

            {

                PanelTeach.OpenPanel(TeachEnum.Teach_Tank1_Skill, GamePanel.self.playerSkillBtn[0].transform, Data.self.selectChapterI);

                IsTeachSkill = true;

            }

        }

    }

}
