/*
 * Holds fly-camera offset tuning values; Awake publishes the latest instance through the static
 * self.
 */
using UnityEngine;

public class GameRunData : MonoBehaviour
{

    public static GameRunData self;
    public float FlyCameraOffestY = 5;
    public float FlyCameraOffestMoveSpeed = 1;
    public float FlyCameraOffestMoveASpeed = 1;
    void Awake()
    {
        self = this;
    }
}
