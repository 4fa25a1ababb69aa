/*
 * On every enable, hides appearObj and shows it again after delayAppearTM seconds of scaled time.
 */
using UnityEngine;
using System.Collections;

public class DelayAppear : MonoBehaviour {
	public GameObject appearObj;
	public float delayAppearTM;
	
	void OnEnable()
	{
		appearObj.SetActive(false);
		StartCoroutine(DoDelayAppear());
	}
	IEnumerator DoDelayAppear()
	{
		yield return new WaitForSeconds (delayAppearTM);
		appearObj.SetActive(true);
	}
}
