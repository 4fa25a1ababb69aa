/*
 * Once delayTime seconds have passed since enabling, passes this object to
 * Pool.SetRecycleOrDestroy, which deactivates pooled objects or destroys others.
 */
using UnityEngine;

namespace BRARIRA.Pooling
{
	public class DelayRecycleOrDestroy : MonoBehaviour
	{
			public float delayTime;
			private float curDelayTime;
			private void OnEnable()
			{
				curDelayTime = delayTime + Time.time;
			}

			private void Update()
			{
				if (curDelayTime <= Time.time)
				{
					global::Pool.SetRecycleOrDestroy(gameObject);
				}
		    }
    }
}
