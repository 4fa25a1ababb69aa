using UnityEngine;

/// <summary>
/// A bullet whose body is tilted against the angle it was fired at.
/// </summary>
public class FlyBullet0 : MonoBehaviour
{
    public Transform bodyTF;

    public void setAngle(Vector3 angle)
    {
        bodyTF.localEulerAngles = angle;
    }
}
