/*
 * Runs a boss that roars, walks toward the player and then cycles through three attacks, all paced
 * by the animator's current clip. OnEnable and setInit make the boss invincible, lock player
 * control and switch on the entrance camera. SetCheckAnimState moves it through Roar and Move and
 * releases all of that once it is close enough. From then on, SetBossAttack picks attacks on a
 * timer while IsStartAttack is set, and SetCheckAnimState re-enables scheduling when each clip
 * finishes. SetReceiveAttack lowers HP, setDead switches to the Dead state, and StartDead plays
 * the death effects and deactivates the object.
 */
using System;

using System.Collections;

using UnityEngine;



public class Boss1 : Enemy

{

    /// <summary>
    /// Cast to int and written to the animator's StateI parameter, so the member order fixes the
    /// values: Idle 0, Dead 1, Move 2, NormalAttack 3, CallMonster 4, Skill 5, Roar 6, sprint 7.
    /// </summary>
    public enum StateEnum

    {

        Idle,

        Dead,

        Move,

        NormalAttack,

        CallMonster,

        Skill,

        Roar,

        sprint,

    }





    [NonSerialized]

    public Transform targetTF;

    /// <summary>
    /// Active only during the entrance, from OnEnable until the boss stops walking.
    /// </summary>
    public Transform BossCamera;

    public Transform SkillTF;

    public Transform CallMonsterTF;

    public Transform NormalAttackTF;

    public Transform RoarEffectTF;



    /// <summary>
    /// Fraction of CameraMgr.TheCameraZArea that sets how close in z the boss walks before it
    /// stops.
    /// </summary>
    [Range(0f, 1f)]

    public float bossEndPosOfView;

    public float AttackDistance;

    public float LoopAttackIntervalTm;

    /// <summary>
    /// Wait after the last Skill before CallMonster.
    /// </summary>
    public float SkillAndCallMonsterInterval;

    /// <summary>
    /// Wait between CallMonster and the first NormalAttack.
    /// </summary>
    public float CallMonsterAndNormalAttackInterval;

    public int NormalAttackNums;

    public float NormalAttackInterval;

    public int SkillAttackNums;

    public float SkillAttackInterval;



    private float attackIntervalTm;

    int CurChapterBossHpOfOne;

    private int curAttackMode;

    private int curAttackNum;



    /// <summary>
    /// Blocks all damage from setInit until the boss reaches its stopping point.
    /// </summary>
    private bool IsInvincible;

    /// <summary>
    /// False during the Skill phase of the cycle, and true during the CallMonster and NormalAttack
    /// phase.
    /// </summary>
    private bool CanNormalAttack;

    /// <summary>
    /// Set once CallMonster has been used in the current cycle, so the attacks that follow are
    /// NormalAttack.
    /// </summary>
    private bool IsCallMonster;

    private bool isAttackFire;

    /// <summary>
    /// Gates SetBossAttack. It is cleared when an attack state is set and set again when that clip
    /// finishes, so the interval counts down only between attacks.
    /// </summary>
    private bool IsStartAttack;

    /// <summary>
    /// Lets the roar effect and sound fire once per Roar or CallMonster clip.
    /// </summary>
    private bool ShowRoarEffect;

    public float HurtNumY = 2;

    public float HurtNumZ = 2;



    public Animator ThisAnimator;

    public StateEnum curStateEnum;

    public AudioClip RoarAudioClip;

    public AudioClip WalkAudioClip;

    public BossType bossType;



    static string stateI_Str = "StateI";



    void Awake()

    {

        myTF = transform;

        thisCapsuleCollider = GetComponent<CapsuleCollider>();

        bodyRadius = thisCapsuleCollider.radius * myTF.localScale.x;

        capsuleColliderCenterV3 = thisCapsuleCollider.center * myTF.localScale.x;

        myTFWidth = 7;

    }

    void Start()

    {



    }



    /// <summary>
    /// Registers the boss and raises the boss count that StartDead lowers again. It then switches
    /// on the entrance camera, looks up the HP-bar setting and calls setInit.
    /// </summary>
    void OnEnable()

    {

        isDead = false;

        targetTF = Player.self.myTF;

        // Keeps the animator's current speed in the inherited anispeed field.
        anispeed = ThisAnimator.speed;

        Data.self.curAttackBossNum++;

        Data.self.curGroundEnemyBionts.Add(this);

        BossCamera.gameObject.SetActive(true);

        Data.self.BeBossComeCamera = true;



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
    /// Starts the entrance: full HP, invincible, no attacking, player control and buttons locked,
    /// followers on standby, then the Roar state.
    /// </summary>
    void setInit()

    {

        maxHp = baseblood + bloodadd * Data.self.GetChapterLv();

        curHp = maxHp;

        myTF.eulerAngles = new Vector3(0, 180, 0);

        IsInvincible = true;

        CanNormalAttack = false;

        IsStartAttack = false;

        curStateEnum = StateEnum.Idle;

        SetState(StateEnum.Roar);

        ChapterMgr.self.CurLockBoss = this;

        Player.self.IsDisControl = true;

        if (FollowT.self) FollowT.self.setisstandby(true);

        if (FollowC.self) FollowC.self.setisstandby(true);

        Data.self.beBtnDisable = true;

        if (GamePanel.self)

            GamePanel.self.showBossHp(curHp, CurChapterBossHpOfOne, maxHp, ChapterBossEnum.Boss_Pig);

    }



    void SetState(StateEnum stateEnum)

    {

        SetAnimParam(stateEnum);

    }



    /// <summary>
    /// Arms the flags for a state, then writes the state to the animator and to curStateEnum.
    /// Attack states clear IsStartAttack so no second attack is picked while one plays. They also
    /// set isAttackFire so the attack object is switched on once.
    /// </summary>
    void SetAnimParam(StateEnum stateEnum)

    {

        switch (stateEnum)

        {

            case StateEnum.Idle:



                break;

            case StateEnum.Dead:



                break;

            case StateEnum.Move:



                break;

            case StateEnum.Roar:

                ShowRoarEffect = true;

                break;

            case StateEnum.Skill:

                IsStartAttack = false;

                isAttackFire = true;

                break;

            case StateEnum.CallMonster:

                ShowRoarEffect = true;

                IsStartAttack = false;

                isAttackFire = true;

                break;

            case StateEnum.NormalAttack:

                IsStartAttack = false;

                isAttackFire = true;

                break;

        }

        ThisAnimator.SetInteger(stateI_Str, (int)stateEnum);

        curStateEnum = stateEnum;

    }



    /// <summary>
    /// Drives the states from animator layer 0. Each case waits until the animator is actually in
    /// the matching clip, so frames spent transitioning do nothing.
    /// </summary>
    void SetCheckAnimState()

    {

        curAnimatorStateInfo = ThisAnimator.GetCurrentAnimatorStateInfo(0);

        switch (curStateEnum)

        {
            case StateEnum.Roar:
                if (curAnimatorStateInfo.IsName("Roar"))
                {

                    // At 40 percent of the clip, the roar effect and sound fire once. The else
                    // keeps that same frame from also ending the state.
                    if (ShowRoarEffect && curAnimatorStateInfo.normalizedTime >= .4)

                    {

                        RoarEffectTF.gameObject.SetActive(true);

                        ShowRoarEffect = false;

                        SoundEffectMgr.self.SetPlayEffectAC(RoarAudioClip);

                    }

                    else if (curAnimatorStateInfo.normalizedTime >= 1)

                    {

                        SetState(StateEnum.Move);

                    }

                }

                break;

            case StateEnum.Move:

                // Walks until the z gap to the player is within bossEndPosOfView times the
                // camera's z area. For example, with TheCameraZArea 30 and bossEndPosOfView 0.5,
                // the boss stops at 15 units.
                if (curAnimatorStateInfo.IsName("Move"))

                {

                    // 在一定距离内切换IDLE

                    if (myTF.position.z - targetTF.position.z <= bossEndPosOfView * CameraMgr.self.TheCameraZArea)

                    {

                        // Arrival ends the entrance. Damage and attacks are enabled, and control,
                        // camera, followers and buttons are handed back.
                        SetState(StateEnum.Idle);

                        IsInvincible = false;

                        IsStartAttack = true;

                        BossCamera.gameObject.SetActive(false);

                        Data.self.BeBossComeCamera = false;

                        Player.self.IsDisControl = false;

                        if (FollowT.self) FollowT.self.setisstandby(false);

                        if (FollowC.self) FollowC.self.setisstandby(false);

                        Data.self.beBtnDisable = false;

                        //开启玩家无敌时间

                        Data.self.bePlayerShieldStartTime = true;

                        // Closes the arena between boss z+8 minus TheCameraZArea and boss z+8.
                        CameraMgr.self.SetDoor(false, myTF.position + new Vector3(0, 0, 8) - new Vector3(0, 0, CameraMgr.self.TheCameraZArea), myTF.position + new Vector3(0, 0, 8)); //设置关门效果

                    }

                    else

                    {

                        // The boss faces 180 degrees about Y, so a local forward step lowers its
                        // world z and shrinks the gap checked above.
                        myTF.Translate(Vector3.forward * MoveSpeed * Tool.deltaTime);

                        playMoveAudio();

                    }

                }

                break;

            case StateEnum.Skill:

                // Skill, CallMonster and NormalAttack follow one pattern. The attack object is
                // switched on in the first frame of the clip. Scheduling is re-enabled and the
                // state returns to Idle once the clip has played through.
                if (curAnimatorStateInfo.IsName("Skill"))

                {

                    if (isAttackFire)

                    {

                        SkillTF.gameObject.SetActive(true);

                        isAttackFire = false;

                    }

                    if (curAnimatorStateInfo.normalizedTime >= 1)

                    {

                        IsStartAttack = true;

                        SetState(StateEnum.Idle);

                    }

                }

                break;

            case StateEnum.CallMonster:

                if (curAnimatorStateInfo.IsName("CallMonster"))

                {

                    if (isAttackFire)

                    {

                        isAttackFire = false;

                        CallMonsterTF.gameObject.SetActive(true);

                    }

                    // CallMonster also roars at 40 percent, using the flag that SetAnimParam
                    // armed.
                    if (ShowRoarEffect && curAnimatorStateInfo.normalizedTime >= .4)

                    {

                        RoarEffectTF.gameObject.SetActive(true);

                        ShowRoarEffect = false;

                        SoundEffectMgr.self.SetPlayEffectAC(RoarAudioClip);

                    }

                    else if (curAnimatorStateInfo.normalizedTime >= 1)

                    {

                        IsStartAttack = true;

                        SetState(StateEnum.Idle);

                    }

                }

                break;

            case StateEnum.NormalAttack:

                if (curAnimatorStateInfo.IsName("NormalAttack"))

                {

                    if (isAttackFire)

                    {

                        NormalAttackTF.gameObject.SetActive(true);

                        isAttackFire = false;

                    }

                    if (curAnimatorStateInfo.normalizedTime >= 1)

                    {

                        IsStartAttack = true;

                        SetState(StateEnum.Idle);

                    }

                }

                break;

            case StateEnum.Dead:

                // Death effects start once, after the Dead clip finishes; the state then leaves
                // Dead (the animator keeps the Dead clip), so they do not start again.
                if (curAnimatorStateInfo.IsName("Dead") && curAnimatorStateInfo.normalizedTime >= 1)

                {

                    curStateEnum = StateEnum.Idle;

                    StartCoroutine(StartDead());

                    if (DeadAudioClip != null)

                    {

                        SoundEffectMgr.self.SetPlayEffectAC(DeadAudioClip);

                    }



                }

                break;

        }

    }



    /// <summary>
    /// Runs the attack cycle only after arrival and between attacks. While the timer is not yet
    /// spent, it only counts down.
    /// </summary>
    void SetBossAttack()

    {

        if (isDead || !IsStartAttack)

            return;

        if (attackIntervalTm <= 0)

        {

            //第一个循环

            if (!CanNormalAttack)

            {

                SetState(StateEnum.Skill);

                curAttackNum++;

                // Example with SkillAttackNums 2: the first Skill sets a SkillAttackInterval wait.
                // The second Skill resets the count, switches to the second phase and waits
                // SkillAndCallMonsterInterval.
                if (curAttackNum >= SkillAttackNums)

                {

                    CanNormalAttack = true;

                    attackIntervalTm = SkillAndCallMonsterInterval;

                    curAttackNum = 0;

                }

                else

                {

                    attackIntervalTm = SkillAttackInterval;

                }



            }

            //第二个循环

            else

            {

                // Second phase: one CallMonster, then NormalAttackNums normal attacks. After the
                // last one, both phase flags reset and LoopAttackIntervalTm separates cycles.
                if (IsCallMonster)

                {

                    SetState(StateEnum.NormalAttack);

                    curAttackNum++;

                    if (curAttackNum >= NormalAttackNums)

                    {

                        CanNormalAttack = false;

                        IsCallMonster = false;

                        attackIntervalTm = LoopAttackIntervalTm;

                        curAttackNum = 0;

                    }

                    else

                    {

                        attackIntervalTm = NormalAttackInterval;

                    }

                }

                else

                {

                    // CallMonster does not count toward curAttackNum.
                    SetState(StateEnum.CallMonster);

                    IsCallMonster = true;

                    attackIntervalTm = CallMonsterAndNormalAttackInterval;

                }



            }

        }

        else

        {

            attackIntervalTm -= Tool.deltaTime;

        }



    }



    /// <summary>

    /// 设置角色相关数据

    /// </summary>

    void SetCheckData()

    {

        // Only the walk sound timer needs updating every frame.
        checkMoveAudio();

    }

    /// <summary>
    /// Applies a hit. It is ignored while invincible, after HP is gone, or for damage of 0 or less.
    /// </summary>
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, HurtType hurtType, float debuffTm,

         HurtEffectType hurtEffectType)

    {

        if (curHp <= 0 || attack <= 0 || IsInvincible)

        {

            return;

        }

        curHp -= attack;

        // GetComponent on this object finds this Boss1, so each accepted hit adds killBossCollectN
        // to the combination collect.
        if (myTF.GetComponent<Boss0_1>() || myTF.GetComponent<Boss0_1>() || myTF.GetComponent<Boss0>() || myTF.GetComponent<Boss1>())

        {

            PlayerCombinationMgr.Instance.AddCombinationCollect(PlayerCombinationMgr.Instance.killBossCollectN);

        }



        // Damage of 9999 or more shows no floating number.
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

            GamePanel.self.showBossHp(curHp, CurChapterBossHpOfOne, maxHp, ChapterBossEnum.Boss_Pig);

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

            // Death starts at once here. The effects wait for the Dead clip, which
            // SetCheckAnimState handles.
            setDead();

        }

    }

    /// <summary>
    /// Runs once. It stops the attack objects, requests the Dead clip and undoes any fog or sky
    /// weather.
    /// </summary>
    protected override void setDead()

    {

        if (isDead)

            return;

        isDead = true;



        setNonAttack();

        SetState(StateEnum.Dead);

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
    /// Plays each _Dead entry at its own point or at the body centre, waiting its EffectCD after
    /// each. It then unregisters the boss and deactivates it, which also runs OnDisable.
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

            yield return new WaitForSeconds(_Dead[i].EffectCD);

        }

        // Balances the increment made in OnEnable.
        Data.self.curAttackBossNum--;

        Data.self.curGroundEnemyBionts.Remove(this);

        Data.self.setAllEnemyDead();

        ChapterMgr.self.CurLockBoss = null;

        gameObject.SetActive(false);

        Data.self.endLessAttackEnemy++;

    }



    /// <summary>
    /// Refreshes bodyCenterV3 before anything else. The state check then runs ahead of
    /// SetBossAttack, so an IsStartAttack set by a finished clip is seen in the same frame.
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

        NormalAttackTF.gameObject.SetActive(false);

        SkillTF.gameObject.SetActive(false);

        CallMonsterTF.gameObject.SetActive(false);

    }



    /// <summary>
    /// Makes sure no attack object stays active after the boss is disabled.
    /// </summary>
    void OnDisable()

    {

        setNonAttack();

    }





    /// <summary>

    /// 是否播放了音效

    /// </summary>

    private bool isPlaying = false;



    /// <summary>

    /// 音效长度

    /// </summary>

    private float moveAudioLength;



    /// <summary>

    /// 播放js移动音效

    /// </summary>

    void playMoveAudio()

    {

        // Blocks replays while the previous walk sound's window is still open.
        if (isPlaying) return;

        SoundEffectMgr.self.SetPlaySpeakAC(WalkAudioClip);

        isPlaying = true;

        // The window is fixed at 0.8 s rather than read from WalkAudioClip, so while the boss
        // walks the sound restarts about every 0.8 s.
        moveAudioLength = 0.8f;

    }



    /// <summary>

    /// 检查js移动音效

    /// </summary>

    void checkMoveAudio()

    {

        if (!isPlaying) return;

        // Counts the window down each frame. It is cleared on the first frame that finds it at 0
        // or below, and the next Move frame plays the sound again.
        if (moveAudioLength <= 0)

        {

            isPlaying = false;

            moveAudioLength = 0f;

        }

        else

        {

            moveAudioLength -= Tool.deltaTime;

        }

    }



}
