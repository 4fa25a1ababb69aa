using System;
using UnityEngine;

/// <summary>
/// The garage view behind the tank and plane panels: the two role stands, the camera that moves
/// between them, and tank 7's effect.
/// </summary>
public class PanelCarport : MonoBehaviour
{
    public static PanelCarport self;
    public CarportRoles tankCarport;
    public CarportRoles planeCarport;
    public CameraChange camerachange;
    public GameObject tank7Ani;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        self = null;
    }

    // carportI: 1 the tank stand, 0 the plane stand.
    public void setCameraMoveChange(CameraMoveType moveType, int carportI = 1, Action moveBack = null)
    {
        camerachange.SetMove(moveType, carportI == 1 ? tankCarport.transform : planeCarport.transform, moveBack);
    }
}
