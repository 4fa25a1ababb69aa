using UnityEngine;

public class DeformationAnima : MonoBehaviour {
	[KV.SerializeName("模型切换的数组")]
	public GameObject[] formAniObjs;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SetDeformationAnima(int index)
	{
		// Negative indexes are not rejected and would throw.
		if(index >= formAniObjs.Length)
		{
			return;
		}
		for (int i = 0; i < formAniObjs.Length; i++) 
		{
			formAniObjs[i].SetActive(false);
		}
		formAniObjs [index].SetActive (true);
	}
}
