using DG.Tweening;
using UnityEngine;

/// <summary>
/// The level camera: follows its target along the level, keeps a view box of TheCameraYArea by
/// TheCameraZArea around itself, holds the arena doors and shakes.
/// </summary>
public class CameraMgr : MonoBehaviour
{
    public static CameraMgr self;
    public float TheCameraYArea = 24f;
    public float TheCameraZArea = 40f;
    // Camera position relative to the followed target.
    public Vector3 followOffset = new Vector3(-30f, 10f, 0f);
    public float shakeTm = 0.3f;
    public float shakeRange = 0.5f;

    [System.NonSerialized] public Transform myTF;
    [System.NonSerialized] public bool isCanMove = true;
    // [0] the view box's bottom (y), [1] its left edge (z).
    [System.NonSerialized] public float[] AreaLeftPos = new float[2];
    [System.NonSerialized] public Vector3 CurDoorSPos = new Vector3(0, 0, float.MinValue);
    [System.NonSerialized] public Vector3 CurDoorEPos = new Vector3(0, 0, float.MaxValue);

    Transform followTF;
    float curShakeTm;

    void Awake()
    {
        self = this;
        myTF = transform;
        SetArea();
    }

    void LateUpdate()
    {
        if (isCanMove && followTF)
            myTF.position = followTF.position + followOffset;
        if (curShakeTm > 0)
        {
            curShakeTm -= Time.deltaTime;
            myTF.position += new Vector3(0, Random.Range(-shakeRange, shakeRange), Random.Range(-shakeRange, shakeRange));
        }
        SetArea();
    }

    void SetArea()
    {
        AreaLeftPos[0] = myTF.position.y - TheCameraYArea * 0.5f;
        AreaLeftPos[1] = myTF.position.z - TheCameraZArea * 0.5f;
    }

    public bool IsInCameraView(Vector3 pos)
    {
        return pos.y >= AreaLeftPos[0] && pos.y <= AreaLeftPos[0] + TheCameraYArea
            && pos.z >= AreaLeftPos[1] && pos.z <= AreaLeftPos[1] + TheCameraZArea;
    }

    // Left bottom, right bottom, right top, left top of the view box.
    public Vector3[] getCornersPos()
    {
        float x = myTF.position.x - followOffset.x;
        float top = AreaLeftPos[0] + TheCameraYArea;
        float right = AreaLeftPos[1] + TheCameraZArea;
        return new Vector3[] { new Vector3(x, AreaLeftPos[0], AreaLeftPos[1]), new Vector3(x, AreaLeftPos[0], right),
            new Vector3(x, top, right), new Vector3(x, top, AreaLeftPos[1]) };
    }

    public void shakeScreen(ShakeType shakeType)
    {
        curShakeTm = shakeTm;
    }

    public void SetFollowTarget(Transform target)
    {
        followTF = target;
    }

    // Moves to the new offset from the followed target over moveTm; isMove says whether it then
    // keeps following.
    public void SetCameraMove(bool isMove, float deepth, float heigh, float offsetZ, float moveTm)
    {
        isCanMove = isMove;
        followOffset = new Vector3(deepth, heigh, offsetZ);
        myTF.DOMove(followTF.position + followOffset, moveTm);
    }

    // A closed door keeps the player between the two positions; an open one lets it go anywhere.
    public void SetDoor(bool isOpen, Vector3 startPos, Vector3 endPos)
    {
        CurDoorSPos = isOpen ? new Vector3(0, 0, float.MinValue) : startPos;
        CurDoorEPos = isOpen ? new Vector3(0, 0, float.MaxValue) : endPos;
    }
}
