/*
 * Drives the boss gas attack through states SkyGas_01 to SkyGas_03 by stepping the GasI parameter.
 * When 01 ends, it levels the boss, moves to 02 and spawns the gas effect. State 02 plays the gas
 * sound once per entry and hides the effect after GasAniLoops playthroughs. When 03 ends, it
 * resets GasI, switches the boss to escape and spawns an escape camera if none exists.
 */
using UnityEngine;	
public class Animator_BossFlyGas : StateMachineBehaviour {
	
	private BossFly boss;
	
	private bool beGasSound;
	
	
	private GameObject gasAni;
	
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		boss = animator.transform.parent.GetComponent<BossFly>();
		if (stateInfo.IsName("SkyGas_02"))
		    beGasSound = false;
	}
	
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{//动画更新

		if (stateInfo.IsName("SkyGas_02")&&!beGasSound)
		{
			beGasSound = true;
			SoundEffectMgr.self.SetPlayEffectAC(boss.GasAudioClip);
		}
		if (stateInfo.IsName("SkyGas_01"))
		{
			if (stateInfo.normalizedTime >= 1.0f)
			{
				boss.myTF.eulerAngles = new Vector3(0,0,0);
				animator.SetInteger("GasI",1);

				// OnStateUpdate keeps firing while normalizedTime stays at or above 1, so the null
				// check limits spawning to one effect, which 02 later hides and forgets.
				if (gasAni == null)
					gasAni = Data.self.objectPool.SetSpawn(boss.SkyGasAniObj,boss.SkyGasAniPos.position,Quaternion.identity,null,true);
			}
		}
		else if (stateInfo.IsName("SkyGas_02") && stateInfo.normalizedTime >= boss.GasAniLoops)
		{
			animator.SetInteger("GasI",2);

			if (gasAni)
			{
                gasAni.SetActive(false);
				gasAni = null;
			}
		}
		else if (stateInfo.IsName("SkyGas_03") && stateInfo.normalizedTime >= 1.0f)
		{
			animator.SetInteger("GasI",0);


			boss.SetAnimaParam(BossFlyState.T_Escape);

			boss.SetShowEscapeEffect(true);
			// The escape camera is spawned only when one is assigned and none has been created
			// yet, then placed at the game camera's position.
			if (boss.bossEscapeCameraAni == null && boss.bossEscapeCamera) {

                GameObject vCameraAni = Data.self.objectPool.SetSpawn(boss.bossEscapeCamera,FlyShootModel.self.thisCamera.transform.position,Quaternion.identity,null,true);
                boss.bossEscapeCameraAni=vCameraAni.GetComponent<Animator>();
                vCameraAni.transform.position = FlyShootModel.self.thisCamera.transform.position;


			}
		}
	}
}
