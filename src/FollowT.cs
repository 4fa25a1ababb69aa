using UnityEngine;

/// <summary>
/// The tower that follows the tank; it holds its fire while on standby.
/// </summary>
public class FollowT : MonoBehaviour
{
    public static FollowT self;

    [System.NonSerialized]
    public bool isstandby;

    void Awake()
    {
        self = this;
    }

    void OnDestroy()
    {
        if (self == this)
        {
            self = null;
        }
    }

    public void setisstandby(bool standby)
    {
        isstandby = standby;
    }
}
