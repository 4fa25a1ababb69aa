using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the ground and sky enemies and of the bosses: HP from baseblood and bloodadd, hits that
/// lower curHp, and a death that plays the _Dead effects, counts the kill and returns to the pool.
/// </summary>
public class Enemy : Biont
{
    [NonSerialized]
    public CapsuleCollider thisCapsuleCollider;
    [NonSerialized]
    public float bodyRadius;
    [NonSerialized]
    public Vector3 capsuleColliderCenterV3;
    [NonSerialized]
    public Animator myAnimator;
    [NonSerialized]
    public float anispeed;

    public int baseblood;
    public int bloodadd;
    public float MoveSpeed;
    public AudioClip DeadAudioClip;
    public Transform shoottarpos;
    public DeadEffect[] _Dead;

    [Serializable]
    public class DeadEffect
    {
        public GameObject EffectObj;
        public Transform effectPointTF;
        public AudioClip effectAC;
        public bool isShakeCamera;
        public float EffectCD;
    }

    void Awake()
    {
        myTF = transform;
    }

    // A plain enemy (the bosses have their own) starts each spawn at full HP for the chapter level.
    void OnEnable()
    {
        isDead = false;
        maxHp = baseblood + bloodadd * Data.self.GetChapterLv();
        curHp = maxHp;
        Data.self.curGroundEnemyBionts.Add(this);
    }

    // A hidden (pooled) enemy is no longer a live one.
    void OnDisable()
    {
        Data.self.curGroundEnemyBionts.Remove(this);
    }

    void Update()
    {
        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
        SetBeInCamera();
    }

    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, HurtType hurtType = HurtType.Red, float debuffTm = 0, HurtEffectType hurtEffectType = HurtEffectType.Normal)
    {
        if (isDead || attack <= 0)
        {
            return;
        }
        curHp -= attack;
        if (curHp <= 0)
        {
            curHp = 0;
            setDead();
        }
    }

    protected virtual void setDead()
    {
        isDead = true;
        Data.self.curGroundEnemyBionts.Remove(this);
        Data.self.curSkyEnemyBionts.Remove(this);
        Data.self.curKillEnemyNum++;
        Data.self.endLessAttackEnemy++;
        PlayerCombinationMgr.Instance.AddCombinationCollect(PlayerCombinationMgr.Instance.killEnemyCollectN);
        SoundEffectMgr.self.SetPlayEffectAC(DeadAudioClip);
        StartCoroutine(StartDead());
    }

    IEnumerator StartDead()
    {
        for (int i = 0; i < _Dead.Length; i++)
        {
            Data.self.objectPool.SetSpawn(_Dead[i].EffectObj, _Dead[i].effectPointTF != null ? _Dead[i].effectPointTF.position : bodyCenterV3, Quaternion.identity);
            SoundEffectMgr.self.SetPlayEffectAC(_Dead[i].effectAC);
            if (_Dead[i].isShakeCamera)
            {
                CameraMgr.self.shakeScreen(ShakeType.shakeType1);
            }
            yield return new WaitForSeconds(_Dead[i].EffectCD);
        }
        Pool.SetRecycleOrDestroy(gameObject);
    }
}
