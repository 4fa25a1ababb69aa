/*
 * Moves the shield transform to a given local position when a shield is assigned.
 */
using UnityEngine;

public class PlayerShield : MonoBehaviour
{
    /// <summary>
    /// 护盾
    /// </summary>
    public Transform shieldTF;

    public void SetShieldPosition(Vector3 pos)
    {
        if (shieldTF)
        {
            shieldTF.localPosition = pos;
        }
    }
}
