/*
 * Boss enemy kept as a small state machine over StateEnum, written to the Animator integer StateI.
 * While enabled it counts toward Data.self.curAttackBossNum, and setDead removes it and adds an
 * endless-mode kill. Collider radius and center are scaled by the x scale at Awake.
 */
using UnityEngine;


public class Boss0 : Enemy
{
	static string stateI_Str = "StateI";


	[System.NonSerialized]
	public Transform targetTF;
	private int curAttackI;

	public StateEnum curStateEnum;

	private void Awake ()
	{
		myTF = transform;
		thisCapsuleCollider = GetComponent<CapsuleCollider> ();

		myAnimator = GetComponentInChildren<Animator> ();

		bodyRadius = thisCapsuleCollider.radius * myTF.localScale.x;
		capsuleColliderCenterV3 = thisCapsuleCollider.center * myTF.localScale.x;

	}

	private void OnEnable ()
	{
		isDead = false;
		Data.self.curAttackBossNum++;
	}




	//--------

	// 设置状态
	private void SetState (StateEnum stateEnum)
	{

		StateEnum oldStateEnum = curStateEnum;
		// While hurt, requests to switch to Skill or Hurt again are dropped, and all other states
		// go through.
		switch (oldStateEnum) {
		case StateEnum.Hurt:
			if (stateEnum == StateEnum.Skill || stateEnum == StateEnum.Hurt) {
				return;
			}
			break;
		}

		SetAnimParam (stateEnum);


	}

	// 设置动画机的参数
	private void SetAnimParam (StateEnum stateEnum)
	{

		switch (stateEnum) {
		case StateEnum.Attack:
			break;
		}
		// The animator receives the enum ordinal, so Skill is 3 and Hurt is 4, and the
		// reorder-sensitive values must match the controller.
		myAnimator.SetInteger (stateI_Str, (int)stateEnum);
		
		curStateEnum = stateEnum;

	}

	// 检测并设置特定的动画帧
	private void SetCheckAnimState ()
	{
		curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo (0);

		switch (curStateEnum) {
		case StateEnum.Attack:
			break;
		}
	}
	
	/// <summary>
	/// Undoes the count added in OnEnable.
	/// </summary>
	protected override void setDead ()
	{
		isDead = true;
		Data.self.curAttackBossNum--;
		Data.self.endLessAttackEnemy++;
	}


	public enum StateEnum
	{
		Idle,
		Dead,
		Attack,
		Skill,
		Hurt,
		Stun
	}

}
