/*
 * Applies one instant area hit each time the object is enabled. It scales damage by chapter level,
 * shows the slash visuals and damages every player-layer collider within AttackDistance of the
 * enable position. It then spawns hit effects on each target and optionally shakes the screen and
 * plays a sound.
 */
using UnityEngine;

public class Boss0_0Attack : MonoBehaviour
{

    public float AttackDistance;
    public Transform[] KnifeLightTFs; //刀光

    public GameObject[] attackEnemyEffectObjs;
    public AudioClip attackSpeakACs;

    public int Damage;
    public int DamageAddWithLevel;
    public HurtType hurtType;
    [KV.VisibilityWithEnum("hurtType", true, new int[] {(int)HurtType.BeDamageDebuff})]
    public float DebuffTm;
    public bool IsShackScreen;

    private int CurDamage;
    private Vector3 RevisedAttackPoint;

    void OnEnable()
    {
        RevisedAttackPoint = transform.position;
        // For example, Damage 50, DamageAddWithLevel 10 and chapter level 2 give 70.
        CurDamage = Damage + DamageAddWithLevel * Data.self.GetChapterLv(); 
        SetAttackToEnemy();
    }

    void SetAttackToEnemy()
    {
        for (int i = 0; i < KnifeLightTFs.Length; i++)
        {
            KnifeLightTFs[i].gameObject.SetActive(true);
        }

        // The sphere is tested only once, at enable, so anything entering it later takes no
        // damage.
        Collider[] cols = Physics.OverlapSphere(RevisedAttackPoint, AttackDistance, (int)Data.self.playerLayerMask);
        foreach (Collider col in cols)
        {
            Biont AttackPlayer = col.GetComponent<Biont>();
            AttackPlayer.SetReceiveAttack(CurDamage, Vector3.zero, false, hurtType, DebuffTm, HurtEffectType.Normal);
            for (int i = 0; i < attackEnemyEffectObjs.Length; i++)
            {
                Data.self.objectPool.SetSpawn(attackEnemyEffectObjs[i], AttackPlayer.myTF.position, Quaternion.identity, null, true);
            }
        }

        if (IsShackScreen) {
            CameraMgr.self.shakeScreen(ShakeType.shakeType1);
        }

        if (attackSpeakACs != null)
        {
            SoundEffectMgr.self.SetPlayEffectAC(attackSpeakACs);
        }
    }
}
