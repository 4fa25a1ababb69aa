using UnityEngine;

/// <summary>
/// The boss of the flying stages; its animator's state behaviours drive the gas attack, the escape
/// and the dead-ready sequence that ends in SetDead.
/// </summary>
public class BossFly : Biont
{
    static string stateI_Str = "StateI";

    public Animator myAnimator;
    public Transform shootTargetPoint;
    public AudioClip GasAudioClip;
    public GameObject SkyGasAniObj;
    public Transform SkyGasAniPos;
    public float GasAniLoops = 2;
    public float DeadReadyLoops = 2;
    public Transform escapeEffectTF;
    public GameObject bossEscapeCamera;
    [System.NonSerialized]
    public Animator bossEscapeCameraAni;

    void Awake()
    {
        myTF = transform;
    }

    public void SetAnimaParam(BossFlyState state)
    {
        myAnimator.SetInteger(stateI_Str, (int)state);
    }

    public void SetShowEscapeEffect(bool show)
    {
        escapeEffectTF.gameObject.SetActive(show);
    }

    public void SetDead()
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        curHp = 0;
        Data.self.curSkyEnemyBionts.Remove(this);
        Data.self.curAttackBossNum--;
        gameObject.SetActive(false);
    }
}
