/*
 * Controls one side of a two-fighter PK battle, either the player or the rival chosen by bePlayer.
 * Init or SetRelive reads stats from Data.self and config from BattleModeManager. Each frame,
 * Update runs timed auto attacks and random special attacks and plays the animation-driven effects
 * and sounds in CheckAnimaState. BattleMode's battlePlayer and battleRival deal damage to each
 * other through SetDamage. Each state sets the Animator integer StateI and is matched by name
 * against stateName, so the enum order and the name array must stay aligned.
 */
using UnityEngine;

public class BattleObject : MonoBehaviour {

	public bool bePlayer;//是否是玩家

	[System.NonSerialized]
	public Transform myTF;

	//状态
	private BattleObjState curBattleState;
	
	private  Animator myAnimator;
	private AnimatorStateInfo curAnimaStateInfo;
	//动画动作
	public string[]  stateName={"ShowTankCome","Idle","Attack","SpAttack1","SpAttack2","Dead"};//动画名称
	public enum BattleObjState//动画状态
	{
		进场,
		待机,//Idle
		对战,//Attack
		对战1,//SpAttack1
		对战2,//SpAttack2
		死亡,//Dead
	}

	private Transform shadowTF;
	
	[System.NonSerialized]
	public int roleI;//角色编号
	private int roleLevel;//角色等级
	
	//PK此阶段参数
	[System.NonSerialized]
	public int curHp;//当前血量
	[System.NonSerialized]
	public int maxHp;//最大血量
	[System.NonSerialized]
	public int attack;//攻击值

	private Vector3 initPos;//坐标
	private float enterSpeed;//进场速度

	private BattleModeManager.BattleAttackConfig battleAttackConfig;//攻击配置描述

	// 自动攻击
	private float curAutoAttackIntervalTM;

	// 自己攻击
	private float curSelfAttackIntervalTM;
	private float curSelfAttackEffectIntervalTM;

	public Transform facePointTF;//正颜位置
	
	[System.NonSerialized]
	public bool beOnDead=false;//是否死亡
	private int lastAttackLoopI=-1;
	private bool beSetDeadAni;
	
	//-----------------用于使用框架内的东西
	private Player playerBase;

	//特殊攻击
	private  AddAnimaEffect pkSpAttack;
	//普通攻击特效
	private Transform pkNomalEffectPos;
	private float pkNomalEffectTime;
	//第一次攻击
	private bool beFirstAttack=true;
	//-
	private int lastHurtAC;
	private bool beHurtAC;//受击动画
	private bool beShowHp;
	private bool showPlayerSpeakAC;
	private bool beShowRelive;

	private bool beSpecialAttack=false;
	private float specialAttackTM=0;
	private float setSpecialAttackInterTM;

	private float curAttackAC;
	private int attackACI;

	private void Awake()
	{
		myTF=transform;

		myAnimator=GetComponentInChildren<Animator>();
		
		enterSpeed=BattleModeManager.Instance.battleObjEnterSpeed;
		if(GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().useGravity=false;
		}
		playerBase=GetComponent<Player>();		
		//--攻击特效
		GameObject pkSpAttackObj= GameObject.Find("pkSpAtt");
		if(pkSpAttackObj)
		{
			pkSpAttack = pkSpAttackObj.GetComponent<AddAnimaEffect>();
			if(pkSpAttack)
			{
				pkSpAttack.gameObject.SetActive(false);
			}
		}
		pkNomalEffectPos=playerBase.pkNomalEffectTF;
		pkNomalEffectTime=playerBase.pkNomalEffectTime;
		//-------正颜
		facePointTF=playerBase.facePoint;
	}

	//初始化
	public void Init()
	{
		//--获取编号
		roleI=bePlayer?Data.self.curPlayerI:BattleModeManager.Instance.mRivalData.roleI;
		roleLevel=bePlayer?Data.self._savePlayers[roleI].level:BattleModeManager.Instance.mRivalData.level;

		//计算玩家基础数值
		attack=Data.self.PlayerPropertys[roleI].BaseDamage+Data.self.PlayerPropertys[roleI].DamageAddWithLevel*roleLevel;
		maxHp=Data.self.PlayerPropertys[roleI].BaseHp+Data.self.PlayerPropertys[roleI].HpAddWithLevel*roleLevel;
		if(bePlayer)
		{
			curHp=Data.self._savePlayers[roleI].Hp;//获得血量
		}
		else
		{
			curHp=maxHp;
		}

		//位置
		initPos=myTF.position;
		// Shifts the fighter back along z by battleEnterDis, toward negative z for the player and
		// positive z for the rival, away from initPos.
		myTF.position+=new Vector3(0,0,bePlayer?-BattleModeManager.Instance.battleEnterDis:BattleModeManager.Instance.battleEnterDis);

		myAnimator.runtimeAnimatorController=GamePlayers.self.battleAnimator[roleI];//创建动画
		
		//状态
		SetState(BattleObjState.待机);

		beSpecialAttack=true;
		
		beOnDead=false;
		
		if(GetComponent<Player>())
		{
			shadowTF=GetComponent<Player>().shadowTF;
		}
		
		battleAttackConfig=BattleModeManager.Instance.battleAttackConfig[roleI];
		
		// The delay before the first special attack is drawn between the config's min and max, and
		// it is redrawn each time one fires.
		setSpecialAttackInterTM=Random.Range(battleAttackConfig.specialAttackIntervalTimeMin,battleAttackConfig.specialAttackIntervalTimeMax);//攻击间隔
		if(shadowTF)
		{
			shadowTF.gameObject.SetActive(true);//显示阴影
		}
		
	}

	public void SetRelive()
	{
		maxHp=Data.self.PlayerPropertys[roleI].BaseHp+Data.self.PlayerPropertys[roleI].HpAddWithLevel*roleLevel;
		if(bePlayer)
		{
			curHp=Data.self._savePlayers[roleI].Hp;//保存血量
		}
		else
		{
			curHp=maxHp;
		}
		//刷新血量
		GamePanel.self.ShowBattleHp(bePlayer,curHp,maxHp);		
		//战斗状态量
		beSpecialAttack=true;
		beOnDead=false;
		// Reviving restores HP as Init does, counts the revive and re-enters from the offset
		// position. The 进场 state then walks the fighter back to initPos.
		playerBase.ReviveEffectTF.gameObject.SetActive(true);//炸弹人复活
		//复活音效
		SoundEffectMgr.self.SetPlayEffectAC(playerBase.reviveAC[UnityEngine.Random.Range(0,playerBase.reviveAC.Length)]);
		Data.self.curReviveNum++;
		//坐标
		myTF.position+=new Vector3(0,0,bePlayer?-BattleModeManager.Instance.battleEnterDis:BattleModeManager.Instance.battleEnterDis);

		SetState(BattleObjState.进场);
		if(shadowTF)
		{
			shadowTF.gameObject.SetActive(true);//显示阴影
		}
	}
	
	private void Update()
	{
		if(!beShowHp&&GamePanel.self)
		{
			GamePanel.self.ShowBattleHp(bePlayer,curHp,maxHp);
			beShowHp=false;
		}
		AutoAttack();
		CheckAnimaState();
		UpdateShowPlayerAttackAC();

		//玩家手动攻击
		if(bePlayer)
		{
			curSelfAttackIntervalTM+=Time.deltaTime;
			curSelfAttackEffectIntervalTM+=Time.deltaTime;
		}
	}
	//设置状态
	public void SetState(BattleObjState state)
	{
		curBattleState=state;
		// The animator reads the enum ordinal, for example 对战1 gives StateI 3.
		myAnimator.SetInteger("StateI",(int)curBattleState);
		
		if(state==BattleObjState.对战&&bePlayer&&!showPlayerSpeakAC)
		{
			showPlayerSpeakAC=true;
			// The first switch into 对战 plays the player's speak line once, choosing the clip by
			// role number: 4 and above get Player1, lower roles get Player2.
			if(roleI>=4)
			{
				SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_Player1_Speak);
			}
			else
			{
				SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_Player2_Speak);
			}

		}
		
		// Entering 对战1 re-arms the one-shot hurt sound and starts the additive special-attack
		// animation on this animator.
		if(state==BattleObjState.对战1)
		{
			beHurtAC=false;
			if(pkSpAttack)
			{
				pkSpAttack.SetAddAnima(myAnimator,stateName[(int)BattleObjState.对战1]);
			}
		}
		
		if(state==BattleObjState.死亡)
		{
			beShowRelive=false;
			if(shadowTF)
			{
				shadowTF.gameObject.SetActive(false);
			}
		}
		
		// Any state other than 对战2 re-arms the one-time death trigger used in CheckAnimaState.
		if(state!=BattleObjState.对战2)
		{
			beSetDeadAni=false;
		}
	}
	//获取状态
	public BattleObjState GetState()
	{
		return  curBattleState;
	}
	//检测动画状态
	private void CheckAnimaState()
	{
		curAnimaStateInfo=myAnimator.GetCurrentAnimatorStateInfo(0);
		string stateStr=stateName[(int)curBattleState];
		switch(curBattleState)
		{
		case BattleObjState.进场://进场动画
			if(curAnimaStateInfo.IsName(stateStr))
			{
				// Arrival is checked per side because the player walks toward positive z and the
				// rival toward negative z. Overshoot is snapped back to initPos.z before going
				// idle.
				if((bePlayer&&myTF.position.z>=initPos.z)||(!bePlayer&&myTF.position.z<=initPos.z))
				{

					myTF.position=new Vector3(myTF.position.x,myTF.position.y,initPos.z);
					
					SetState(BattleObjState.待机);
				}
				else
				{
					myTF.Translate(Vector3.forward*(bePlayer?enterSpeed:-enterSpeed)*Tool.deltaTime,Space.World);
				}
			}
			break;
		case BattleObjState.待机://待机动画
			break;
		case BattleObjState.对战://动作动画
			//普通特效
			if(lastAttackLoopI!=(int)curAnimaStateInfo.normalizedTime)
			{
				// Splits normalizedTime into loop count and progress: at 2.6 the loop is 2 and the
				// progress is 0.6. The hit effect fires once per loop, once the progress passes
				// pkNomalEffectTime.
				float curAnimN=curAnimaStateInfo.normalizedTime-(int)curAnimaStateInfo.normalizedTime;
				if(curAnimN>pkNomalEffectTime)
				{
					Data.self.objectPool.SetSpawn(CommonObj.self.pkNomalEffect,pkNomalEffectPos!=null?pkNomalEffectPos.position:Vector3.zero,Quaternion.identity);
					lastAttackLoopI=(int)curAnimaStateInfo.normalizedTime;
					//攻击音效
					SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_Strike);
					// Only the first hit effect in a fighter's lifetime also deals damage, since
					// beFirstAttack is never set back to true here.
					if(beFirstAttack)
					{
						beFirstAttack=false;
						//攻击
						if(!bePlayer)
						{
							//敌人攻击
							BattleMode.Instance.battlePlayer.SetDamage(GetDamage(),false);
						}
						else
						{
							//玩家攻击
							BattleMode.Instance.battleRival.SetDamage(GetDamage(),false);
						}
					}
				}
			}
			break;
		case BattleObjState.对战1:
			
			//对战1完成
			if(curAnimaStateInfo.IsName(stateStr)&&curAnimaStateInfo.normalizedTime>=1)
			{
				beSpecialAttack=true;
				SetState(BattleObjState.对战);
			}
			
			//对战1受击 1.0f
			if(!bePlayer&&curAnimaStateInfo.IsName(stateStr)&&curAnimaStateInfo.normalizedTime>=0.7&&!beHurtAC)
			{
				beHurtAC=true;//1、Dog  2、Wolf  3、Pig  4、Rabbit
				
				// The roll is 0 to 2, and a repeat of the last index is bumped by one. With
				// lastHurtAC 2 and a roll of 2, the index becomes 3, or wraps to 0 when E_PK_Hurts
				// has 3 or fewer clips.
				int index=UnityEngine.Random.Range(0,3);
				
				if(index==lastHurtAC)
				{
					index++;
					if(index>=SoundEffectMgr.self.E_PK_Hurts.Length)
					{
						index=0;
					}
				}
				lastHurtAC=index;
				SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_Hurts[index]);
			}
			
			if(pkSpAttack)
			{
				pkSpAttack.UpdateAnima();
			}
			
			break;
		case BattleObjState.对战2:
			//对战结束
			if(curAnimaStateInfo.IsName(stateStr)&&curAnimaStateInfo.normalizedTime>=1)
			{
				SetState(BattleObjState.待机);
			}
			
			// At deadAniTime into the finishing clip, the opponent is put into 死亡 once, and all
			// pooled UI is hidden.
			if(curAnimaStateInfo.IsName(stateStr)&&curAnimaStateInfo.normalizedTime>=battleAttackConfig.deadAniTime&&!beSetDeadAni)
			{
				beSetDeadAni=true;
				if(!bePlayer)
				{
					//敌人死亡
					BattleMode.Instance.battlePlayer.SetState(BattleObjState.死亡);
				}
				else
				{
					//玩家死亡
					BattleMode.Instance.battleRival.SetState(BattleObjState.死亡);
				}
				Data.self.uiPool.SetHideAll();
			}
			break;
		case BattleObjState.死亡:
			// When the death clip completes, the player gets the relive panel once unless
			// BattleMode blocks reviving. A dead rival ends the PK instead.
			if(curAnimaStateInfo.IsName(stateStr)&&curAnimaStateInfo.normalizedTime>=1)
			{
				beOnDead=true;
				if(bePlayer&&!BattleMode.Instance.beUnRelivePlayer&&!beShowRelive)
				{
					//玩家死亡
					beShowRelive=true;
					PanelGameRelive.OpenPanel();
				}
				//敌人死亡
				if(!bePlayer&&GamePanel.self)
				{
					//禁用对战
					BattleMode.Instance.SetEndPK();
				}
			}
			break;
		}
	}
	
	//自动攻击对战
	private void AutoAttack()
	{
		// Nothing happens outside the 战斗 mode or at zero HP, and the special-attack check is
		// skipped too.
		if(BattleMode.Instance.curBattleModeEnum!=BattleMode.BattleModeEnum.战斗||curHp<=0)
		{
			return;
		}
		
		//自动攻击
		curAutoAttackIntervalTM+=Time.deltaTime;
		// The timer must exceed the interval before it resets to 0 and hits the opponent. With an
		// interval of 1 s, a hit lands roughly every second.
		if(curAutoAttackIntervalTM>battleAttackConfig.autoAttackIntervalTime)
		{
			curAutoAttackIntervalTM=0;
			
			//敌人攻击
			if(!bePlayer)
			{
				BattleMode.Instance.battlePlayer.SetDamage(GetDamage(),false);
			}
			//玩家攻击
			else
			{
				BattleMode.Instance.battleRival.SetDamage(GetDamage(),false);
			}
		}
		
		CheckSpecialAttack();
	}

	//手动攻击 touchPos 鼠标坐标
	public void SetAttackTouch(Vector3 touchPos)
	{
		if(BattleMode.Instance.curBattleModeEnum!=BattleMode.BattleModeEnum.战斗)
		{
			return;
		}

		if(bePlayer)
		{
			// Two timers gate a touch. The effect interval limits how often touches register at
			// all, and the longer self-attack interval decides whether a registered touch also
			// deals boosted damage and plays 对战1.
			if(curSelfAttackEffectIntervalTM>BattleModeManager.Instance.selfAttackEffectInterTime)
			{
				curSelfAttackEffectIntervalTM=0;
				//攻击
				if(curSelfAttackIntervalTM>battleAttackConfig.selfAttackIntervalTime)
				{
					curSelfAttackIntervalTM=0;
					
					//玩家攻击
					BattleMode.Instance.battleRival.SetDamage((int)(GetDamage()*battleAttackConfig.selfAttackValue),true);
					
					SetState(BattleObjState.对战1);
				}

				//获取2D屏幕上的手点坐标对应的3D坐标-------开始
				Transform camTF=UnityEngine.Camera.main.transform;

				float hx=camTF.position.x-myTF.position.x;

				Ray ray = UnityEngine.Camera.main.ScreenPointToRay(touchPos);
				Vector3 rayDir=ray.direction;

				Vector3 pkPos=myTF.position;
				// hx is the x distance from the camera to the fighter. The y and z of the touch
				// point are offset from the camera by hx times the tangent of the angle between
				// the camera's forward axis and the ray projected onto the xy or xz plane, with
				// the sign taken from the ray.
				pkPos.y=camTF.position.y+hx*Mathf.Sign(rayDir.y)*Mathf.Tan(Tool.GetAngleToRadian(Vector3.Angle(camTF.forward,new Vector3(rayDir.x,rayDir.y,0))));
				pkPos.z=UnityEngine.Camera.main.transform.position.z+hx*Mathf.Sign(rayDir.z)*Mathf.Tan(Tool.GetAngleToRadian(Vector3.Angle(camTF.forward,new Vector3(rayDir.x,0,rayDir.z))));

				// The 3D point is carried into UI space by projecting through the main camera and
				// unprojecting through the UI camera, with z pinned to 1.
				pkPos=UnityEngine.Camera.main.WorldToScreenPoint(pkPos);
				pkPos=UiMgr.self.UICamera.ScreenToWorldPoint(pkPos);
				pkPos.z=1f;
				//获取2D屏幕上的手点坐标对应的3D坐标-------结束

				Data.self.uiPool.SetSpawn(CommonObj.self.pkFingleEffect,pkPos);//生成攻击特效

				//点击音效
				SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_Touch);
			}
			
		}
	}

	//受击
	public void SetDamage(int damage,bool beFinger)
	{
		// HP can drop below zero here and is clamped to 0 afterwards.
		curHp-=damage;
		if(!beFinger)
		{
			Data.self.uiPool.SetSpawn(CommonObj.self.uiHurtNumObj,myTF.position+new Vector3(0,60f,0)).GetComponent<UINumber>().SetImaNum(damage);
		}
		else
		{
			//显示暴击
			float damageF=damage*battleAttackConfig.selfAttackShowValue;
			Data.self.uiPool.SetSpawn(CommonObj.self.uiCriticalHurtNumObj,myTF.position+new Vector3(0,60f,0)).GetComponent<UINumber>().SetImaNum((int)damageF);
		}
		if(curHp<=0)
		{
			curHp=0;
			if(bePlayer)
			{
				SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_Dead_Speak);
			}
		}

		GamePanel.self.ShowBattleHp(bePlayer,curHp,maxHp);
	}



	//获取伤害值
	public int GetDamage()
	{
		float damage=attack;
		// Damage is drawn between attack times MinDamagePercent and MaxDamagePercent, then scaled
		// and truncated. Attack 100 with 0.8 and 1.2 and a value of 1 gives 80 to 119.
		damage=Random.Range(attack*Data.self.PlayerPropertys[roleI].MinDamagePercent,attack*Data.self.PlayerPropertys[roleI].MaxDamagePercent);
		damage*=battleAttackConfig.autoAttackDamageValue;

		if(!bePlayer)
		{
			damage*=GetRivalAttackValue();
		}
		return (int)damage;
	}
	//敌人的攻击值
	private float GetRivalAttackValue()
	{
		int battlePlayerI=BattleMode.Instance.battlePlayer.roleI;
		float rivalAttackV=1;
		
		//根据玩家和敌人的编号差计算攻击值
		if(battlePlayerI<roleI)
		{
			for(int i=0;i<BattleModeManager.Instance.rivalAttackConfig.Length;i++)
			{
				if(roleI-battlePlayerI==BattleModeManager.Instance.rivalAttackConfig[i].index)
				{
					rivalAttackV*=BattleModeManager.Instance.rivalAttackConfig[i].attactValue;
					break;
				}
			}
		}
		
		//根据PK持续时间增加攻击值
		for(int i=0;i<BattleModeManager.Instance.rivalAttackOnTimeConfig.Length;i++)
		{
			// The first band whose inclusive pkNumMin..pkNumMax range contains enterPKNum adds its
			// multiplier, and later bands are ignored.
			if(BattleModeManager.enterPKNum>=BattleModeManager.Instance.rivalAttackOnTimeConfig[i].pkNumMin&&BattleModeManager.enterPKNum<=BattleModeManager.Instance.rivalAttackOnTimeConfig[i].pkNumMax)
			{
				rivalAttackV*=BattleModeManager.Instance.rivalAttackOnTimeConfig[i].attackPKValue;
				break;
			}
		}
		
		return rivalAttackV;
	}
	
	//检测并设置是否产生弹人特殊攻击
	private void CheckSpecialAttack()
	{
		// beSpecialAttack is cleared when a special fires and set again when 对战1 completes, so the
		// timer pauses during a special.
		if(!beSpecialAttack||BattleMode.Instance.curBattleModeEnum!=BattleMode.BattleModeEnum.战斗)
		{
			return;
		}
		specialAttackTM+=Time.deltaTime;
		if(specialAttackTM>setSpecialAttackInterTM)
		{
			beSpecialAttack=false;
			specialAttackTM=0;
			setSpecialAttackInterTM=Random.Range(battleAttackConfig.specialAttackIntervalTimeMin,battleAttackConfig.specialAttackIntervalTimeMax);
			SetState(BattleObjState.对战1);
		}
	}

	//显示玩家攻击音效
	private void UpdateShowPlayerAttackAC()
	{
		if(!bePlayer)
		{
			return;
		}
		if(curBattleState==BattleObjState.对战||curBattleState==BattleObjState.对战1)
		{
			curAttackAC+=Time.deltaTime;
			if(curAttackAC>BattleModeManager.Instance.pkHurtACInterTime)
			{
				curAttackAC=0;
				// A new attack line is skipped while bePKHurtAudio reports the speech source's
				// current clip. The random pick avoids repeating the previous index, wrapping to 0
				// at the end.
				if(!SoundEffectMgr.self.bePKHurtAudio(SoundEffectMgr.self.speakAS.clip))
				{
					int i=UnityEngine.Random.Range(0,SoundEffectMgr.self.E_PK_AttackSpeak.Length);
					if(i==attackACI)
					{
						i++;
						if(i>=SoundEffectMgr.self.E_PK_AttackSpeak.Length)
						{
							i=0;
						}
					}
					attackACI=i;	
					SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_AttackSpeak[i]);
				}
			}
		}
	}
}
