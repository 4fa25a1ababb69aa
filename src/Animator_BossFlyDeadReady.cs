/*
 * Runs the boss's three-stage death sequence. DeadReady1 advances DeadReadyI to 1 when its clip
 * ends, and DeadReady2 advances it to 2 after the boss's DeadReadyLoops playthroughs. DeadReady3
 * then resets the parameter and calls SetDead on the parent BossFly.
 */
using UnityEngine;	
public class Animator_BossFlyDeadReady : StateMachineBehaviour {

	private BossFly boss;
	
	private bool BeDead = false;
	
	//--------	
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		boss = animator.transform.parent.GetComponent<BossFly>();
		if (stateInfo.IsName("DeadReady3"))
            BeDead = false;
	}

	 public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (stateInfo.IsName("DeadReady1") && stateInfo.normalizedTime >= 1.0f)
			animator.SetInteger("DeadReadyI",1);
		else if (stateInfo.IsName("DeadReady2") && stateInfo.normalizedTime >= boss.DeadReadyLoops)
			animator.SetInteger("DeadReadyI",2);
		else if (stateInfo.IsName("DeadReady3") && stateInfo.normalizedTime >= 1.0f && !BeDead)
		{
			// BeDead is cleared only when DeadReady3 is entered, so SetDead runs once per entry
			// even though updates continue past normalizedTime 1.
			BeDead = true;
			animator.SetInteger("DeadReadyI",0);
			boss.SetDead();
		}
	}
}
