/*
 * Relays playMoveAudio calls on this object to the linked Boss0_0.
 */
using UnityEngine;

public class Boss0_0Event : MonoBehaviour
{
    public Boss0_0 target;

    void Start()
    {

    }

    void Update()
    {

    }

    void playMoveAudio()
    {
        target.playMoveAudio();
    }
}
