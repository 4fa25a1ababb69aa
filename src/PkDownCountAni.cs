/*
 * Plays a row of countdown animators one after another, advancing when the current one reaches
 * normalized time 1, and then hides itself. SetStartDownCount must start it, because Update reads
 * curAni, which only that method and Update assign. Callers poll the index: beDownCountOver while
 * the last animator plays, and beSettleOver once the row has finished and the index is -1.
 */
using UnityEngine;

public class PkDownCountAni : MonoBehaviour
{
	public GameObject warnAni;
	public Animator[] downCount;
	int downCountIndex;
	Animator curAni;

	void Update() 
	{	
		if (curAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
		{
			downCountIndex++;
			if (downCountIndex >= downCount.Length)
			{
				// -1 marks a finished sequence for beSettleOver.
				downCountIndex = -1;
				this.gameObject.SetActive(false);
				return;
			}
			HideTransform();
			curAni = downCount[downCountIndex];
			curAni.gameObject.SetActive(true);
			SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_DownCount);
		}
	}

	void HideTransform()
	{
		for (int i = 0; i < downCount.Length; i++)
		{
			downCount[i].gameObject.SetActive(false);
		}
	}

	public void SetStartDownCount()
	{
		this.gameObject.SetActive(true);
		HideTransform();
		downCountIndex = 0;
		curAni = downCount[downCountIndex];
		curAni.gameObject.SetActive(true);
		SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PK_DownCount);
		// The warning animation is optional and is shown only when assigned.
		if (warnAni)
		{
			warnAni.SetActive(true);
		}
	}

	public bool beDownCountOver()
	{
		if (downCountIndex == downCount.Length - 1)
			return true;
		return false;
	}

	public bool beSettleOver()
	{
		if (downCountIndex == -1)
			return true;
		return false;
	}
}
