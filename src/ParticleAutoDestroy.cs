/*
 * Checks this object's particle system, including its children, and once it has died, hides this
 * object or TargetObj, or recycles or destroys it, then stops checking. Start begins checking on
 * the first activation, and OnEnable restarts it after each later reactivation.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (ParticleSystem))]
public class ParticleAutoDestroy : MonoBehaviour
{
	public GameObject TargetObj;	//是指父层级
	public bool isOnlyHide;

	private ParticleSystem ThisParticleSystem;
	private bool isStarted;

	private void Awake()
	{
		ThisParticleSystem = GetComponent<ParticleSystem>();
	}

	private void OnEnable()
	{
		if (isStarted)
			StartCoroutine(CheckIfAlive());
	}

	private void Start()
	{
		isStarted = true;
		StartCoroutine(CheckIfAlive());
	}
    /// <summary>
    /// Shared by every instance, so the quarter-second check makes no new wait object; a dead
    /// system can be noticed up to 0.25 s late.
    /// </summary>
    static WaitForSeconds checkCdWFS = new WaitForSeconds(0.25f);
	private IEnumerator CheckIfAlive()
	{
		while (true)
		{
			yield return checkCdWFS;
			if (!ThisParticleSystem.IsAlive(true))
            {
                if (isOnlyHide)
                {
                    if (TargetObj == null)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        TargetObj.SetActive(false);
                    }
                }
                else
                {
                    if (TargetObj == null)
                    {
                        global::Pool.SetRecycleOrDestroy(gameObject);
                    }
                    else
                    {
                        global::Pool.SetRecycleOrDestroy(TargetObj);
                    }
                }
				
				break;
			}
		}
	}
}
