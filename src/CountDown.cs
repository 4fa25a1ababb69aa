/*
 * Runs a 3-2-1 countdown, then hides itself, unpauses the game and starts the background music.
 * The text shrinks from full size to 0.1 each second for three loops, regardless of time scale.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CountDown : MonoBehaviour
{
	public Transform CountDownText;

	void OnEnable()
	{
		CountDownText.localScale = Vector3.one;
		CountDownText.GetComponent<UnityEngine.UI.Text>().text = "3";
		CountDownText.DOScale(Vector3.one * 0.1f, 1f).SetLoops(3, LoopType.Restart).SetUpdate(true);
		StartCoroutine(SetCountDown());
	}

	IEnumerator SetCountDown()
	{
		var startTime = Tool.unscaledTime;

		// Unscaled time is used because time stays paused until the countdown ends; the digit
		// changes at each whole second.
		while (Tool.unscaledTime - startTime < 1) { yield return null; }
		CountDownText.GetComponent<UnityEngine.UI.Text>().text = "2";
		while (Tool.unscaledTime - startTime >= 1 && Tool.unscaledTime - startTime < 2) { yield return null; }
		CountDownText.GetComponent<UnityEngine.UI.Text>().text = "1";
		while (Tool.unscaledTime - startTime >= 2 && Tool.unscaledTime - startTime < 3) { yield return null; }

		gameObject.SetActive(false);
		TimeScale.SetPause(false);

		SoundEffectMgr.self.bgAS.Play();
	}
}
