/*
 * One entry for AddAnimaEffect: aniTime is seconds or normalized state time, depending on which
 * driver runs, and the other fields choose spawning or toggling, placement, rotation and sound.
 */
using UnityEngine;

[System.Serializable]
public class AnimaPointEffect {
	public float aniTime;
	public bool beUIAni;
	public bool beDisappearObj;
	[KV.SerializeName("效果预制体或文件")]
	public GameObject effectObj;
	public AudioClip effectAudioClip;

	[KV.VisibilityWithBool("beUIAni",true)]
	public SetInCanvas setIn;
	[KV.VisibilityWithBool("beCreatObj",true)]
	public Transform effectPos;
	[KV.VisibilityWithBool("beCreatObj",true)]
	public Transform parentTargetObj;
	[KV.VisibilityWithBool("beCreatObj",true)]
	public Vector3 disPos;
	public bool beSetRotatioin;
	public bool beCameraPos;
	public bool beCreatObj = true;
}
