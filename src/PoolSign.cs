/*
 * Records the starting scale and restores it each time the object is disabled, as on pool
 * recycling.
 */
using UnityEngine;

public class PoolSign : MonoBehaviour
{
	private Vector3 localScale;
    public Transform spawnParentTF;

	private void Awake()
	{
		localScale = transform.localScale;

	}

	private void OnDisable()
	{
		transform.localScale = localScale;
	}
}
