/*
 * Base component for units. It holds HP, cached collider data, a camera-visibility flag, a shadow
 * transform and death and debuff flags. Subclasses supply real behaviour by overriding
 * SetReceiveAttack, GetDamage, getbodyCenterV3, GetDamagePosition and SetDisappear. SetBeInCamera
 * must run before GetBeInCamera returns a current value.
 */
using UnityEngine;

public class Biont : MonoBehaviour
{
	[System.NonSerialized]
	public Transform myTF;
	[System.NonSerialized]
	public int maxHp; // 生名值上限
	[System.NonSerialized]
	public float MyTFHeigh;
	[System.NonSerialized]
	public float myTFWidth;
	[System.NonSerialized]
	public int curHp; // 当前生命值
	public bool  isBoss;
	public AnimatorStateInfo curAnimatorStateInfo; // 当前动画帧
	protected bool BeInCamera; // 是否是处于屏幕范围内
	protected string curStateName;

	[System.NonSerialized]
	public bool BeInvincible;
	[System.NonSerialized]
	public CapsuleCollider myCapsuleCollider; // 物体的碰撞简件
	[System.NonSerialized]
	public bool BeTrackered;
	[System.NonSerialized]
	public Vector3 bodyCenterV3; // 胶囊体的中心点

	public Transform shadowTF;
	protected Vector3 initShadowPosV3;

	[System.NonSerialized]
	public bool isDead;

	[System.NonSerialized]
	public HurtType curDebuffType;
	[System.NonSerialized]
	public bool isCollideGround;
	[System.NonSerialized]
	public bool isCollideWall;

	public CapsuleCollider GetCapsuleCollider ()
	{
		// The collider is fetched once and then returned from the cached field.
		if (myCapsuleCollider) {
			return myCapsuleCollider;
		}
		myCapsuleCollider = GetComponent<CapsuleCollider> ();
		return myCapsuleCollider;
	}

	public virtual Vector3 getbodyCenterV3 ()
	{
		return bodyCenterV3;
	}

	protected void SetBeInCamera ()
	{
		// BeInCamera is true while IsInCameraView finds the position inside the view.
		if (CameraMgr.self.IsInCameraView (transform.position)) {
			// Being in view also sets the global bePlayerShieldStartTime flag, which is only ever
			// set true here.
			Data.self.bePlayerShieldStartTime=true;
			BeInCamera = true;
		} else {
			BeInCamera = false;
		}
	}

	public bool GetBeInCamera ()
	{
		return BeInCamera;
	}

	//	接收攻击 增加重载用于普通物体的攻击
	//  attack 攻击力 
	// force 击飞速度
	public virtual void SetReceiveAttack (int attack, Vector3 force)
	{
		// Forwards to the full overload as a non-critical hit with the default hurt type, no
		// debuff and the normal effect.
		SetReceiveAttack (attack, force, false);
	}

	/// <summary>
	/// The base implementation ignores all attacks, so units that take damage must override this.
	/// </summary>
	public virtual void SetReceiveAttack (int attack, Vector3 force, bool isCrit, HurtType hurtType = HurtType.Red, float debuffTm = 0, HurtEffectType hurtEffectType = HurtEffectType.Normal)
	{

	}
	
	public virtual void SetShadow ()
	{
		if (shadowTF == null)
			return;

		// Keeps the shadow's x and z but pins its height to the stored initial y.
		shadowTF.position = new Vector3 (shadowTF.position.x, initShadowPosV3.y, shadowTF.position.z);
	}

	// 获得这个物体的伤害值
	public virtual int GetDamage ()
	{
		return 1;
	}

	// 获取当前状态
	public string GetCurStateName ()
	{
		return curStateName;
	}

	public Vector3 GetShootTarPos ()
	{
		if (GetComponent<Enemy> ()) {
			// The cast goes by this object's type once an Enemy or BossFly component is found. A
			// missing target point yields Vector3.zero, and other units fall back to bodyCenterV3.
			if (((Enemy)this).shoottarpos == null) {
				return Vector3.zero;
			}
			return ((Enemy)this).shoottarpos.position;
		} else if (GetComponent<BossFly> ()) {
			if (((BossFly)this).shootTargetPoint == null)
				return Vector3.zero;
			return ((BossFly)this).shootTargetPoint.position;
		}
		return bodyCenterV3;
	}

	public virtual Vector3 GetDamagePosition (Vector3 damagePos)
	{
		// Reads myCapsuleCollider directly, not through GetCapsuleCollider, so the field must
		// already be assigned.
		float yMin = bodyCenterV3.y - myCapsuleCollider.height / 2;
		float yMax = bodyCenterV3.y + myCapsuleCollider.height / 2;
		float zMin = bodyCenterV3.z - myCapsuleCollider.radius;
		float zMax = bodyCenterV3.z + myCapsuleCollider.radius;
		// Clamps the hit point to the capsule, with y allowed into the rounded ends. A center y of
		// 1, height 2 and radius 0.5 limit y to -0.5..2.5 and z to center ±0.5.
		if (damagePos.y > yMax + myCapsuleCollider.radius)
			damagePos.y = yMax + myCapsuleCollider.radius;
		else if (damagePos.y < yMin - myCapsuleCollider.radius)
			damagePos.y = yMin - myCapsuleCollider.radius;
		if (damagePos.z < zMin)
			damagePos.z = zMin;
		else if (damagePos.z > zMax)
			damagePos.z = zMax;
		return damagePos;
	}

	public virtual void SetDisappear ()
	{
		
		gameObject.SetActive (false);

	}

}
