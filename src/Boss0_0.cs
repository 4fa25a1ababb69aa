/*
 * Runs a first-stage boss from its entrance through a looping attack schedule to death, with an
 * optional hand-over to a second-stage boss. OnEnable registers it in the shared Data lists, reads
 * its per-group HP from the current chapter's config and calls setInit, which locks player control
 * and starts the ShowStart animation. Every Update refreshes the body center. SetCheckAnimState
 * then advances states from animator progress, SetBossAttack counts down and launches the next
 * scheduled attack, and SetCheckData ticks the continuous-attack timer. Hits are ignored until the
 * boss stops walking. On death, StartDead plays effects and then either disables the object or
 * leads to BigBoss spawning.
 */
using UnityEngine;
using System.Collections;
using System;

public class Boss0_0 : Enemy {
    /// <summary>
    /// SetAnimParam writes the numeric value of each member to the animator's StateI integer, so
    /// this order has to match the animator's transition conditions.
    /// </summary>
    public enum StateEnum {
        Idle,
        Move,
        LeftAttack,
        RightAttack,
        ShowRobotPre,
        ShowStart
    }

    /// <summary>
    /// Attack schedule walked in order by SetBossAttack. Entry 0 always launches a left attack and
    /// every later entry a right attack, and after the last entry the schedule wraps back to 0.
    /// </summary>
    public attackType[] BossLoopAttack;
    public BossType bossType;
    public GameObject BigBoss;
    public Transform[] Attacks;
    public Transform RightAttackLight;
    public Transform BossCamera;
    public float RightAttackAnima;

    public Transform[] RedBodyTF;
    public Transform[] BodyTF;

    [NonSerialized]
    public Transform targetTF;

    public float showBigBossTm = 1f;
    /// <summary>
    /// Wait before the first attack and after each full pass through BossLoopAttack.
    /// </summary>
    public float LoopAttackIntervalTm;
    private float attackIntervalTm;
    /// <summary>
    /// Seconds left in a continuous attack. SetCheckData counts it down and clamps it at 0, and the
    /// LeftAttack state ends only once it is 0 or below.
    /// </summary>
    private float attackContinueTm;
    private bool CanAttack;
    /// <summary>
    /// Set on entering an attack state so SetCheckAnimState switches the hitbox on exactly once,
    /// then cleared; after that the state waits for the attack to finish.
    /// </summary>
    private bool isAttackFire;
    /// <summary>
    /// Stays false through the entrance, so SetReceiveAttack drops all damage until the boss stops
    /// walking.
    /// </summary>
    private bool isCanBeAttack;
    private int curAttackMode;   //当前攻击模式
    private int curAttackNum;    //当前攻击数量
    private int curAttackI;
    private int CurChapterBossHpOfOne;//当前章节boss一组的血量

    public AudioClip XiongErSpeak;
    public AudioClip QianggeCome;
    public AudioClip QianggeAngry;
    public AudioClip RightAttackAudio;

    public Animator ThisAnimator;
    public Animator GuangTouQiangAnimator;
    public StateEnum curStateEnum = StateEnum.Idle;
    private static string stateI_Str = "StateI";

    public AudioClip WalkAudioClip;
    public GameObject shakeCamera;
    public float HurtNumY = 2f;
    public float HurtNumZ = 2f;
    private bool isPlaying;
    private float moveAudioLength;
    /// <summary>
    /// Fraction of the camera's z area at which the walk-in stops; see the Move case.
    /// </summary>
    private float bossEndPosOfView = 0.5f;

    [Serializable]
    public class attNumAndTime {

        public bool isContinueAttack;
        [KV.VisibilityWithBool("isContinueAttack", false)]
        public int attackNum;
        [KV.VisibilityWithBool("isContinueAttack", true)]
        public float attackContinueTm;

        [KV.VisibilityWithBool("isContinueAttack", false)]
        public float attackIntervalTime;
    }

    [Serializable]
    public class attackType {
        public attNumAndTime attackNumAndTm;
        /// <summary>
        /// Wait before this entry's first attack, applied when the schedule advances into it from
        /// the previous entry.
        /// </summary>
        public float attackTypeIntervalTm;
    }

    void Awake() {
        // Radius and center are converted to world size using the x scale alone.
        myTF = transform;
        thisCapsuleCollider = GetComponent<CapsuleCollider>();
        bodyRadius = thisCapsuleCollider.radius * myTF.localScale.x;
        capsuleColliderCenterV3 = thisCapsuleCollider.center * myTF.localScale.x;
        myTFWidth = 20f;
    }

    // Use this for initialization
    void OnEnable() {
        targetTF = Player.self.myTF;
        // The matching decrement in setDead happens only when there is no second stage.
        Data.self.curAttackBossNum++;
        Data.self.curGroundEnemyBionts.Add(this);
        BossCamera.gameObject.SetActive(true);
        Data.self.BeBossComeCamera = true;

        // Takes the first config whose bossType matches; with no match, CurChapterBossHpOfOne
        // keeps its previous value.
        foreach (BoosHpConfigue hpConfig in ChapterMgr.self.chaptersCtrl[Data.self.selectChapterI].BossHpConfigues) {
            if (hpConfig.bossType == bossType) {
                CurChapterBossHpOfOne = hpConfig.BossHpOfOne;
                break;
            }
        }

        // Parts hidden by StartDead on an earlier death are shown again, so a reused object starts
        // visible.
        for (int i = 0; i < BodyTF.Length; i++) {
            BodyTF[i].gameObject.SetActive(true);
        }

        setInit();
    }

    void setInit() {
        isDead = false;
        // For example, baseblood 1000, bloodadd 200 and chapter level 3 give 1600 HP.
        maxHp = baseblood + bloodadd * Data.self.GetChapterLv();//maxHp 最大血量=怪物基础血量+怪物血量随章节增加
        curHp = maxHp;
        isCanBeAttack = false;
        CanAttack = false;
        curAttackMode = 0;
        curAttackNum = 0;
        myTF.eulerAngles = new Vector3(0, 180, 0);
        // Reset to Idle first because SetState refuses every change while the state is
        // ShowRobotPre, which a previous death with a second stage leaves behind.
        curStateEnum = StateEnum.Idle;
        SetState(StateEnum.ShowStart);
        attackIntervalTm = LoopAttackIntervalTm;
        // Player control, the standby flags and the buttons stay locked until the Move case in
        // SetCheckAnimState releases them.
        Player.self.IsDisControl = true;
        ChapterMgr.self.CurLockBoss = this;
        if (FollowT.self) {
            FollowT.self.setisstandby(true);
        }
        if (FollowC.self) {
            FollowC.self.setisstandby(true);
        }
        Data.self.beBtnDisable = true;
        if (GamePanel.self) {
            GamePanel.self.showBossHp(curHp, CurChapterBossHpOfOne, maxHp, ChapterBossEnum.Boss_QG);
        }
    }

    /// <summary>
    /// Once the state is ShowRobotPre, no further change goes through. The attack-end paths call
    /// SetAnimParam directly and so skip this guard.
    /// </summary>
    void SetState(StateEnum stateEnum) {
        if (curStateEnum == StateEnum.ShowRobotPre) {
            return;
        }
        SetAnimParam(stateEnum);
    }

    /// <summary>
    /// Runs the side effects of entering a state, then writes the state's int to the animator and
    /// records it. Attack states clear CanAttack, so SetBossAttack pauses until the attack ends.
    /// </summary>
    void SetAnimParam(StateEnum stateEnum) {
        switch (stateEnum) {
            case StateEnum.Idle:
                break;
            case StateEnum.Move:
                break;
            case StateEnum.ShowStart:
                GuangTouQiangAnimator.Play("Start");
                SoundEffectMgr.self.SetPlayEffectAC(QianggeCome);
                break;
            case StateEnum.LeftAttack:
                isAttackFire = true;
                CanAttack = false;
                break;
            case StateEnum.RightAttack:
                isAttackFire = true;
                CanAttack = false;
                RightAttackLight.gameObject.SetActive(true);
                break;
            case StateEnum.ShowRobotPre:
                GuangTouQiangAnimator.Play("Angry");
                SoundEffectMgr.self.SetPlayEffectAC(QianggeAngry);
                break;
        }
        ThisAnimator.SetInteger(stateI_Str, (int)stateEnum);
        curStateEnum = stateEnum;
    }

    /// <summary>
    /// Polls animator layer 0 and acts only while the current animator state has the expected name,
    /// so the logic waits for each transition to arrive.
    /// </summary>
    void SetCheckAnimState() {
        curAnimatorStateInfo = ThisAnimator.GetCurrentAnimatorStateInfo(0);
        switch (curStateEnum) {
            case StateEnum.Move:
                if (curAnimatorStateInfo.IsName("Move")) {
                    // Stops once the boss is within half the camera z area of the player; with
                    // TheCameraZArea 40, the walk ends when the z gap is 20 or less. Until then
                    // the boss walks forward at MoveSpeed.
                    if (myTF.position.z - targetTF.position.z <= bossEndPosOfView * CameraMgr.self.TheCameraZArea) {
                        SetState(StateEnum.Idle);
                        SoundEffectMgr.self.SetPlayEffectAC(XiongErSpeak);
                        CanAttack = true;
                        isCanBeAttack = true;
                        Data.self.BeBossComeCamera = false;
                        BossCamera.gameObject.SetActive(false);
                        Player.self.IsDisControl = false;
                        if (FollowT.self) {
                            FollowT.self.setisstandby(false);
                        }
                        if (FollowC.self) {
                            FollowC.self.setisstandby(false);
                        }
                        Data.self.beBtnDisable = false;
                        Data.self.bePlayerShieldStartTime = true;
                        // With the boss at z 100 and TheCameraZArea 40, the two points passed are
                        // at z 75 and z 115.
                        CameraMgr.self.SetDoor(false, myTF.position + new Vector3(0, 0, 15) - new Vector3(0, 0, CameraMgr.self.TheCameraZArea), myTF.position + new Vector3(0, 0, 15));
                    } else {
                        myTF.Translate(Vector3.forward * MoveSpeed * Tool.deltaTime);
                    }

                }
                break;
            case StateEnum.ShowStart:
                if (curAnimatorStateInfo.IsName("Start")) {
                    // A normalizedTime of 1 means the clip has played through once.
                    if (curAnimatorStateInfo.normalizedTime >= 1) {
                        SetState(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.LeftAttack:
                if (curAnimatorStateInfo.IsName("LeftAttack")) {
                    if (isAttackFire) {
                        isAttackFire = false;
                        Attacks[0].gameObject.SetActive(true);
                    } else {
                        // A count-based entry never sets attackContinueTm, so it is already 0 and
                        // the hitbox goes off on the next check. A continuous entry keeps the
                        // hitbox on until the timer empties.
                        if (attackContinueTm <= 0) {
                            Attacks[0].gameObject.SetActive(false);
                            SetAnimParam(StateEnum.Idle);
                            CanAttack = true;
                        }
                    }
                }
                break;
            case StateEnum.RightAttack:
                if (curAnimatorStateInfo.IsName("RightAttack")) {
                    if (isAttackFire) {
                        // The hit fires partway into the clip (at 40% with RightAttackAnima 0.4),
                        // and the attack ends when the clip finishes.
                        if (curAnimatorStateInfo.normalizedTime >= RightAttackAnima) {
                            isAttackFire = false;
                            Attacks[1].gameObject.SetActive(true);
                            SoundEffectMgr.self.SetPlayEffectAC(RightAttackAudio);
                        }
                    } else {
                        if (curAnimatorStateInfo.normalizedTime >= 1f) {
                            Attacks[1].gameObject.SetActive(false);
                            SetAnimParam(StateEnum.Idle);
                            CanAttack = true;
                            RightAttackLight.gameObject.SetActive(false);
                        }
                    }
                }
                break;
            case StateEnum.ShowRobotPre:
                if (curAnimatorStateInfo.IsName("ShowRobotPre")) {
                    if (curAnimatorStateInfo.normalizedTime >= 1) {
                        StartCoroutine(showBigBoss());
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Decides in StartDead between disabling on death and the ShowRobotPre hand-over, and in
    /// setDead whether the boss count is given back.
    /// </summary>
    public bool IsHaveBigBoss = false;//是否有二阶段Boss

    /// <summary>
    /// Waits showBigBossTm seconds, then spawns BigBoss at this position and disables this object.
    /// </summary>
    IEnumerator showBigBoss() {
        yield return new WaitForSeconds(showBigBossTm);
        // Cleared before the spawn so CurLockBoss no longer refers to this object.
        ChapterMgr.self.CurLockBoss = null;
        Data.self.objectPool.SetSpawn(BigBoss, myTF.position, Quaternion.identity, null, true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置boos的攻击
    /// </summary>
    void SetBossAttack() {
        // CanAttack is false during the entrance and while an attack plays, so the countdown also
        // pauses then.
        if (!CanAttack || isDead) {
            return;
        }
        if (attackIntervalTm <= 0) {
            // Example with entry 0 count-based (attackNum 3, attackIntervalTime 1) and entry 1
            // continuous (attackContinueTm 2, attackTypeIntervalTm 4): three left attacks 1 s
            // apart, a 4 s wait, one right attack, then LoopAttackIntervalTm and back to entry 0.
            if (curAttackMode == 0) {
                SetState(StateEnum.LeftAttack);
            } else {
                SetState(StateEnum.RightAttack);
            }
            if (curAttackMode == 0) {
                GuangTouQiangAnimator.Play("Happy");
            }
            // A continuous entry runs one attack per pass and advances at once, storing the
            // attack's duration in attackContinueTm.
            if (BossLoopAttack[curAttackMode].attackNumAndTm.isContinueAttack) {
                attackContinueTm = BossLoopAttack[curAttackMode].attackNumAndTm.attackContinueTm;
                curAttackMode++;
                curAttackNum = 0;
                if (curAttackMode >= BossLoopAttack.Length) {//第一个轮回结束
                    curAttackMode = 0;
                    attackIntervalTm = LoopAttackIntervalTm;
                    GuangTouQiangAnimator.Play("Happy");
                } else {
                    attackIntervalTm = BossLoopAttack[curAttackMode].attackTypeIntervalTm;
                }
            } else {
                curAttackNum++;
                if (curAttackNum >= BossLoopAttack[curAttackMode].attackNumAndTm.attackNum) {   //运行时的攻击模式的攻击次数达到的时候
                    curAttackMode++;
                    curAttackNum = 0;
                    if (curAttackMode >= BossLoopAttack.Length) {//第一个轮回结束
                        curAttackMode = 0;
                        attackIntervalTm = LoopAttackIntervalTm;
                        GuangTouQiangAnimator.Play("Happy");
                    } else {
                        attackIntervalTm = BossLoopAttack[curAttackMode].attackTypeIntervalTm;
                    }
                } else {
                    // More attacks remain in this entry, so wait its per-attack interval.
                    attackIntervalTm = BossLoopAttack[curAttackMode].attackNumAndTm.attackIntervalTime;
                }
            }

        } else {
            attackIntervalTm -= Tool.deltaTime;
        }
    }

    void SetCheckData() {
        // Clamped at 0 so that a count-based left attack, which never sets this value, finds it
        // already run out.
        if (attackContinueTm <= 0) {
            attackContinueTm = 0;
        } else {
            attackContinueTm -= Tool.deltaTime;
        }
        checkMoveAudio();
    }

    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, HurtType hurtType, float debuffTm, HurtEffectType hurtEffectType) {
        // Ignores hits once HP is gone, hits with zero or negative damage, and any hit before the
        // entrance finishes.
        if (curHp <= 0 || attack <= 0 || !isCanBeAttack) {
            return;
        }

        curHp -= attack;

        if (myTF.GetComponent<Boss0_1>() || myTF.GetComponent<Boss0_1>() || myTF.GetComponent<Boss0>() ||
            myTF.GetComponent<Boss1>()) // 如果是四章以后的boss 加组合值
        {
            PlayerCombinationMgr.Instance.AddCombinationCollect(PlayerCombinationMgr.Instance.killBossCollectN);
        }
        // Damage numbers appear only below 9999. With HurtNumY 2, the number appears up to 2 units
        // above or below the body center.
        if (attack < 9999) {
            Vector3 InPoint = new Vector3(bodyCenterV3.x, bodyCenterV3.y + UnityEngine.Random.Range(-HurtNumY, HurtNumY), bodyCenterV3.z + UnityEngine.Random.Range(-HurtNumZ, HurtNumZ));
            if (isCrit) {
                Data.self.uiPool.SetSpawn(CommonObj.self.uiCriticalHurtNumObj, InPoint, Quaternion.identity, null, true).GetComponent<UINumber>().SetImaNum(attack);
            } else {
                Data.self.uiPool.SetSpawn(CommonObj.self.uiHurtNumObj, InPoint, Quaternion.identity, null, true).GetComponent<UINumber>().SetImaNum(attack);
            }
        }
        if (GamePanel.self) {
            GamePanel.self.showBossHp(curHp, CurChapterBossHpOfOne, maxHp, ChapterBossEnum.Boss_QG);
        }
        // HP may drop below zero; the guard at the top then drops any later hits.
        if (curHp <= 0) {   //目前已经死亡了
            setDead();
        }
    }

    // Update is called once per frame
    void Update() {
        // Refreshed first because hurt-number positions and death effects both read the body
        // center.
        bodyCenterV3 = capsuleColliderCenterV3 + myTF.position;
        SetCheckAnimState();
        SetBossAttack();
        SetCheckData();
    }

    protected override void setDead() {
        if (isDead) {
            return;
        }
        isDead = true;
        // With a second stage, the boss count added in OnEnable is not given back here.
        if (!IsHaveBigBoss) {
            Data.self.curAttackBossNum--;
        }
        Data.self.curGroundEnemyBionts.Remove(this);
        Data.self.endLessAttackEnemy++;

        // An attack whose hit has not fired yet ends without it.
        isAttackFire = false;
        // Hitboxes go off at once, before the death effects finish.
        setNonAttack();
        StartCoroutine(StartDead());
    }

    IEnumerator StartDead() {
        // Each death effect spawns at its own point, or at the body center if it has none, and the
        // next one waits EffectCD seconds.
        for (int i = 0; i < _Dead.Length; i++) {
            Data.self.objectPool.SetSpawn(_Dead[i].EffectObj, (_Dead[i].effectPointTF == null) ? bodyCenterV3 : _Dead[i].effectPointTF.position, Quaternion.identity, null, true);
            if (_Dead[i].effectAC != null) {
                SoundEffectMgr.self.SetPlayEffectAC(_Dead[i].effectAC);
            }
            yield return new WaitForSeconds(_Dead[i].EffectCD);
        }
        for (int i = 0; i < BodyTF.Length; i++) {
            BodyTF[i].gameObject.SetActive(false);
        }
        // ShowRobotPre is set while the object stays active, so SetCheckAnimState can watch that
        // clip and start showBigBoss.
        if (IsHaveBigBoss) {
            SetState(StateEnum.ShowRobotPre);
            Player.self.IsDisControl = true;
        } else {
            gameObject.SetActive(false);
        }
    }

    void setNonAttack() {
        for (int i = 0; i < Attacks.Length; i++) {
            Attacks[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hitboxes are switched off whenever the object is disabled, including after showBigBoss.
    /// </summary>
    void OnDisable() {
        setNonAttack();
    }

    /// <summary>
    /// Plays the walk clip on the speak channel and switches on shakeCamera when one is assigned;
    /// Boss0_0Event forwards calls here.
    /// </summary>
    public void playMoveAudio() {
        SoundEffectMgr.self.SetPlaySpeakAC(WalkAudioClip);
        isPlaying = true;
        moveAudioLength = 0.8f;
        if (shakeCamera != null) {
            shakeCamera.SetActive(true);
        }
    }

    void checkMoveAudio() {
    }
}
