using UnityEngine;

/// <summary>
/// Keeps an effect on the position of the transform it was given.
/// </summary>
public class MoveWithObj : MonoBehaviour
{
    Transform target;

    public void SetTarget(Transform targetTF)
    {
        target = targetTF;
        LateUpdate();
    }

    void LateUpdate()
    {
        if (target)
        {
            transform.position = target.position;
        }
    }
}
