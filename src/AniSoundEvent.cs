/*
 * Plays the audio clip passed in by an animation event.
 */
using UnityEngine;
using UnityEngine.UI;

public class AniSoundEvent : MonoBehaviour
{
	public void EventPoint(AudioClip audioClip)
	{
		SoundEffectMgr.self.SetPlayEffectAC(audioClip);
	}
}
