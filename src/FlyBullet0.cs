using UnityEngine;

/// <summary>
/// A fired bullet: flies along its forward, hurts the first enemy collider it reaches with the
/// player's attack, then goes back to the pool.
/// </summary>
public class FlyBullet0 : MonoBehaviour
{
    public Transform bodyTF;
    public float speed = 60f;
    public float hitRadius = 0.5f;
    public float lifeTm = 2f;
    float curLifeTm;

    public void setAngle(Vector3 angle)
    {
        bodyTF.localEulerAngles = angle;
    }

    void OnEnable()
    {
        curLifeTm = lifeTm;
    }

    void Update()
    {
        transform.position += transform.forward * speed * Tool.deltaTime;
        curLifeTm -= Tool.deltaTime;
        foreach (Collider col in Physics.OverlapSphere(transform.position, hitRadius, Data.self.enemyLayerMask))
        {
            Biont biont = col.GetComponent<Biont>();
            if (biont && !biont.isDead && Player.self)
            {
                biont.SetReceiveAttack(Player.self.curAttack, Vector3.zero);
                curLifeTm = 0;
                break;
            }
        }
        if (curLifeTm <= 0)
        {
            Pool.SetRecycleOrDestroy(gameObject);
        }
    }
}
