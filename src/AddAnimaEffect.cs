/*
 * Fires a list of timed point effects in order, driven either by seconds counted in Update when
 * beUpdateOnTime is set, or by the layer-0 normalized time of an Animator state when a caller
 * polls UpdateAnima after SetAddAnima. Enabling resets the index and timer and hides the scene
 * objects that entries toggle rather than spawn. AddEffect runs the current entry by spawning a
 * pooled copy, toggling the object or playing its clip, then advances; after the last entry the
 * object disables itself unless beUnDisableByOverAni is set.
 */
using UnityEngine;

public class AddAnimaEffect : MonoBehaviour {
	Animator myAnimator;
	string curAniName;
	
	[KV.SerializeName("Update刷新")]
	public bool beUpdateOnTime;
	[KV.SerializeName("播完动画不销毁")]
	public bool beUnDisableByOverAni;
	public AnimaPointEffect[] pointEffects;
	/// <summary>
	/// Index of the next entry to fire; only this entry is compared on each check, so entries must
	/// be sorted by ascending aniTime, and at most one fires per frame.
	/// </summary>
	int pointEffI;
	float curTime;
	
	void OnEnable()
	{
		SetInitAnima();
		pointEffI = 0;
		curTime = 0;
	}
	public void SetInitAnima()
	{
		for (int i = 0; i < pointEffects.Length; i++) 
		{
			if(pointEffects[i].effectObj != null && !pointEffects[i].beCreatObj)
			{
				pointEffects[i].effectObj.SetActive(false);
			}
		}
	}
	void Update()
	{
		UpdateTime();
	}
	
	void UpdateTime()
	{
		if(!beUpdateOnTime)
		{
			return;
		}
		curTime += Time.deltaTime;
		if (pointEffI < pointEffects.Length && curTime > pointEffects [pointEffI].aniTime) 
		{
			AddEffect();
		}
	}

	public void UpdateAnima()
	{
		if(myAnimator == null)
		{
			return;
		}
		AnimatorStateInfo stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
		// Fires only while the layer-0 state matches the name given to SetAddAnima; an aniTime of
		// 0.5 fires once that state is halfway through its first play.
		if(stateInfo.IsName(curAniName) && pointEffI < pointEffects.Length && stateInfo.normalizedTime >= pointEffects[pointEffI].aniTime)
		{
			AddEffect();
		}
	}

	void AddEffect()
	{
		if (pointEffects [pointEffI].effectObj) 
		{
			if(pointEffects [pointEffI].beCreatObj)
			{
				if(pointEffects [pointEffI].beUIAni)
				{
					GameObject nowEffect = Data.self.uiPool.SetSpawn(pointEffects [pointEffI].effectObj,Vector3.zero,Quaternion.identity);
					if(nowEffect.GetComponent<RectTransform>())
						nowEffect.GetComponent<RectTransform>().anchoredPosition3D =  UiMgr.self.SetPosInCanvas(pointEffects [pointEffI].setIn,pointEffects [pointEffI].disPos);
				}else{
					Vector3 nowPos = pointEffects [pointEffI].disPos;
					if(pointEffects [pointEffI].beCameraPos)
					{
						nowPos += CameraMgr.self.myTF.position;
					}else if(pointEffects [pointEffI].effectPos)
					{
						nowPos += pointEffects [pointEffI].effectPos.position;
					}
					GameObject nowEffect = Data.self.objectPool.SetSpawn(pointEffects [pointEffI].effectObj,nowPos,Quaternion.identity);
					if(pointEffects [pointEffI].beSetRotatioin && pointEffects [pointEffI].effectPos)
					{
						nowEffect.GetComponent<Transform>().rotation = pointEffects [pointEffI].effectPos.rotation;
					}
				}
			}else{
				// A toggled entry shows its object, or hides it when beDisappearObj is set.
				pointEffects [pointEffI].effectObj.SetActive(!pointEffects [pointEffI].beDisappearObj);
			}
		}
		if (pointEffects [pointEffI].effectAudioClip) 
		{
			SoundEffectMgr.self.SetPlayEffectAC(pointEffects [pointEffI].effectAudioClip);
		}
		pointEffI++;
		if(pointEffI >= pointEffects.Length && !beUnDisableByOverAni)
		{
			gameObject.SetActive(false);
		}
	}
	public void SetAddAnima(Animator anima,string curStateName)
	{
		myAnimator = anima;
		curAniName = curStateName;
		// Activating an inactive object runs OnEnable, which resets the timer; the index is reset
		// here as well for an object that was already active.
		gameObject.SetActive(true);
		pointEffI = 0;
	}
}
