/*
 * Drives a Unity player character through an animation-led state machine. Awake caches components
 * and derives body sizes from the capsule collider. Start spawns a pooled HP bar, loads stats,
 * then runs either a drive-in entry or a drop-in (PaQi) entry. Update runs its steps in a fixed
 * order each frame: wall rays, shadow, keyboard input, animation-state checks, timers and
 * targeting, special-attack readiness, and transform effects. Every state change that goes through
 * SetState is filtered against the current state, and SetAnimParam then applies its side effects
 * and writes the state number to the Animator. Damage enters SetReceiveAttack, which either
 * applies a debuff state or starts the death coroutine.
 */
using KV;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// Fields used here but not declared in this class, such as myTF, myTFWidth, MyTFHeigh, maxHp,
/// curHp, isDead, bodyCenterV3, shadowTF, isCollideWall and curAnimatorStateInfo, come from the
/// Biont base class.
/// </summary>
public class Player : Biont
{
    /// <summary>
    /// Labels in the same order as StateEnum, so index n names state n for values 0 to 15.
    /// TransJump, TransStay and TransSkyStay (16 to 18) have no entry.
    /// </summary>
    public static string[] StateName = { "Move", "Dead ", "Attack", "SpecialHurt", "HardHurt", "Skill ", "Up", "Revive", "Stun ", "Win ", "SpecialAttack", "ShowTankCome", "SkillPre ", "SkillEnd" , "PaQi", "ShouBiCircle" };
    /// <summary>
    /// Name of the Animator integer parameter that SetAnimParam sets to the numeric StateEnum value
    /// on every state change.
    /// </summary>
    static string stateI_Str = "StateI";
    /// <summary>
    /// 特殊伤害的持续倒地时间
    /// </summary>
    float CurFrozenTm;
    bool isFrozen;
    float CountTm;
    /// <summary>
    /// 玩家自身
    /// </summary>
    public static Player self;

    [NonSerialized]
    public bool isKeyBoardControl;
    [NonSerialized]
    public bool isRun;
    [NonSerialized]
    public bool isMoveRight;
    [NonSerialized]
    public bool isInSkill;//释放技能
    public bool isLookRight;


    /// <summary>
    /// Caches components and collider sizes before any Start runs, so other objects can read self
    /// and the size fields from their own Start.
    /// </summary>
    void Awake()
    {
        self = this;
        myTF = transform;
        thisRigidbody = GetComponent<Rigidbody>();
        myAnimator = GetComponentInChildren<Animator>();
        thisCapsuleCollider = GetComponent<CapsuleCollider>();
        // Capsule direction 1 is the Y axis, an upright body. Example: radius 0.5, height 2, z
        // scale 2 gives bodyRadius 1, MyTFHeigh 2 and myTFWidth 2. A lying capsule with the same
        // values gives bodyRadius 2 (half the scaled height), MyTFHeigh 1 and myTFWidth 2.
        if (thisCapsuleCollider.direction == 1)
        {
            bodyRadius = thisCapsuleCollider.radius * myTF.localScale.z;
            MyTFHeigh = thisCapsuleCollider.height;
            myTFWidth = bodyRadius * 2f;
        }
        else
        {
            bodyRadius = thisCapsuleCollider.height * myTF.localScale.z * 0.5f;
            MyTFHeigh = thisCapsuleCollider.radius * 2f;
            myTFWidth = bodyRadius;
        }
        // The collider center is scaled by the x scale alone and cached. Update adds it to the
        // position each frame to get bodyCenterV3.
        capsuleColliderCenterV3 = thisCapsuleCollider.center * myTF.localScale.x;
        // Cleared here, before Start. A SetChangeRoleInGameRun call made between Awake and Start
        // switches SetShowTank to the drop-in path with trial audio.
        beChangeRoleInGameRun = false;
        if(upEffect)
        {
            upEffect.SetInitAnima();
            upEffect.gameObject.SetActive(false);
        }
        initShadowPosV3 = shadowTF.localPosition;
        ShowTireEffect(false);
        // SetRotation assumes isLookRight matches the transform, which is unrotated at this point,
        // so facing right is the starting value.
        isLookRight = true;
        // Hides the transform burst effect and the idle-show objects. They appear later, when
        // UpdateTransformAni and the SpeicalUI animation end turn them on.
        initTransform();
    }

    public bool IsHaveSpecialAttack;
    [VisibilityWithBool("IsHaveSpecialAttack", true)]
    public SpecialAttack MySpecialAttack;
    [Serializable]
    public class SpecialAttack
    {
        public Transform SpecialAttackTF;
        [Range(0, 1)]
        public float SpecialAttackAnima;
    }

    /// <summary>
    /// Shared control lock. Stun, PaQi, the drive-in, TransJump, SetDisappear and SetStartTransform
    /// set it. It blocks keyboard input, movement, attack, skills and special attacks. The stun
    /// timer, the end of PaQi or SpeicalUI, the game start step and SetAppear clear it.
    /// </summary>
    public bool IsDisControl;//发生硬直
    public bool isFireGun;

    public bool IsHaveSkillAnima;
    [VisibilityWithBool("IsHaveSkillAnima", true)]
    public SkillPreAni skillPreAni;
    /// <summary>
    /// Chooses which branch of SetShowSkillMove computes the target local position for the body
    /// before a skill.
    /// </summary>
    [Serializable]
    public enum SkillLocation
    {
        无 =0,
        屏幕边,
        屏幕中间,
    }
    [Serializable]
    public class SkillPreAni
    {
        [CNName("释放技能位置")]
        public SkillLocation skillLocation;
        public Vector3 offestPos;
        public bool beChangeRotate;
        [VisibilityWithBool("beChangeRotate", true)]
        public Vector3 offectRotate;
        public float moveTime;
        public float delayTime;
    }
    /// <summary>
    /// Activated on entering SkillPre; GoldSkillEnd is activated on entering SkillEnd. Either may
    /// be left empty.
    /// </summary>
    [VisibilityWithBool("IsHaveSkillAnima", true)]
    public Skill GoldSkillPre;
    [VisibilityWithBool("IsHaveSkillAnima", true)]
    public Skill GoldSkillEnd;

    public bool isGoldJiJia;
    [VisibilityWithBool("isGoldJiJia", true)]
    public Animator GunRAnimator;
    [VisibilityWithBool("isGoldJiJia", true)]
    public Animator GunLAnimator;
    [VisibilityWithBool("isGoldJiJia", true)]
    public Transform EffectAnima;
    [VisibilityWithBool("isGoldJiJia", true)]
    public Transform ShouBiCircle;
    [CNName("是否是合体机甲")]
    public bool bePlayerCombination;
    [VisibilityWithBool("bePlayerCombination", true)]
    public int combinationRoleI;
    public Transform ZhuaiZiEffectTF;
    public GameObject DeadEffect;
    public GameObject propOverEffectObj;//无限尬舞掉落持续结束特效

    GameObject MyHPTF;
    public AudioClip[] reviveAC;
    public AudioClip[] DeadAudio;
    public AudioClip[] HardHurtAudio;

    public AudioClip BeChangeAudio;
    /// <summary>
    /// 角色身体
    /// </summary>
    public Transform MyTFBody;
    [CNName("试用下降位置")]
    public Vector3 tryPositionDis = new Vector3(0, 20, 0);
    [CNName("试用下降时间")]
    public float tryDownTm = 0.1f;
    [CNName("试用说话动画节点")]
    public float trySpeakTm = 0.1f;

    public Transform wallRaycastPointTF;
    public Transform shieldBuffEffectTF;
    public Transform stunEffectTF;
    public Transform HardHurtEffectTF;
    public Transform NormalAttackTF;

    /// <summary>
    /// With no skill animation, SetControlSkill activates MySkill[i] directly. With an animation,
    /// entering Skill activates MySkill[0] whatever index was asked for.
    /// </summary>
    public TSkill[] MySkill;
    [Serializable]
    public class TSkill
    {
        public Transform SkillTF;
    }

    public Transform ReviveEffectTF;
    public Transform[] redBody;
    public Transform GunTF;
    public Transform XiongDaTF;
    /// <summary>
    /// 上一次的位置座标
    /// </summary>
    [NonSerialized]
    public Vector3 lastPositonV3;
    /// <summary>
    /// 身体前后移动的向量
    /// </summary>
    [NonSerialized]
    public Vector3 curMoveV3;
    /// <summary>
    /// 最大停留时间
    /// </summary>
    public float MaxStayTm;

    /// <summary>
    /// While above zero, SetReceiveAttack ignores every hit. SetCheckData counts it down, and on
    /// reaching zero it resets curShieldDamageDef and hides the shield effect.
    /// </summary>
    [NonSerialized]
    public float curShieldBuffTime;
    [NonSerialized]
    public float curShieldDamageDef;

    /// <summary>
    /// Counts down only while the state is Stun. When it reaches zero, control is released, and the
    /// Stun check then moves the state back to Move.
    /// </summary>
    [NonSerialized]
    public float curStunTime;

    [NonSerialized]
    public float bodyRadius;


    [RangeAttribute(0, 1)]
    public float HpWarningNum = 0.2f;
    public float BiontHpAddHeigh;
    /// <summary>
    /// Used only when the saved HP is zero or less: the character starts at maxHp times this value,
    /// truncated. For example, maxHp 500 and 0.2 give 100.
    /// </summary>
    [Range(0, 1)]
    public float temporaryHpMutiple;
    private float minDistanceOfTank;


    /// <summary>
    /// Walking is used while in the Attack state and running otherwise. The drive-in also moves the
    /// body at RunSpeed.
    /// </summary>
    public float WalkSpeed;
    public float RunSpeed;
    [NonSerialized]
    public Vector3 FirePoint;
    public Vector3 DialogueDis;

    /// <summary>
    /// 当前状态
    /// </summary>
    public StateEnum curStateType;
    /// <summary>
    /// 当前停留状态的时间
    /// </summary>
    public float CurStayTm;

    /// <summary>
    /// 当前移动速度
    /// </summary>
    float curMoveSpeed;

    [NonSerialized]
    public bool isMove;
    bool isSkillFire;
    /// <summary>
    /// One-shot guard: set on entering SpecialAttack and cleared when the effect is shown, so the
    /// effect turns on only once per attack.
    /// </summary>
    bool isAttackFire;
    bool isWaitDead;
    /// <summary>
    /// Held-attack flag written by SetControlAttack. The Move check enters Attack while it is set,
    /// and the Attack check ends the attack once it is cleared and the clip has played through.
    /// </summary>
    bool isAttack;
    bool isAttackSky;
    /// <summary>
    /// True during the drive-in. SetReceiveAttack ignores hits and SetControlSpecialAttack refuses
    /// to start while it is set.
    /// </summary>
    bool isShowTank;
    /// <summary>
    /// Makes sure the game-start step in the Move check (SetTeach and enabling input) runs once.
    /// </summary>
    bool isShowGameStart;
    /// <summary>
    /// 是否说话触发剧情
    /// </summary>
    public bool isCanShowDialogue;
    bool isShowDialogueOver;
    /// <summary>
    /// When set, HP starts full, SetReceiveAttack ignores every hit, and Start uses the drop-in
    /// entry instead of the drive-in.
    /// </summary>
    public bool IsShiYong;
    [NonSerialized]
    public int curAttack;
    [NonSerialized]
    public int curSkillI;
    [NonSerialized]
    public int curAngry;//怒气值
    [NonSerialized]
    public int curLevel;
    [NonSerialized]
    public int curAttackI;
    [NonSerialized]
    public int curCombo;//连击次数

    [NonSerialized]
    public Data.PlayerProperty playerProperty;
    /// <summary>
    /// Indexes Data.self.PlayerPropertys and _savePlayers. With id 0, the Space key never starts a
    /// special attack.
    /// </summary>
    public int id;
    int curWeaponI;//当前武器
    int curWeaponsLevel;//当前武器组级别
    int curWeaponStageI;//当前武器组级别下面的阶级
    /// <summary>
    /// 将要进行的技能
    /// </summary>
    int willSkillI;

    Rigidbody thisRigidbody;
    Animator myAnimator;
    public CapsuleCollider thisCapsuleCollider;

    [CNName("无敌护盾")]
    public Transform shieldParent;
    [CNName("无敌护盾位置")]
    public Vector3 shieldPos;

    /// <summary>
    /// One-shot guard so the PaQi voice plays once per initialization.
    /// </summary>
    bool beTrySpeak;

    [CNName("冰雪熊大")]
    public bool BeBinXue;
    [VisibilityWithBool("BeBinXue", true)]
    public AddAnimaEffect upEffect;
    [VisibilityWithBool("BeBinXue", true)]
    public float shakeCameraAniTM;

    [CNName("超级合体变形跳跃高度")]
    public float transJumpHight;
    /// <summary>
    /// The TransJump tween waits transJumpDelay seconds, then moves the body up to transJumpHight
    /// over transJumpTime seconds.
    /// </summary>
    [CNName("超级合体变形跳跃时间")]
    public float transJumpTime = 0.1f;
    [CNName("超级合体变形跳跃延迟")]
    public float transJumpDelay = 0.1f;
    /// <summary>
    /// Set when a downward body tween completes. It gates the Animator "Change" step to 1 in the
    /// PaQi sequence.
    /// </summary>
    bool beDownGround;
    /// <summary>
    /// One-shot guard so the UP clip shakes the camera only once.
    /// </summary>
    bool beShakeCamera;
    bool beChangeRoleInGameRun;

    public GameObject[] playerTiresEffect;

    [VisibilityWithBool("bePlayerCombination", true)]
    public StartTransformAni startTransformAni;
    [Serializable]
    public class StartTransformAni
    {
        [CNName("开始变形动画时间(秒)")]
        public float startTransformAniTM;
        [CNName("开始变形动画")]
        public GameObject startTransformAni;
        [CNName("空中等待时间(秒)")]
        public float skyStayTime = 0.5f;
        [CNName("下降动画")]
        public GameObject skyDownAni;
        [CNName("降落时间(秒)")]
        public float downGroundTime = 0.1f;
        [CNName("砸地动画时间(秒)")]
        public float downGroundAniTM;
        [CNName("砸地动画")]
        public GameObject downGroundAni;
        [CNName("变形曝气特效出现时间点(秒)")]
        public float transformAniTime;
        [CNName("变形曝气特效")]
        public GameObject transformAni;
        [CNName("变形展示动画")]
        public AddAnimaEffect transformShowAni;
        public GameObject[] idleShowAni;
    }

    [CNName("对战模式普通攻击特效点")]
    public Transform pkNomalEffectTF;//PVP模式
    [CNName("对战模式普通攻击特效时间")]
    public float pkNomalEffectTime;//PVP模式

    public Transform facePoint;

    float initPosZ;
    Vector3 lastPosition;
    RaycastHit hit;
    [NonSerialized]
    public Biont autoAttackBiont;
    Biont minDistanceEnemyBiont;
    Biont minDistanceCanAttackEnemy;
    Biont minDistanceSkyBiont;
    /// <summary>
    /// Nearest enemy in front that can be hit: not invincible, or a Monster3 or BossFly. getAttackI
    /// aims the gun at it.
    /// </summary>
    public Biont AutoAttackEnemy;
    Vector3 LookTargetPosition;
    Vector3 AutoAttackV3;
    public float skillHigh;
    Vector3 skillGoalPosV3;
    Vector3 skillGoalRotateV3;
    float debuffTm;
    Vector3 tempPV3 = Vector3.zero;
    /// <summary>
    /// Cleared and refilled on each targeting pass instead of being created anew.
    /// </summary>
    List<Biont> enemyList = new List<Biont>();

    /// <summary>
    /// The HP bar comes from the UI pool and is shown at the body center. A combination character
    /// hides it with zero scale. Only characters that are neither trial (IsShiYong) nor combination
    /// take the drive-in entry.
    /// </summary>
    void Start()
    {
        MyHPTF = Data.self.uiPool.SetSpawn(CommonObj.self.BiontHpObj, bodyCenterV3, Quaternion.identity, null, true);
        if (bePlayerCombination) {
            MyHPTF.transform.localScale = Vector3.zero;
        }
        isShowGameStart = false;
        isCanShowDialogue = false;
        isSetFrozen = false;
        SetInit();
        SetShowTank((!IsShiYong &&!bePlayerCombination));
    }
    public void SetChangeRoleInGameRun() {
        beChangeRoleInGameRun = true;
    }

    /// <summary>
    /// Drive-in when requested and no role swap is pending. Otherwise PaQi with input locked, and
    /// for non-combination characters a drop from tryPositionDis above.
    /// </summary>
    void SetShowTank(bool isKaiChe)
    {
        if (isKaiChe && !beChangeRoleInGameRun)
        {
            SetShowTankCome();
        }
        else
        {
            SetState(StateEnum.PaQi);
            IsDisControl = true;
            if (!bePlayerCombination)
            {
                var groundPos = MyTFBody.position;
                beDownGround = false;
                // groundPos is captured before the offset, so the tween returns the body to its true
                // ground position.
                MyTFBody.position = groundPos + tryPositionDis;
                if (tryDownTm != 0)
                    MyTFBody.DOMove(groundPos, tryDownTm).OnComplete(() =>
                    {
                        beDownGround = true;
                    });
            }

            if (beChangeRoleInGameRun)
            {
                // A role swapped mid-run also plays the trial voice sequence for the new
                // character.
                self.SetTryAudioClip();
            }
        }
    }
    /// <summary>
    /// 对人物初始化
    /// </summary>
    void SetInit()
    {
        IsDisControl = false;
        isDead = false;
        SetState(StateEnum.Move);
        lastPositonV3 = myTF.position;
        lastPosition = myTF.position;

        SetInitAttribute();
        CurStayTm = 0;
        // The bar exists after Start. SetHpInit is the path that spawns it when it is missing.
        if (MyHPTF)
        {
            MyHPTF.GetComponent<BiontHp>().setFatherTF(this, MyTFHeigh + BiontHpAddHeigh, maxHp, HpWarningNum);
        }
        GunTF.gameObject.SetActive(true);
        XiongDaTF.gameObject.SetActive(true);
        if (IsHaveSpecialAttack) { MySpecialAttack.SpecialAttackTF.gameObject.SetActive(false); }
        if (EffectAnima) { EffectAnima.gameObject.SetActive(false); }
        if (ZhuaiZiEffectTF) { ZhuaiZiEffectTF.gameObject.SetActive(false); }
        if (ShouBiCircle) { ShouBiCircle.gameObject.SetActive(false); }

        beTrySpeak = false;
    }

    public void SetHpInit()
    {
        if (MyHPTF == null)
        {
            MyHPTF = Data.self.uiPool.SetSpawn(CommonObj.self.BiontHpObj, bodyCenterV3, Quaternion.identity, null, true);
        }
        MyHPTF.GetComponent<BiontHp>().setFatherTF(this, MyTFHeigh + BiontHpAddHeigh, maxHp, HpWarningNum);
    }

    /// <summary>
    /// 游戏开始时对属性初始化
    /// </summary>
    void SetInitAttribute()
    {
        if (bePlayerCombination)
        {
            playerProperty = PlayerCombinationMgr.Instance.combinationConfig[PlayerCombinationMgr.Instance.GetCombinationRoleI()].playerProperty;
        }
        else
        {
            playerProperty = Data.self.PlayerPropertys[id];
        }

        // The level is always read from the saved player at id, including for a combination
        // character.
        curLevel = (int)Data.self._savePlayers[id].level;
        maxHp = (int)playerProperty.BaseHp + (int)playerProperty.HpAddWithLevel * curLevel;
        if (IsShiYong || bePlayerCombination)
        {
            curHp = maxHp;
        }
        else
        {
            curHp = (int)Data.self._savePlayers[id].Hp;
            curHp = curHp <= 0 ? (int)(maxHp * temporaryHpMutiple) : curHp;
        }

        curAttack = (int)playerProperty.BaseDamage + (int)playerProperty.DamageAddWithLevel * curLevel;
    }
    /// <summary>
    /// Central transition filter. An illegal request returns without touching the state, so callers
    /// cannot tell it was refused. An allowed request is passed to SetAnimParam, which runs the
    /// entry side effects.
    /// </summary>
    public void SetState(StateEnum stateEnum)
    {
        // After a win, every request except Win is ignored.
        if (Data.self.isGameWin && stateEnum != StateEnum.Win)
            return;
        // The current state limits the next one. Skill allows only Move or SkillEnd. SkillPre
        // allows Move or Skill. SkillEnd, Dead, Revive and Win allow only Move. SpecialHurt
        // refuses Attack and SpecialHurt. HardHurt allows Dead or Move. TransJump allows only
        // TransStay, and TransStay refuses everything.
        switch (curStateType)
        {
            case StateEnum.Skill:
                switch (stateEnum)
                {
                    case StateEnum.Move:
                    case StateEnum.SkillEnd:
                        break;
                    default:
                        return;
                }
                break;
            case StateEnum.SkillPre:
                switch (stateEnum)
                {
                    case StateEnum.Move:
                    case StateEnum.Skill:
                        break;
                    default:
                        return;
                }
                break;
            case StateEnum.SkillEnd:
                if (stateEnum != StateEnum.Move)
                {
                    return;
                }
                break;
            case StateEnum.SpecialHurt:
                if (stateEnum == StateEnum.Attack || stateEnum == StateEnum.SpecialHurt)
                {
                    return;
                }
                break;
            case StateEnum.Dead:
                if (stateEnum != StateEnum.Move)
                {
                    return;
                }
                break;
            case StateEnum.Revive:
                if (stateEnum != StateEnum.Move)
                {
                    return;
                }
                break;
            case StateEnum.Win:
                if (stateEnum != StateEnum.Move)
                {
                    return;
                }
                break;

            // A special attack can be cut into a skill only during the Teach_Tank1_Skill tutorial
            // step. In that case the attack visuals are turned off first so they do not stay on
            // through the skill.
            case StateEnum.SpecialAttack:
                if (stateEnum == StateEnum.Skill || stateEnum == StateEnum.SkillPre)
                {
                    if (PanelTeach.bePanelActive() && PanelTeach.self.teachEnum == TeachEnum.Teach_Tank1_Skill)
                    {
                        if (MySpecialAttack != null && MySpecialAttack.SpecialAttackTF)
                        {
                            MySpecialAttack.SpecialAttackTF.gameObject.SetActive(false);
                        }
                        NormalAttackTF.gameObject.SetActive(false);
                        if (GunRAnimator != null)
                        {
                            GunRAnimator.Play("Idle", -1);
                        }
                        if (GunLAnimator != null)
                        {
                            GunLAnimator.Play("Idle", -1);
                        }
                        if (EffectAnima)
                        {
                            EffectAnima.gameObject.SetActive(false);
                        }
                        if (ZhuaiZiEffectTF)
                        {
                            ZhuaiZiEffectTF.gameObject.SetActive(false);
                        }
                        if (ShouBiCircle)
                        {
                            ShouBiCircle.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (stateEnum != StateEnum.Dead && stateEnum != StateEnum.Move)
                            return;
                    }
                }
                else
                {
                    if (stateEnum != StateEnum.Dead && stateEnum != StateEnum.Move)
                    {
                        return;
                    }
                }
                break;
            case StateEnum.HardHurt:
                if (stateEnum != StateEnum.Dead && stateEnum != StateEnum.Move)
                {
                    return;
                }
                break;
            // Any request made while attacking first returns the gun to forward and puts the gun
            // animators and effects back to idle, before the new state applies.
            case StateEnum.Attack:
                SetGunRotation(Vector3.forward, false);
                NormalAttackTF.gameObject.SetActive(false);
                if (GunRAnimator != null)
                {
                    GunRAnimator.Play("Idle", -1);
                }
                if (GunLAnimator != null)
                {
                    GunLAnimator.Play("Idle", -1);
                }
                if (EffectAnima)
                {
                    EffectAnima.gameObject.SetActive(false);
                }
                if (ZhuaiZiEffectTF)
                {
                    ZhuaiZiEffectTF.gameObject.SetActive(false);
                }
                if (ShouBiCircle)
                {
                    ShouBiCircle.gameObject.SetActive(false);
                }
                break;

            case StateEnum.TransJump:
                if (stateEnum != StateEnum.TransStay) {
                    return;
                }
                break;
            case StateEnum.TransStay:

                return;
            default:;
                break;
        }
        SetAnimParam(stateEnum);
    }

    /// <summary>
    /// Applies the side effects of entering a state, then writes the state number to the Animator
    /// and records it. SetCheckAnimState calls it directly to cancel an attack, which skips
    /// SetState's checks, including the win lock.
    /// </summary>
    void SetAnimParam(StateEnum stateEnum)
    {
        switch (stateEnum)
        {
            case StateEnum.Attack:
                // Re-entering Attack while already attacking does not restart the gun animations
                // or the effects.
                if (curStateType != StateEnum.Attack)
                {
                    myAnimator.SetInteger("AttackI", curAttackI);
                    if (GunRAnimator != null)
                    {
                        GunRAnimator.Play("Attack", -1);
                    }
                    if (GunLAnimator != null)
                    {
                        GunLAnimator.Play("Attack", -1);
                    }
                    if (EffectAnima)
                    {
                        EffectAnima.gameObject.SetActive(true);
                    }
                    if (ZhuaiZiEffectTF)
                    {
                        ZhuaiZiEffectTF.gameObject.SetActive(true);
                    }
                    if (ShouBiCircle)
                    {
                        ShouBiCircle.gameObject.SetActive(true);
                    }
                }
                break;
            case StateEnum.Skill:
                isSkillFire = true;
                curSkillI = willSkillI;
                myAnimator.SetInteger("SkillI", curSkillI);
                MySkill[0].SkillTF.gameObject.SetActive(true);
                break;
            case StateEnum.SkillPre:
                // Zero scale hides the HP bar during the skill. The SkillEnd check restores it for
                // non-combination characters.
                MyHPTF.transform.localScale = Vector3.zero;
                if (GoldSkillPre)
                {
                    GoldSkillPre.gameObject.SetActive(true);
                }
                // Starts the body tween toward the skill pose. The Skill check reverses it once
                // isInSkill is cleared.
                SetShowSkillMove(true);
                if (bePlayerCombination) {
                    Data.self.beBtnDisable = true;
                }
                break;
            case StateEnum.SkillEnd:
                if (GoldSkillEnd)
                {
                    GoldSkillEnd.gameObject.SetActive(true);
                }
                if (bePlayerCombination)
                {
                    Data.self.beBtnDisable = false;
                }
                if (bePlayerCombination && combinationRoleI == 0)
                {
                    SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Skill_DownGround);
                }
                break;
            case StateEnum.Stun:
                // SetDebuff stores the duration in debuffTm before requesting Stun, so this copy
                // picks up the latest value.
                curStunTime = debuffTm;
                IsDisControl = true;
                stunEffectTF.gameObject.SetActive(true);
                break;
            case StateEnum.SpecialAttack:
                isAttackFire = true;
                curAngry = 0;
                break;
            case StateEnum.PaQi:
                // For id 3 the gun and the XiongDaTF object are hidden during PaQi. They are shown
                // again when the PaQi clip finishes.
                if (id == 3)
                {
                    GunTF.gameObject.SetActive(false);
                    XiongDaTF.gameObject.SetActive(false);
                    SoundEffectMgr.self.SetPlayEffectAC(BeChangeAudio);
                }

                if (BeBinXue)
                {
                    beShakeCamera = false;
                    myAnimator.SetInteger("Change", 0);
                }
                IsDisControl = true;
                break;
            case StateEnum.HardHurt:
                // Random.Range with int bounds excludes the upper bound, so the result is a valid
                // index from 0 to Length − 1. The array needs at least one clip.
                SoundEffectMgr.self.SetPlayEffectAC(HardHurtAudio[UnityEngine.Random.Range(0, HardHurtAudio.Length)]);
                break;
            case StateEnum.TransJump:

                // Also blocks input and buttons, and hides the HP bar. The combination manager
                // later reads transCombinaIndex once TransStay is reached.
                SetTransJump(true);
                IsDisControl = true;
                Data.self.beBtnDisable = true;
                MyHPTF.transform.localScale = Vector3.zero;
                break;
            default:;
                break;
        }
        myAnimator.SetInteger(stateI_Str, (int)stateEnum);
        curStateType = stateEnum;
    }

    /// <summary>
    /// 检查动画状态
    /// </summary>
    void SetCheckAnimState()
    {
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        switch (curStateType)
        {
            case StateEnum.Move:
                SetGunRotation(Vector3.forward, false);
                // Attack starts only from Move, and only when attack is held, input is not locked,
                // and the UI reports no skill in progress.
                if (isAttack && !IsDisControl && !UiMgr.self.IsPlayerInSkill)
                {
                    SetState(StateEnum.Attack);
                }
                if (isCanShowDialogue && !isShowDialogueOver)
                {
                    ChapterMgr.self.ShowDialogue(RoleType.T_Tank, bodyCenterV3 + DialogueDis);
                    isCanShowDialogue = false;
                    isShowDialogueOver = true;
                }
                if (!isShowGameStart && isCanShowDialogue && isShowDialogueOver)
                {
                    SetTeach();
                    ChapterMgr.self.GameStart = true;
                    isShowGameStart = true;
                    IsDisControl = false;
                    Data.self.beBtnDisable = false;
                }
                break;
            case StateEnum.SkillPre: {
                // Entering Skill this way is allowed because SetState permits SkillPre to Skill.
                if (curAnimatorStateInfo.IsName("SkillPre") && curAnimatorStateInfo.normalizedTime >= 1) {
                        myAnimator.SetBool("BeSkillStay", false);
                        SetState(StateEnum.Skill);
                }

                break;
            }
            case StateEnum.Skill:
                if (curAnimatorStateInfo.IsName("Skill") || curAnimatorStateInfo.IsName("SkillStay"))
                {
                    // A combination character holds in SkillStay once the Skill clip passes its
                    // end, until isInSkill is cleared.
                    if (bePlayerCombination && curAnimatorStateInfo.IsName("Skill") && curAnimatorStateInfo.normalizedTime > 1f)
                    {
                        myAnimator.SetBool("BeSkillStay",true);
                    }
                    // isInSkill is set from outside. When it clears, the state moves to SkillEnd
                    // and the body tweens back to its rest pose.
                    if (!isInSkill)
                    {
                        SetState(StateEnum.SkillEnd);
                        SetShowSkillMove(false);
                    }
                }
                break;
            case StateEnum.SkillEnd:
                if (curAnimatorStateInfo.IsName("SkillEnd") && curAnimatorStateInfo.normalizedTime >= 1) {
                    if (!bePlayerCombination) {
                        MyHPTF.transform.localScale = Vector3.one;
                    }
                    SetState(StateEnum.Move);
                }
                break;
            case StateEnum.Attack:
                if (curAnimatorStateInfo.IsName("Attack"))
                {
                    if (!NormalAttackTF.gameObject.activeSelf)
                    {
                        NormalAttackTF.gameObject.SetActive(true);
                    }
                    if (isAttack)
                    {
                        getAttackI();
                        // If control is lost or a UI skill starts mid-attack, the attack is
                        // cancelled on the spot, using SetAnimParam directly so no transition
                        // check can block it.
                        if (IsDisControl || UiMgr.self.IsPlayerInSkill)
                        {
                            if (curStateType != StateEnum.Move)
                            {
                                SetAnimParam(StateEnum.Move);
                                if (GunRAnimator != null)
                                {
                                    GunRAnimator.Play("Idle", -1);
                                }
                                if (GunLAnimator != null)
                                {
                                    GunLAnimator.Play("Idle", -1);
                                }
                                if (EffectAnima)
                                {
                                    EffectAnima.gameObject.SetActive(false);
                                }
                                if (ZhuaiZiEffectTF)
                                {
                                    ZhuaiZiEffectTF.gameObject.SetActive(false);
                                }
                                if (ShouBiCircle)
                                {
                                    ShouBiCircle.gameObject.SetActive(false);
                                }
                                SetGunRotation(Vector3.forward, false);
                                NormalAttackTF.gameObject.SetActive(false);
                            }
                        }
                    }
                    // The attack ends only once the button is released and the current attack clip
                    // has finished, so a short tap still plays one full attack.
                    if (!isAttack && curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        SetState(StateEnum.Move);
                        if (GunRAnimator != null)
                        {
                            GunRAnimator.Play("Idle", -1);
                        }
                        if (GunLAnimator != null)
                        {
                            GunLAnimator.Play("Idle", -1);
                        }
                        if (EffectAnima)
                        {
                            EffectAnima.gameObject.SetActive(false);
                        }
                        if (ZhuaiZiEffectTF)
                        {
                            ZhuaiZiEffectTF.gameObject.SetActive(false);
                        }
                        if (ShouBiCircle)
                        {
                            ShouBiCircle.gameObject.SetActive(false);
                        }
                        SetGunRotation(Vector3.forward, false);
                        NormalAttackTF.gameObject.SetActive(false);
                    }
                }
                break;
            case StateEnum.SpecialHurt:
                if (curAnimatorStateInfo.IsName("SpecialHurt"))
                {
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        SetState(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.Stun:
                if (curAnimatorStateInfo.IsName("Stun"))
                {
                    if (!IsDisControl)
                        SetState(StateEnum.Move);
                }
                break;
            case StateEnum.HardHurt:
                if (curAnimatorStateInfo.IsName("HardHurt"))
                {
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        SetState(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.SpecialAttack:
                if (curAnimatorStateInfo.IsName("SpecialAttack"))
                {
                    // SpecialAttackAnima is a fraction of the clip. For example, 0.4 turns the
                    // effect on at 40% of the way through, and it turns off again when the clip
                    // ends.
                    if (curAnimatorStateInfo.normalizedTime >= MySpecialAttack.SpecialAttackAnima && isAttackFire)
                    {
                        isAttackFire = false;
                        MySpecialAttack.SpecialAttackTF.gameObject.SetActive(true);
                    }
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        MySpecialAttack.SpecialAttackTF.gameObject.SetActive(false);
                        SetState(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.ShowTankCome:
                if (curAnimatorStateInfo.IsName("ShowTankCome"))
                {
                    // SetShowTankCome puts the body at a negative local z, off screen. The body
                    // then moves forward at RunSpeed until z reaches 0 and snaps to zero. Example:
                    // local z −17 and RunSpeed 8 take about 2.1 seconds.
                    if (MyTFBody.localPosition.z >= 0)
                    {
                        SetState(StateEnum.Move);

                        CameraMgr.self.isCanMove = true;
                        MyTFBody.localPosition = Vector3.zero;
                        UiMgr.self.isNonShowHpTF = false;
                        shadowTF.gameObject.SetActive(true);
                        isShowTank = false;
                        if (Data.self.curGameMode == GameMode.无尽模式) {
                            // In endless mode, the endless manager is told when the drive-in
                            // finishes.
                            EndLessModeMgr.Instance.SetPlayerComeIn();
                        }
                    }
                    else
                    {
                        MyTFBody.Translate(Vector3.forward * RunSpeed * Tool.deltaTime);
                    }
                }
                break;
            case StateEnum.PaQi:
                if (!beTrySpeak)
                {
                    if (curAnimatorStateInfo.IsName("PaQi") && curAnimatorStateInfo.normalizedTime >= trySpeakTm)//开车等待时间
                    {
                        // The voice plays only for curPlayerI 4 or 5 or a BeBinXue character, and
                        // never for a combination character. The clip is looked up in E_UI_Tank by
                        // curPlayerI.
                        if (Data.self.curPlayerI == 4 || Data.self.curPlayerI == 5 || BeBinXue)
                        {
                            if (!bePlayerCombination)
                            {
                                beTrySpeak = true;
                                SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_UI_Tank[Data.self.curPlayerI]);
                            }
                        }
                    }
                }

                // BeBinXue and combination characters step the Animator integer "Change" through a
                // sequence. The other characters simply return to Move when the PaQi clip ends.
                if (BeBinXue || bePlayerCombination) {
                    if (curAnimatorStateInfo.IsName("PaQi")) {
                        if (bePlayerCombination) {
                            if (curAnimatorStateInfo.normalizedTime >= 1) {
                                myAnimator.SetInteger("Change", 3);
                            }
                        }
                        else {
                            // The step to "UP" waits both for the clip to finish and for the drop
                            // tween to land, so a slow tween holds the character in PaQi.
                            if (curAnimatorStateInfo.normalizedTime >= 1 && beDownGround) {
                                myAnimator.SetInteger("Change", 1);
                                if (upEffect)
                                {
                                    upEffect.SetAddAnima(myAnimator, "UP");
                                }
                                beShakeCamera = false;
                            }
                        }
                    }

                    // The sky wait is counted only while SkyStay plays. After skyStayTime seconds,
                    // a one-shot block spawns the descent effect, plays the landing sound and
                    // tweens the body to its rest position. The landing tween then sets
                    // beDownGround, which advances "Change" to 1.
                    if (curAnimatorStateInfo.IsName("SkyStay"))
                    {
                        curSkyStayTime += Time.deltaTime;
                        if (curSkyStayTime> startTransformAni.skyStayTime) {
                            if (!beTransformAniUp)
                            {
                                beTransformAniUp = true;
                                if (startTransformAni.skyDownAni)
                                {
                                    var tempDownGroundAni = Data.self.objectPool.SetSpawn(startTransformAni.skyDownAni, MyTFBody.position, Quaternion.identity, null, true);
                                    if (tempDownGroundAni.GetComponent<MoveWithObj>())
                                    {
                                        tempDownGroundAni.GetComponent<MoveWithObj>().SetTarget(self.myTF);
                                    }
                                }
                                SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_HT_DownGround);
                                MyTFBody.DOLocalMove(Vector3.zero, startTransformAni.downGroundTime).OnComplete(() => {
                                    beDownGround = true;
                                });
                            }

                        }
                      
                        if (beDownGround)
                        {
                            myAnimator.SetInteger("Change", 1);
                        }
                    }
                  
                    if (curAnimatorStateInfo.IsName("UP")) {
                        if (curAnimatorStateInfo.normalizedTime >= 1) {
                            myAnimator.SetInteger("Change", 2);
                            if (bePlayerCombination && startTransformAni.transformShowAni)
                            {
                                startTransformAni.transformShowAni.SetAddAnima(myAnimator, "SpeicalUI");
                            }
                        }
                        else
                        {
                            // Before the UP clip ends, the camera shakes once when the clip passes
                            // shakeCameraAniTM.
                            if (curAnimatorStateInfo.normalizedTime >= shakeCameraAniTM) {
                                if (!beShakeCamera)
                                {
                                    if (!bePlayerCombination)
                                    {
                                        beShakeCamera = true;
                                        CameraMgr.self.shakeScreen(ShakeType.shakeType1);
                                    }
                                }
                            }
                        }
                    }

                    // The end of the SpeicalUI clip finishes the transform. Control and buttons
                    // come back, the combination flags clear, and the idle-show objects appear.
                    if (curAnimatorStateInfo.IsName("SpeicalUI"))
                    {
                        if (curAnimatorStateInfo.normalizedTime >= 1) {
                            IsDisControl = false;
                            SetState(StateEnum.Move);
                            if (bePlayerCombination)
                            {
                                Data.self.beBtnDisable = false;
                                beStartTransform = false;
                                PlayerCombinationMgr.Instance.beCombinaAni = false;
                                for (int i = 0;i< startTransformAni.idleShowAni.Length; i++)
                                {
                                    startTransformAni.idleShowAni[i].gameObject.SetActive(true);
                                }
                            }
                            
                        }
                    }
                    if (upEffect && upEffect.gameObject.activeSelf)
                    {
                        upEffect.UpdateAnima();
                    }

                    if (startTransformAni.transformShowAni && startTransformAni.transformShowAni.gameObject.activeSelf)
                    {
                        startTransformAni.transformShowAni.UpdateAnima();
                    }
                }
                else {
                    // For characters without the transform sequence, PaQi ends when its clip
                    // finishes. Hidden parts come back for id 3, and the task animation starts for
                    // id 3, or for id 5 in trial mode.
                    if (curAnimatorStateInfo.IsName("PaQi") && curAnimatorStateInfo.normalizedTime >= 1) {
                        if (id == 3)
                        {
                            GunTF.gameObject.SetActive(true);
                            XiongDaTF.gameObject.SetActive(true);
                            if (GamePanel.self)
                            {
                                GamePanel.self.setStartTaskAni();
                            }
                        }
                        if (IsShiYong && id == 5) {
                            if (GamePanel.self)
                            {
                                GamePanel.self.setStartTaskAni();
                            }
                        }
                        IsDisControl = false;
                        SetState(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.TransJump:
                // After the jump clip finishes, the state locks into TransStay. SetState refuses
                // every request from there, so SetAppear is the path that leaves it.
                if (curAnimatorStateInfo.IsName("TransJump"))
                {
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        SetState(StateEnum.TransStay);
                        PlayerCombinationMgr.Instance.transCombinaIndex = 1;
                    }
                }
                break;
            default:;
                break;
        }
    }

    /// <summary>
    /// 键盘控制
    /// </summary>
    void SetCheckKeyboard()
    {
        if (Data.self.beBtnDisable || beDisappear || IsDisControl)
        {
            return;
        }
        if (Input.GetKey(KeyCode.A))
        {
            isKeyBoardControl = true;
            SetControlMove(true, false);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            isKeyBoardControl = true;
            SetControlMove(true, true);
        }
        else
        {
            isKeyBoardControl = false;
        }
        if (Input.GetKey(KeyCode.J))
        {
            SetControlAttack(true);
        }
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            SetControlSkill(0);
        }
        if (Input.GetKeyDown(KeyCode.Space) && id != 0)
        {
            SetState(StateEnum.SpecialAttack);
        }
    }

    /// <summary>
    /// 开车状态
    /// </summary>
    public void SetShowTankCome()
    {
        // Places the body behind the left camera edge: local z = AreaLeftPos[1] − width −
        // position.z − 5. Example: edge 10, width 2 and z 20 give −17. It also locks the camera,
        // input and shadow until the drive-in ends.
        isShowTank = true;
        IsDisControl = true;
        Tool.SetLocalPositionZ(MyTFBody, (CameraMgr.self.AreaLeftPos[1] - myTFWidth) - myTF.position.z - 5f);
        UiMgr.self.isNonShowHpTF = true;
        shadowTF.gameObject.SetActive(false);
        CameraMgr.self.isCanMove = false;
        SetState(StateEnum.ShowTankCome);
    }
    /// <summary>
    /// 数据检测
    /// </summary>
    void SetCheckData()
    {
        // Shield and stun timers use Tool.deltaTime and end on the frame they reach zero or below.
        if (curShieldBuffTime > 0)
        {
            curShieldBuffTime -= Tool.deltaTime;
            if (curShieldBuffTime <= 0)
            {
                curShieldDamageDef = 0;
                shieldBuffEffectTF.gameObject.SetActive(false);
            }
        }

        if (curStunTime > 0 && curStateType == StateEnum.Stun)
        {
            curStunTime -= Tool.deltaTime;
            if (curStunTime <= 0)
            {
                stunEffectTF.gameObject.SetActive(false);
                IsDisControl = false;
            }
        }

        curMoveV3 = myTF.position - lastPositonV3;
        lastPositonV3 = myTF.position;

        // Outside attack mode, not moving forward adds to CurStayTm. Once it reaches MaxStayTm the
        // go-right hint shows, except while an endless-mode station is active. Example: with
        // MaxStayTm 3, three idle seconds show the hint, and any forward step hides it and resets
        // the count.
        if (!Data.self.isAttackMode && ChapterMgr.self.GameStart && GamePanel.self)
        {
            if (curMoveV3.z <= 0)
            {
                if (CurStayTm >= MaxStayTm)
                {
                    if (Data.self.curGameMode != GameMode.无尽模式 || EndLessModeMgr.Instance.stationObj == null || !EndLessModeMgr.Instance.stationObj.activeSelf)
                    {
                        GamePanel.self.showGoRightAni(true);
                    }
                }
                CurStayTm += Tool.deltaTime;
            }
            else
            {
                if (CurStayTm != 0)
                {
                    GamePanel.self.showGoRightAni(false);
                    CurStayTm = 0;
                }
            }
        }
        else if (ChapterMgr.self.GameStart && GamePanel.self) {
            GamePanel.self.showGoRightAni(false);
            CurStayTm = 0;
        }

        // In attack mode, targets are refreshed and the height is pinned every frame. Leaving
        // attack mode clears the pin, so the next entry captures a fresh height.
        if (Data.self.isAttackMode)
        {
            checkAttackSkyEnemy();
            FrozenPlayerPos();
        }
        else {
            if (isSetFrozen)
            {
                isSetFrozen = false;
            }
        }
    }

    void CheckFrozen() {
        if (CurFrozenTm > 0)
        {
            CurFrozenTm -= Tool.deltaTime;
            if (CurFrozenTm <= 0)
            {
                IsDisControl = false;
            }
        }
    }

    Vector3 capsuleColliderCenterV3;
    /// <summary>
    /// The order matters. bodyCenterV3 is refreshed before the rays and targeting use it, and
    /// keyboard input is read before the state checks, so a key pressed this frame can start an
    /// attack this frame.
    /// </summary>
    void Update()
    {
        if (Data.self.beFlyModel)
            return;

        if (beDisappear)
        {
            return;
        }

        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
        // Either of two forward rays hitting the scene layer marks contact with a wall. Each ray
        // is bodyRadius plus 0.3 long, for example 1.3 units for a radius of 1.
        if (Physics.Raycast(bodyCenterV3 + capsuleColliderCenterV3, myTF.forward, 0.3f + bodyRadius, Data.self.sceneLayerMask)
            || Physics.Raycast(wallRaycastPointTF.position, myTF.forward, 0.3f + bodyRadius, Data.self.sceneLayerMask))
        {
            isCollideWall = true;
        }
        else
        {
            isCollideWall = false;
        }

        SetShadow();
        SetCheckKeyboard();
        SetCheckAnimState();
        SetCheckData();
        SetControlSpecialAttack();
        UpdateTransformAni();
        // Velocity is zeroed when its vertical part is exactly zero or faster than 10 in either
        // direction. For example, (0, −3, 2) is kept, while (0, 0, 1) and (0, −12, 0) are cleared.
        if (thisRigidbody.velocity != Vector3.zero)
        {
            if (thisRigidbody.velocity.y == 0 || Mathf.Abs(thisRigidbody.velocity.y) > 10f)
            {
                thisRigidbody.velocity = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// 设置阴影
    /// </summary>
    public override void SetShadow()
    {
        // The shadow follows the body horizontally but stays at the root's height, so it stays on
        // the ground while the body is tweened upward.
        if (shadowTF)
        {
            shadowTF.position = new Vector3(MyTFBody.position.x, myTF.position.y, MyTFBody.position.z);
        }
    }
    /// <summary>
    /// 朝向
    /// </summary>
    /// <param name="IsRight"></param>
    public void SetRotation(bool IsRight)
    {
        if (isLookRight)
        {
            if (!IsRight)
            {
                myTF.eulerAngles = new Vector3(0, 180, 0);
                MyTFBody.localScale = new Vector3(-MyTFBody.localScale.x, MyTFBody.localScale.y, MyTFBody.localScale.z);
                isLookRight = false;
            }
        }
        else
        {
            if (IsRight)
            {
                myTF.eulerAngles = Vector3.zero;
                MyTFBody.localScale = new Vector3(-MyTFBody.localScale.x, MyTFBody.localScale.y, MyTFBody.localScale.z);
                isLookRight = true;
            }
        }
    }

    /// <summary>
    /// 开始控制移动
    /// </summary>
    public void SetControlMove(bool isDown, bool isRight)
    {
        // Movement is accepted only in Move or Attack and before game over. Releasing the control
        // still resets the Forward parameter through the else branch below.
        if (curStateType != StateEnum.Move && curStateType != StateEnum.Attack) { return; }
        if (Data.self.isGameOver) { return; }
        isMove = isDown;
        isMoveRight = isRight;
        if (isMove && !IsDisControl && CheckCanMove() && !UiMgr.self.IsPlayerInSkill)
        {
            // In time-based attack mode the character turns to face the input and always moves
            // forward. Otherwise it never turns: moving left uses a negative speed and a negative
            // Forward value, a backward walk or run.
            if (Data.self.isAttackMode && ChapterMgr.self.CurEnemyCreatType == ChapterMgr.EnemyCreatType.Time)
            {
                SetRotation(isMoveRight);
                if (curStateType == StateEnum.Attack)
                {
                    isRun = false;
                    myAnimator.SetFloat("Forward", 1);
                    curMoveSpeed = WalkSpeed;
                }
                else
                {
                    isRun = true;
                    myAnimator.SetFloat("Forward", 2);
                    curMoveSpeed = RunSpeed;
                }

            }
            else
            {
                if (!isRight)
                {
                    if (curStateType == StateEnum.Attack)
                    {
                        isRun = false;
                        myAnimator.SetFloat("Forward", -1);
                        curMoveSpeed = -WalkSpeed;
                    }
                    else
                    {
                        isRun = true;
                        myAnimator.SetFloat("Forward", -2);
                        curMoveSpeed = -RunSpeed;
                    }
                }
                else
                {
                    if (curStateType == StateEnum.Attack)
                    {
                        isRun = false;
                        myAnimator.SetFloat("Forward", 1);
                        curMoveSpeed = WalkSpeed;
                    }
                    else
                    {
                        isRun = true;
                        myAnimator.SetFloat("Forward", 2);
                        curMoveSpeed = RunSpeed;
                    }
                }
            }

            // Translate moves along local forward. Example: RunSpeed 6 and deltaTime 0.02 give
            // 0.12 units this frame.
            myTF.Translate(Vector3.forward * curMoveSpeed * Tool.deltaTime);
        }
        else
        {
            isRun = false;
            myAnimator.SetFloat("Forward", 0);
        }
    }

    /// <summary>
    /// Time-based attack mode has no limits. Otherwise moving right stops at an enemy in front or
    /// at the door end, and moving left stops at the door start. Example: door end z 50, position
    /// 48 and width 2 give 50 ≤ 50, so movement is blocked.
    /// </summary>
    bool CheckCanMove()
    {
        if (Data.self.isAttackMode && ChapterMgr.self.CurEnemyCreatType == ChapterMgr.EnemyCreatType.Time)
        {
            return true;
        }

        if (isMoveRight)
        {
            if (CheckFrontEnemy() || CameraMgr.self.CurDoorEPos.z <= (myTF.position.z + myTFWidth))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            if (!isMoveRight)
            {
                if (CameraMgr.self.CurDoorSPos.z >= (myTF.position.z - myTFWidth))
                {
                    return false;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Blocks when the z gap between centers is no more than the two widths added. Example: enemy
    /// at 13, player at 10, widths 2 and 1.5: 3 ≤ 3.5, so blocked. The nearest sky enemy, when
    /// present, is checked the same way.
    /// </summary>
    bool CheckFrontEnemy()
    {
        if (autoAttackBiont == null || autoAttackBiont.isDead) { return false; }

        if (minDistanceSkyBiont == null)
        {
            return autoAttackBiont.bodyCenterV3.z - bodyCenterV3.z <= myTFWidth + autoAttackBiont.myTFWidth;
        }
        else
        {
            return autoAttackBiont.bodyCenterV3.z - bodyCenterV3.z <= myTFWidth + autoAttackBiont.myTFWidth
               || minDistanceSkyBiont.bodyCenterV3.z - bodyCenterV3.z <= myTFWidth + minDistanceSkyBiont.myTFWidth;
        }
    }


    /// <summary>
    /// Any lock, game over or win forces the flag off, so holding attack during a lock does not
    /// queue an attack.
    /// </summary>
    public void SetControlAttack(bool isDown)
    {
        isAttack = isDown;
        if (IsDisControl || Data.self.isGameOver || Data.self.isGameWin)
        {
            isAttack = false;
        }
    }

    /// <summary>
    /// Polled each frame from Update. It starts the special attack once curAngry reaches MaxAngry
    /// and none of the blocking conditions hold.
    /// </summary>
    public void SetControlSpecialAttack()
    {
        if (!IsHaveSpecialAttack)
        {
            return;
        }
        if (isDead || isInSkill || isShowTank || curStateType == StateEnum.SkillPre || curStateType == StateEnum.SkillEnd || UiMgr.self.IsPlayerInSkill || curStateType == StateEnum.TransJump || curStateType == StateEnum.TransStay || IsDisControl)
        {
            return;
        }

        if (curAngry >= (int)playerProperty.MaxAngry)
        {
            SetState(StateEnum.SpecialAttack);
        }
    }

    /// <summary>
    /// Three nearest-in-front searches. Ground and sky enemies give autoAttackBiont. Sky enemies
    /// alone give minDistanceSkyBiont. Ground and sky enemies that can be hit give AutoAttackEnemy.
    /// The strict less-than keeps the first of equally distant enemies, and each result is null
    /// when nothing is in front.
    /// </summary>
    void checkAttackSkyEnemy()
    {
        enemyList.Clear();
        enemyList.AddRange(Data.self.curGroundEnemyBionts);
        enemyList.AddRange(Data.self.curSkyEnemyBionts);

        float minDis = int.MaxValue;
        minDistanceEnemyBiont = null;
        minDistanceCanAttackEnemy = null;
        minDistanceSkyBiont = null;


        for (int i = 0; i < enemyList.Count; i++)
        {
            Biont tempBiont = enemyList[i];
            var tempDis = Vector3.Distance(tempBiont.myTF.position, myTF.position);
            if (tempDis < minDis && Vector3.Distance(tempBiont.myTF.position, myTF.position) <= tempDis && CheckMonsterIsFront(tempBiont))
            {
                minDis = tempDis;
                minDistanceEnemyBiont = tempBiont;
            }
        }
        minDis = int.MaxValue;
        for (int i = 0; i < Data.self.curSkyEnemyBionts.Count; i++)
        {
            Biont tempBiont = Data.self.curSkyEnemyBionts[i];
            var tempDis = Vector3.Distance(tempBiont.myTF.position, myTF.position);
            if (tempDis < minDis && Vector3.Distance(tempBiont.myTF.position, myTF.position) <= tempDis && CheckMonsterIsFront(tempBiont))
            {
                minDis = tempDis;
                minDistanceSkyBiont = tempBiont;
            }
        }

        minDis = int.MaxValue;
        for (int i = 0; i < enemyList.Count; i++)
        {
            Biont tempBiont = enemyList[i];
            var tempDis = Vector3.Distance(tempBiont.myTF.position, myTF.position);
            if (tempDis < minDis && Vector3.Distance(tempBiont.myTF.position, myTF.position) <= tempDis && CheckMonsterIsFront(tempBiont))
            {
                // Invincible enemies are skipped as aim targets, except Monster3 and BossFly.
                if (!tempBiont.BeInvincible || tempBiont.GetComponent<Monster3>() != null || tempBiont.GetComponent<BossFly>() != null)
                {
                    minDis = tempDis;
                    minDistanceCanAttackEnemy = tempBiont;
                }
            }
        }

        autoAttackBiont = minDistanceEnemyBiont;
        AutoAttackEnemy = minDistanceCanAttackEnemy;
    }

    /// <summary>
    /// Aims the gun in world space at the target's shooting point, using only the y and z offsets.
    /// A target behind the current facing, or one off camera or invincible, returns the gun to
    /// local forward instead.
    /// </summary>
    void getAttackI()
    {
        if (AutoAttackEnemy != null && !AutoAttackEnemy.BeInvincible && CameraMgr.self.IsInCameraView(AutoAttackEnemy.myTF.position))
        {
            AutoAttackV3.y = AutoAttackEnemy.GetShootTarPos().y - GunTF.position.y;
            AutoAttackV3.z = AutoAttackEnemy.GetShootTarPos().z - GunTF.position.z;
            if (isLookRight && AutoAttackV3.z < 0 || !isLookRight && AutoAttackV3.z > 0)
            {
                SetGunRotation(Vector3.forward, false);
            }
            else
            {
                SetGunRotation(AutoAttackV3, true);
            }
        }
        else
        {
            SetGunRotation(Vector3.forward, false);
        }
    }
    /// <summary>
    /// 设置枪的朝向
    /// </summary>
    /// <param name="rota"></param>
    void SetGunRotation(Vector3 rota, bool beAttack)
    {
        if (beAttack)
        {
            GunTF.rotation = Quaternion.Slerp(GunTF.rotation, Quaternion.LookRotation(rota), 10 * Tool.deltaTime);
        }
        else
        {
            GunTF.localRotation = Quaternion.Slerp(GunTF.localRotation, Quaternion.LookRotation(rota), 10 * Tool.deltaTime);
        }
    }

    /// <summary>
    /// Compares the enemy's pivot with the player's body center. An equal z counts as in front for
    /// both facings.
    /// </summary>
    bool CheckMonsterIsFront(Biont biont)
    {
        if (isLookRight)
        {
            return biont.myTF.position.z >= bodyCenterV3.z;
        }
        else
        {
            return biont.myTF.position.z <= bodyCenterV3.z;
        }
    }

    /// <summary>
    /// Returns false when blocked, so the caller can tell whether the skill started. During
    /// SpecialAttack or HardHurt, a skill is allowed only in the Teach_Tank1_Skill tutorial step.
    /// The index i must be valid for SkillPropertys, and for MySkill when there is no skill
    /// animation.
    /// </summary>
    public bool SetControlSkill(int i)
    {
        if (UiMgr.self.IsPlayerInSkill || IsDisControl || curStateType == StateEnum.Skill || curStateType == StateEnum.Dead || Data.self.isGameWin || Data.self.isGameOver)
        {
            return false;
        }

        if (curStateType == StateEnum.SpecialAttack || curStateType == StateEnum.HardHurt)
        {
            if (!PanelTeach.bePanelActive() || PanelTeach.self.teachEnum != TeachEnum.Teach_Tank1_Skill)
            {
                return false;
            }
        }

        if (IsHaveSkillAnima)
        {
            SetState(StateEnum.SkillPre);
        }
        else
        {
            MySkill[i].SkillTF.gameObject.SetActive(true);
        }

        if (!bePlayerCombination)
        {
            SoundEffectMgr.self.SetPlayEffectAC(Data.self.PlayerPropertys[id].SkillPropertys[i].SkillAudioClip);
        }
        else
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_HT_Skill_Speak);
        }

        return true;
    }

    /// <summary>
    /// Tweens the body to the skill pose in local space, with IsUp, or back to rest without it.
    /// Local +z points along the facing, so both formulas are written in facing-relative distances.
    /// </summary>
    private void SetShowSkillMove(bool IsUp) {
        float tempPosZ = 0f;
        if (IsUp)
        {
            if (skillPreAni.skillLocation == SkillLocation.屏幕边) {
                if (isLookRight)
                {
                    tempPosZ = (CameraMgr.self.AreaLeftPos[1] - myTF.position.z) + myTFWidth;
                }
                else {
                    tempPosZ = (myTF.position.z - CameraMgr.self.getCornersPos()[1].z) + myTFWidth;
                }
                skillGoalPosV3 = new Vector3(0f, CameraMgr.self.TheCameraYArea * 0.2f, tempPosZ);
            }
            else if (skillPreAni.skillLocation == SkillLocation.屏幕中间) {
                // Moves the body to the camera area's center. Example facing right: left edge 0,
                // area 20 and z 4 give local +6, so world z 10. Facing left with the same numbers
                // gives local −6 on a turned root, also world z 10.
                tempPosZ = !isLookRight ? ((myTF.position.z - CameraMgr.self.AreaLeftPos[1]) - 0.5f * CameraMgr.self.TheCameraZArea) : (0.5f * CameraMgr.self.TheCameraZArea - (myTF.position.z - CameraMgr.self.AreaLeftPos[1]));
                skillGoalPosV3 = new Vector3(0, CameraMgr.self.TheCameraYArea * skillHigh, tempPosZ);
            }

            skillGoalPosV3 += new Vector3(skillPreAni.offestPos.x, skillPreAni.offestPos.y, skillPreAni.offestPos.z);
            if (skillPreAni.beChangeRotate)
            {
                skillGoalRotateV3 = !isLookRight ? new Vector3(skillPreAni.offectRotate.x, -skillPreAni.offectRotate.y, -skillPreAni.offectRotate.z) : skillPreAni.offectRotate;
            }
            else
            {
                skillGoalRotateV3 = MyTFBody.localEulerAngles;
            }
            MyTFBody.DOLocalMove(skillGoalPosV3, skillPreAni.moveTime).SetDelay(skillPreAni.delayTime);
            MyTFBody.DOLocalRotate(skillGoalRotateV3, skillPreAni.moveTime).SetDelay(skillPreAni.delayTime);
        }
        else {
            // The return takes 0.05 seconds. Killing every tween on the body afterwards stops any
            // delayed pose tween that is still pending.
            MyTFBody.DOLocalMove(Vector3.zero, 0.05f);
            MyTFBody.DOLocalRotate(Vector3.zero, 0.05f).OnComplete(() => {
                MyTFBody.DOKill();
            });
        }
    }
    public void SetAddCoin(int num)
    {
    }
    /// <summary>
    /// 增加怒气值
    /// </summary>
    public void SetAddAngle()
    {
        if (curAngry < (int)playerProperty.MaxAngry)
        {
            curAngry += (int)playerProperty.AngleAddWithCombo;
        }
        else
        {
            curAngry = (int)playerProperty.MaxAngry;
        }
    }
    /// <summary>
    /// 恢复hp
    /// </summary>
    /// <param name="num"></param>
    public void SetRecoverHp(float multiple)
    {
        curHp = (int)(curHp + maxHp * multiple);
        if (curHp > maxHp)
        {
            curHp = maxHp;
        }
    }
    public void SetRecoverHp(int num)
    {
        curHp += num;
        if (curHp > maxHp)
        {
            curHp = maxHp;
        }
    }
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, HurtType hurtType, float debuffTm, HurtEffectType hurtEffectType)
    {
        // The guard ignores hits during skills, the drive-in, a shield, the win animation,
        // combination animations, while disappeared, for trial or combination characters, and once
        // HP is already zero or below. That last condition keeps a second hit from calling SetDead
        // again.
        if (curStateType == StateEnum.SkillPre || curStateType == StateEnum.SkillEnd || curStateType == StateEnum.Skill || curHp <= 0 || attack <= 0 
            || Data.self.isGameWin || isShowTank || isInSkill || IsShiYong || curShieldBuffTime > 0 || Data.self.beUseCardShield || Data.self.BeBossComeCamera|| GamePanel.self.beGameWinAni || PlayerCombinationMgr.Instance.beCombinaAni || beDisappear || bePlayerCombination) { return; }
        curHp -= attack;

        // Example: curHp 30 and attack 50 leave −20, which goes to SetDead. Any HP left over
        // applies the debuff for the hurt type instead.
        if (curHp > 0)
        {
            switch (hurtType)
            {
                case HurtType.Stun:
                    SetDebuff(HurtType.Stun, debuffTm);
                    break;
                case HurtType.Forzen:
                    SetDebuff(HurtType.Forzen, debuffTm);
                    break;
                case HurtType.SpecialHurt:
                    SetDebuff(HurtType.SpecialHurt, 0);
                    break;
                case HurtType.HardHurt:
                    SetDebuff(HurtType.HardHurt, 0);
                    break;
                // Red hits turn on every redBody object. Nothing in this class turns them off.
                case HurtType.Red:
                    for (int i = 0; i < redBody.Length; i++)
                    {
                        redBody[i].gameObject.SetActive(true);
                    }
                    break;
                case HurtType.Immobilize:
                    SetDebuff(HurtType.Immobilize, debuffTm);
                    break;
                default:
                    break;
            }
        }
        else
        {
            SetDead();
        }
    }
    /// <summary>
    /// Marks the character dead and spawns the death effect at once. The coroutine delays hiding
    /// the body and opening the revive panel.
    /// </summary>
    void SetDead()
    {
        isDead = true;

        if (NormalAttackTF.gameObject.activeSelf)
        {
            NormalAttackTF.gameObject.SetActive(false);
        }
        isWaitDead = true;
        Data.self.objectPool.SetSpawn(DeadEffect, myTF.position, Quaternion.identity, null, true);
        StartCoroutine(SetDeadState());
    }
    /// <summary>
    /// The 0.1-second wait lets the death effect appear before the body is hidden. DeadAudio needs
    /// at least one clip.
    /// </summary>
    IEnumerator SetDeadState()
    {
        yield return new WaitForSeconds(0.1f);
        MyTFBody.gameObject.SetActive(false);
        PanelGameRelive.OpenPanel();
        SoundEffectMgr.self.SetPlayEffectAC(DeadAudio[UnityEngine.Random.Range(0, DeadAudio.Length)]);
    }

    public void SetWinState()
    {
        StartCoroutine(StartWinState());
    }

    /// <summary>
    /// Polls every 0.1 seconds until no skill is playing, so the win lock does not land in the
    /// middle of a skill.
    /// </summary>
    IEnumerator StartWinState() {
        WaitForSeconds tempWFS = new WaitForSeconds(0.1f);
        while (curStateType==StateEnum.Skill) {
            yield return tempWFS;
        }
        IsDisControl = true;
        SetState(StateEnum.Move);
    }
    /// <summary>
    /// 复活
    /// </summary>
    public void SetRevive()
    {
        ReviveEffectTF.gameObject.SetActive(true);
        SoundEffectMgr.self.SetPlayEffectAC(reviveAC[UnityEngine.Random.Range(0, reviveAC.Length)]);
        MyTFBody.gameObject.SetActive(true);
        SetInit();
        SetShieldBuff(5f);
        Data.self.curReviveNum++;
    }
    /// <summary>
    /// 无敌护盾
    /// </summary>
    /// <param name="shieldBuffTime">无敌时间</param>
    public void SetShieldBuff(float shieldBuffTime)
    {
        curShieldBuffTime = shieldBuffTime;
        shieldBuffEffectTF.gameObject.SetActive(true);
    }

    /// <summary>
    /// debuff,特殊异常状态
    /// </summary>
    /// <param name="hurtType"></param>
    /// <param name="DebuffTm"></param>
    void SetDebuff(HurtType hurtType, float DebuffTm)
    {
        // SpecialHurt and HardHurt end an active stun's effect and control lock first, because
        // SetState allows leaving Stun and the stun timer counts down only while the state is
        // Stun.
        switch (hurtType)
        {
            case HurtType.Stun:
                debuffTm = DebuffTm;
                SetState(StateEnum.Stun);
                break;
            case HurtType.Forzen:
                break;
            case HurtType.SpecialHurt:
                if (curStunTime > 0 && curStateType == StateEnum.Stun)
                {
                    stunEffectTF.gameObject.SetActive(false);
                    IsDisControl = false;
                }
                SetState(StateEnum.SpecialHurt);
                break;
            case HurtType.HardHurt:
                if (curStunTime > 0 && curStateType == StateEnum.Stun)
                {
                    stunEffectTF.gameObject.SetActive(false);
                    IsDisControl = false;
                }
                HardHurtEffectTF.gameObject.SetActive(true);
                SetState(StateEnum.HardHurt);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A combination character's bar is at zero scale from Start. Its scale is restored to one
    /// before the bar is deactivated.
    /// </summary>
    void OnDisable()
    {
        if (MyHPTF)
        {
            if (bePlayerCombination)
            {
                MyHPTF.transform.localScale = Vector3.one;
            }
            MyHPTF.SetActive(false);
        }
    }




    void SetShowSkillEffect(bool isShow, int i)
    {
    }

    /// <summary>
    /// Endless mode starts the task animation at once. Chapter 0 opens the move tutorial and falls
    /// back to the task animation when the panel does not open. Chapter 2 offers a trial of role 5
    /// while its saved level is 0.
    /// </summary>
    void SetTeach()
    {
        //如果是无尽模式的话，第一关直接开始
        if (Data.self.curGameMode == GameMode.无尽模式) {
            if (GamePanel.self)
            {
                GamePanel.self.setStartTaskAni();
            }
            return;
        }

        switch (Data.self.selectChapterI)
        {
            case 0:
                if (!PanelTeach.OpenPanel(TeachEnum.Teach_Move, GamePanel.self.joystick.transform, Data.self.selectChapterI))
                {
                    GamePanel.self.setStartTaskAni();
                }
                break;
            case 4:
                GamePanel.self.setStartTaskAni();
                break;
            case 2:

                if (Data.self._savePlayers[5].level == 0)//未解锁
                {
                    PanelTryUseRole.OpenPanel(RoleType.T_Tank, 5);
                }
                else
                {
                    GamePanel.self.setStartTaskAni();
                }
                break;
            default:
                GamePanel.self.setStartTaskAni();
                break;
        }
    }

    #region 定点射击玩家冻结位置变化
    /// <summary>
    /// Captures the height on the first attack-mode frame, then pins the root to it every frame.
    /// Transform jumps are excluded so their motion is not flattened.
    /// </summary>
    void FrozenPlayerPos() {
        if (curStateType == StateEnum.TransJump || curStateType == StateEnum.TransStay)
        {
            return;
        }
        if (!isSetFrozen)
        {
            //冻结的瞬间
            PlayerPosY = myTF.position.y;
            //冻结
            isSetFrozen = true;
        }
        Tool.SetPositionY(myTF, PlayerPosY);
    }
    float PlayerPosY;
    bool isSetFrozen;
    #endregion

    #region 游戏试用specific
    /// <summary>
    /// Plays a chained voice sequence for curPlayerI 5: the second clip at 1.4 seconds, the third
    /// with a camera shake at 2.5 seconds. curPlayerI 4 gets a single clip.
    /// </summary>
    public void SetTryAudioClip() {
        if (Data.self.curPlayerI == 5)
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_T5_Try);
            Tool.SetCoroutine(this, () => {
                SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_T5_Hand);
                Tool.SetCoroutine(this, () => {
                    SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Tank6DuoJiao);
                    CameraMgr.self.shakeScreen(ShakeType.shakeType1);
                }, 1.1f, false);
            },1.4f,false);
        }
        else if (Data.self.curPlayerI==4)
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Role1_5);
        }
    }
    #endregion

    #region 无尽模式specific
    /// <summary>
    /// 单次步行结束后将在这里开始计算玩家位移
    /// </summary>
    public void StartEndlessModePosCalculation()
    {
        EndLessModeMgr.Instance.playerPosZ = transform.position.z;
    }
    /// <summary>
    /// 获取玩家位移情况
    /// </summary>
    /// <returns></returns>
    public float GetPlayerMoveDis()
    {
        return transform.position.z - EndLessModeMgr.Instance.playerPosZ;
    }
    bool beDisappear;
    /// <summary>
    /// Sets curStateType to Move directly before calling SetState, so a locked state such as
    /// TransStay cannot refuse the change. The rest turns back on everything SetDisappear turned
    /// off.
    /// </summary>
    public void SetAppear()
    {
        IsDisControl = false;
        beDisappear = false;
        MyTFBody.localPosition = Vector3.zero;
        MyTFBody.localEulerAngles = Vector3.zero;
        MyTFBody.gameObject.SetActive(true);
        thisCapsuleCollider.enabled = true;
        curStateType = StateEnum.Move;
        SetState(StateEnum.Move);
        SetHpInit();
        shadowTF.gameObject.SetActive(true);
        MyHPTF.transform.localScale = Vector3.one;
        CameraMgr.self.SetFollowTarget(myTF);
        thisRigidbody.useGravity = true;
        if (GetComponent<BoxCollider>())
        {
            GetComponent<BoxCollider>().enabled = true;
        }

    }
    /// <summary>
    /// Update returns early while beDisappear is set, so all per-frame logic stops until SetAppear.
    /// </summary>
    public void SetDisappear()
    {
        IsDisControl = true;
        beDisappear = true;
        MyTFBody.gameObject.SetActive(false);
        thisCapsuleCollider.enabled = false;
        thisRigidbody.useGravity = false;
        if (GetComponent<BoxCollider>())
        {
            GetComponent<BoxCollider>().enabled = false;
        }
        MyHPTF.transform.localScale = Vector3.zero;
        AutoAttackEnemy = null;
        shadowTF.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// 超级合体变形跳跃动画
    /// </summary>
    /// <param name="beJump"></param>
    public void SetTransJump(bool beJump)
    {

        // Lifts the body straight up to transJumpHight and tilts it to (30, ±90, 0), with the sign
        // following the facing.
        if (beJump)
        {
            float tempPosZ = 0;
            tempPosZ = !isLookRight ? ((myTF.position.z - CameraMgr.self.AreaLeftPos[1]) - 0.5f * CameraMgr.self.TheCameraZArea) : (0.5f * CameraMgr.self.TheCameraZArea - (myTF.position.z - CameraMgr.self.AreaLeftPos[1]));
            skillGoalPosV3 = new Vector3(0, transJumpHight, 0);
            skillGoalRotateV3 = !isLookRight ? new Vector3(30, -90, 0) : new Vector3(30, 90, 0);

            MyTFBody.DOLocalMove(skillGoalPosV3, transJumpTime).SetDelay(transJumpDelay);
            MyTFBody.DOLocalRotate(skillGoalRotateV3, transJumpTime).SetDelay(transJumpDelay);
        }
        else
        {
            // The return to rest is the same 0.05-second tween as after a skill, ending with every
            // body tween killed.
            MyTFBody.DOLocalMove(Vector3.zero, 0.05f);
            MyTFBody.DOLocalRotate(Vector3.zero, 0.05f).OnComplete(() => {
                MyTFBody.DOKill();
            });
        }
    }

    public void ShowTireEffect(bool beShow) {
        for (int i = 0; i < playerTiresEffect.Length; i++)
        {
            playerTiresEffect[i].SetActive(beShow);
        }
    }

    /// <summary>
    /// 检测是否可以靠近变形机甲组合机甲
    /// </summary>
    /// <returns></returns>
    public bool CheckCanTransComb() {
        if (UiMgr.self.IsPlayerInSkill || IsDisControl || curStateType==StateEnum.Skill
            || curStateType == StateEnum.SkillPre || curStateType == StateEnum.SkillEnd || curStateType == StateEnum.SpecialAttack 
            || curStateType == StateEnum.SpecialHurt || curStateType == StateEnum.Stun || curStateType == StateEnum.HardHurt 
            || curStateType == StateEnum.Dead || Data.self.isGameWin || Data.self.isGameOver) {
            return false;
        }
        return true;
    }

    float curSkyStayTime;
    bool beStartTransform;
    /// <summary>
    /// 玩家变形组合机甲时的动画
    /// </summary>
    public void SetStartTransform() {
        curSkyStayTime = 0f;
        beStartTransform = true;
        IsDisControl = true;
        SetState(StateEnum.PaQi);
        curTransformAniTime = 0f;
        beTransformAniUp = false;
        beShowTransformEffect = false;
        beShowStartAni = false;
        beDownGroundAni = false;
    }

    void initTransform() {
        if (startTransformAni.transformAni)
        {
            startTransformAni.transformAni.SetActive(false);
        }
        for (int i = 0; i < startTransformAni.idleShowAni.Length; i++)
        {
            startTransformAni.idleShowAni[i].gameObject.SetActive(false);
        }
    }

    float curTransformAniTime;
    bool beTransformAniUp;
    bool beShowTransformEffect;
    bool beShowStartAni;
    bool beDownGroundAni;
    /// <summary>
    /// Three independent one-shot effects, each fired the first frame the elapsed time passes its
    /// own threshold. Example: thresholds 0.2, 0.5 and 1.0 fire the ground hit, the burst 15 units
    /// above the body, and the transform effect in that order.
    /// </summary>
    void UpdateTransformAni() {
        if (!beStartTransform || !bePlayerCombination)
        {
            return;
        }

        curTransformAniTime += Time.deltaTime;
        if (curTransformAniTime > startTransformAni.downGroundAniTM)
        {
            if (!beDownGroundAni)
            {
                beDownGroundAni = true;
                if (startTransformAni.downGroundAni)
                {
                    Data.self.objectPool.SetSpawn(startTransformAni.downGroundAni, MyTFBody.position, Quaternion.identity, null, true);
                }
            }
        }
        if (curTransformAniTime > startTransformAni.startTransformAniTM)
        {
            if (!beShowStartAni)
            {
                beShowStartAni = true;
                if (startTransformAni.startTransformAni)
                {
                    Data.self.objectPool.SetSpawn(startTransformAni.startTransformAni, MyTFBody.position+new Vector3(0,15,0), Quaternion.identity, null, true);
                }
            }
        }
        if (curTransformAniTime > startTransformAni.transformAniTime)
        {
            if (!beShowTransformEffect)
            {
                beShowTransformEffect = true;
                if (startTransformAni.transformAni)
                {
                    startTransformAni.transformAni.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// These numbers are sent to the Animator as the StateI integer, so the Animator's transitions
    /// depend on them. Values 0 to 15 line up with StateName.
    /// </summary>
    public enum StateEnum
    {
        Move = 0,
        Dead = 1,
        Attack = 2,
        SpecialHurt = 3,
        HardHurt = 4,
        Skill = 5,
        Up = 6,
        Revive = 7,
        Stun = 8,
        Win = 9,
        SpecialAttack = 10,
        ShowTankCome = 11,
        SkillPre = 12,
        SkillEnd = 13,
        PaQi = 14,
        ShouBiCircle = 15,
        TransJump = 16,
        TransStay = 17,
        TransSkyStay = 18,
    }
}
