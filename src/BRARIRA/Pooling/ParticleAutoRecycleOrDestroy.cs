/*
 * Watches this object's particle system, including its children, and once nothing in it is alive,
 * hides or recycles this object, or TargetObj when one is set. A coroutine checks every frame and
 * stops after acting. Start launches it on the first activation and OnEnable relaunches it on
 * later ones, because Unity stops a component's coroutines when its object is deactivated.
 */
using UnityEngine;
using System.Collections;

namespace BRARIRA.Pooling
{
	[RequireComponent(typeof (ParticleSystem))]
	public class ParticleAutoRecycleOrDestroy : MonoBehaviour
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
			// Skipped until Start has run, so the first activation does not start a second checker
			// next to the one Start launches.
			if (isStarted)
				StartCoroutine(CheckIfAlive());
		}

		private void Start()
		{
			isStarted = true;
			StartCoroutine(CheckIfAlive());
		}

		private IEnumerator CheckIfAlive()
		{
			while (true)
			{
				yield return null;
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
}
