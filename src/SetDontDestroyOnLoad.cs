/*
 * Keeps this component's game object alive across scene loads.
 */
using UnityEngine;

public class SetDontDestroyOnLoad : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

}
