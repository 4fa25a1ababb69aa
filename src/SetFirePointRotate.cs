/*
 * Turns this fire point, in local space, toward the player's auto-attack target, or back to
 * straight ahead when there is no target, it is invincible or it is off camera.
 */
using UnityEngine;

public class SetFirePointRotate : MonoBehaviour
{

    Transform myTF;

    Vector3 TargetPos;
    private void Awake()
    {
        myTF = transform;
    }
    void Start()
    {

    }

    void Update()
    {
        if (Player.self.AutoAttackEnemy == null || Player.self.AutoAttackEnemy.BeInvincible || !CameraMgr.self.IsInCameraView(Player.self.AutoAttackEnemy.myTF.position))
        {
            TargetPos = Vector3.forward;
        }
        else
        {
            TargetPos.x = 0;
            TargetPos.y = Player.self.AutoAttackEnemy.bodyCenterV3.y - myTF.position.y;
            // The absolute z keeps the aim pointing forward, whichever side the target is on.
            TargetPos.z = Mathf.Abs(Player.self.AutoAttackEnemy.bodyCenterV3.z - myTF.position.z);
        }
        // Eases toward the aim at a rate of 10 per second.
        myTF.localRotation = Quaternion.Slerp(myTF.localRotation, Quaternion.LookRotation(TargetPos), 10 * Tool.deltaTime);
    }
}
