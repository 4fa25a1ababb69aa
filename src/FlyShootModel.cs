using UnityEngine;

/// <summary>
/// The flying stage's view: holds the camera that the boss's escape animation is placed at.
/// </summary>
public class FlyShootModel : MonoBehaviour
{
    public static FlyShootModel self;
    public Camera thisCamera;

    void Awake()
    {
        self = this;
    }
}
