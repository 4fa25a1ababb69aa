/*
 * Hides its object either delayHideTm after each enable or, when beDelayOnAniTM is set, once
 * myAnimator's layer-0 state reaches normalized time 1, checked every frame while that animator's
 * object is active. The delay runs through Tool.SetCoroutine, or through Data.self.GameDelayTime
 * when beIngoreTime is set. When beRecycleInPool is set, SetHide hands the object to
 * Pool.SetRecycleOrDestroy before deactivating it.
 */
using UnityEngine;
using System.Collections;

public class DealyHide : MonoBehaviour {
	public bool beRecycleInPool;
	public bool beDelayOnAniTM;
	bool isRectTransform;
	
	[KV.VisibilityWithBool("beDelayOnAniTM",false)]
	public float delayHideTm;
	[KV.VisibilityWithBool("beDelayOnAniTM",false)]
	public bool beIngoreTime;
	
	[KV.VisibilityWithBool("beDelayOnAniTM",true)]
	public Animator myAnimator;
	
	void OnEnable()
	{
		if(GetComponent<RectTransform>() != null)
		{
			isRectTransform = true;
		}else{
			isRectTransform = false;
		}
		if (!beDelayOnAniTM) 
		{
			if(!beIngoreTime)
			{
				Tool.SetCoroutine(this, () => { SetHide(); }, delayHideTm);
			}else{
				StartCoroutine(DelayHide());
			}
		}
	}
	void Update()
	{
		if(beDelayOnAniTM && myAnimator)
		{
			if(myAnimator.gameObject.activeSelf)
			{
				if(myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
				{
					SetHide();
				}
			}
		}
	}
	IEnumerator DelayHide()
	{
		yield return StartCoroutine (Data.self.GameDelayTime(delayHideTm));
		SetHide ();
	}
	void SetHide()
	{
		if (beRecycleInPool) 
		{
			Pool.SetRecycleOrDestroy(gameObject);
		}
		gameObject.SetActive (false);
	}
}
