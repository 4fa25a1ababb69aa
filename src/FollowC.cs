/*
 * Runs the plane that trails the tank. Each frame it eases toward a point offset from the tank,
 * unless something stops it from following. Its state is written to the Animator's StateI integer.
 * Its HP is set from Data's properties and saved level in Start, and hits lower that HP until it
 * dies. setPlayerself must be called before it follows anything. A skill spawns a pooled prefab
 * and holds the Skill state for skillTime seconds. The HP bar spawned in Start is reused by
 * relife, SetDisappear and SetAppear.
 */
using System;
using UnityEngine;

/// <summary>
/// The plane that follows the player's tank: HP from its saved level, a skill on the ground and one
/// in the flying stages, standby while a boss walks in, death, relife and the shield point.
/// </summary>
public class FollowC : Biont
{
    public static FollowC self;

    public enum StateEnum
    {
        Move,
        Skill,
        FlyShoot_Ready,
        Dead
    }

    /// <summary>
    /// Animator integer that gets each StateEnum as its int value, from Move 0 to Dead 3.
    /// </summary>
    static string stateI_Str = "StateI";

    public int id;
    public Animator myAnimator;
    public CapsuleCollider thisCapsuleCollider;
    public Transform jishenTF;
    public Transform shieldParent;
    public Vector3 shieldPos;
    public Transform transformAroundAniEffect;
    public GameObject skillObj;
    public GameObject flySkillObj;
    public float skillTime = 1f;
    public float followSpeed = 3f;
    public Vector3 followOffset = new Vector3(0, 6, -4);
    public Vector3 standbyOffset = new Vector3(0, 20, -10);
    public float BiontHpAddHeigh;
    public float HpWarningNum = 0.2f;

    [NonSerialized]
    public GameObject MyHPTF;
    [NonSerialized]
    public bool istryfly;
    [NonSerialized]
    public bool iswudi;
    [NonSerialized]
    public bool isstandby;
    [NonSerialized]
    public bool isFlyControl;
    [NonSerialized]
    public bool beDisappear;
    [NonSerialized]
    public StateEnum curStateEnum;

    Player player;
    float curSkillTime;

    void Awake()
    {
        self = this;
        myTF = transform;
    }

    void Start()
    {
        // A trial plane (Data.creatnewplane) keeps the full HP it was given; others load the save.
        if (!istryfly)
        {
            // Example: BaseHp 100, HpAddWithLevel 20 and level 3 give a maxHp of 160.
            maxHp = (int)Data.self.FollowCPropertys[id].BaseHp + (int)Data.self.FollowCPropertys[id].HpAddWithLevel * (int)Data.self._saveFollowC[id].level;
            curHp = (int)Data.self._saveFollowC[id].Hp;
            // A saved Hp of zero or less starts the plane at full maxHp instead of dead.
            curHp = curHp <= 0 ? maxHp : curHp;
        }
        // The HP bar is pooled from uiPool, and the later methods that use MyHPTF need Start to
        // have run first.
        MyHPTF = Data.self.uiPool.SetSpawn(CommonObj.self.BiontHpObj, myTF.position, Quaternion.identity, null, true);
        MyHPTF.GetComponent<BiontHp>().setFatherTF(this, MyTFHeigh + BiontHpAddHeigh, maxHp, HpWarningNum);
        SetState(StateEnum.Move);
    }

    void OnDestroy()
    {
        if (self == this)
        {
            self = null;
        }
    }

    void Update()
    {
        bodyCenterV3 = myTF.position;
        // The skill timer runs before the early return, so it keeps counting even while the plane
        // is dead or parked.
        if (curSkillTime > 0)
        {
            curSkillTime -= Tool.deltaTime;
            // The state is checked so that a Dead state set during the skill is not overwritten.
            if (curSkillTime <= 0 && curStateEnum == StateEnum.Skill)
            {
                SetState(Data.self.beFlyModel ? StateEnum.FlyShoot_Ready : StateEnum.Move);
            }
        }
        // Following stops while the plane is dead, hidden or joystick-steered, while no player is
        // set, or during the combination animation.
        if (isDead || beDisappear || isFlyControl || player == null || PlayerCombinationMgr.Instance.beCombinaAni)
        {
            return;
        }
        Vector3 target = player.myTF.position + (isstandby ? standbyOffset : followOffset);
        // The factor is clamped to 1 so that a long frame snaps the plane onto the target.
        // Example: followSpeed 3 and a deltaTime of 0.02 close 6% of the gap.
        myTF.position = Vector3.Lerp(myTF.position, target, Mathf.Clamp01(followSpeed * Tool.deltaTime));
    }

    public void setPlayerself(Player p)
    {
        player = p;
    }

    public void SetState(StateEnum stateEnum)
    {
        // Once the plane is dead only Dead is accepted; relife clears isDead first so that Move is
        // allowed again.
        if (isDead && stateEnum != StateEnum.Dead)
        {
            return;
        }
        SetAnimParam(stateEnum);
    }

    public void SetAnimParam(StateEnum stateEnum)
    {
        myAnimator.SetInteger(stateI_Str, (int)stateEnum);
        curStateEnum = stateEnum;
    }

    // Parked above and behind the tank, out of reach, while a boss walks in; false brings it back.
    public void setisstandby(bool standby)
    {
        isstandby = standby;
        // The collider is off while the plane is parked, and SetReceiveAttack ignores hits then
        // too.
        thisCapsuleCollider.enabled = !standby;
    }

    public void DoControlSkill()
    {
        castSkill(skillObj);
    }

    public void SetFlySkill()
    {
        castSkill(flySkillObj);
    }

    void castSkill(GameObject skillPrefab)
    {
        // A refused cast leaves curSkillTime and the state unchanged.
        if (isDead || isstandby || beDisappear)
        {
            return;
        }
        SetState(StateEnum.Skill);
        curSkillTime = skillTime;
        Data.self.objectPool.SetSpawn(skillPrefab, myTF.position, myTF.rotation);
    }

    // In the flying stages the joystick steers the plane; false hands it back to following.
    public void SetFlyControl(bool control)
    {
        isFlyControl = control;
    }

    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, HurtType hurtType = HurtType.Red, float debuffTm = 0, HurtEffectType hurtEffectType = HurtEffectType.Normal)
    {
        if (isDead || iswudi || isstandby || attack <= 0)
        {
            return;
        }
        curHp -= attack;
        if (curHp <= 0)
        {
            curHp = 0;
            isDead = true;
            SetState(StateEnum.Dead);
            // Deactivating the object also stops Update until relife turns it back on.
            gameObject.SetActive(false);
        }
    }

    public void relife()
    {
        isDead = false;
        curHp = maxHp;
        gameObject.SetActive(true);
        if (player != null)
        {
            // The plane appears right at its follow point instead of easing from where it died.
            myTF.position = player.myTF.position + followOffset;
        }
        SetState(StateEnum.Move);
        // The bar is reattached with the full maxHp.
        MyHPTF.GetComponent<BiontHp>().setFatherTF(this, MyTFHeigh + BiontHpAddHeigh, maxHp, HpWarningNum);
    }

    public override void SetDisappear()
    {
        beDisappear = true;
        jishenTF.gameObject.SetActive(false);
        // The bar is hidden by zero scale, and SetAppear restores scale one.
        MyHPTF.transform.localScale = Vector3.zero;
    }

    public void SetAppear()
    {
        beDisappear = false;
        jishenTF.gameObject.SetActive(true);
        MyHPTF.transform.localScale = Vector3.one;
        SetState(Data.self.beFlyModel ? StateEnum.FlyShoot_Ready : StateEnum.Move);
    }
}
