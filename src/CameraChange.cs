using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The garage camera: moves to a stand (in to its role, out again); cameraMoveType is the move
/// under way, NOMAL once it rests.
/// </summary>
public class CameraChange : MonoBehaviour
{
    public CameraMoveType cameraMoveType;
    public Vector3 standOffset = new Vector3(0, 3, -10);
    public Vector3 moveInOffset = new Vector3(0, 1.5f, -5);
    public float moveTime = 0.5f;
    public float quickTime = 0.2f;
    bool beRoundSelf;

    public void SetMove(CameraMoveType moveType, Transform stand, Action moveBack)
    {
        transform.DOKill();
        cameraMoveType = moveType;
        Vector3 target = stand.position + (moveType == CameraMoveType.MOVEIN ? moveInOffset : standOffset);
        if (moveType == CameraMoveType.NOMAL)
        {
            transform.position = target;
            if (moveBack != null)
                moveBack();
            return;
        }
        transform.DOMove(target, moveType == CameraMoveType.QUICK ? quickTime : moveTime).SetUpdate(true).OnComplete(() =>
        {
            cameraMoveType = CameraMoveType.NOMAL;
            if (moveBack != null)
                moveBack();
        });
    }

    // While set, the camera turns slowly about its own axis.
    public void SetRoundSelf(bool beRound)
    {
        beRoundSelf = beRound;
    }

    void Update()
    {
        if (beRoundSelf && cameraMoveType == CameraMoveType.NOMAL)
        {
            transform.eulerAngles += new Vector3(0, 5f * Time.deltaTime, 0);
        }
    }
}
