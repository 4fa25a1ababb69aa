/*
 * Copies BodyTF's local position to this object every frame, assigning only when the two differ.
 */
using UnityEngine;

public class FollowByBody : MonoBehaviour {
	Transform MyTF;
	public Transform BodyTF;

	void Awake()
	{
		MyTF = transform;
	}

	// Update is called once per frame
    void Update()
    {
        if (MyTF.localPosition != BodyTF.localPosition)
        {
            MyTF.localPosition = BodyTF.localPosition;
        }

	}
}
