/*
 * Keeps the object carrying this component alive across scene loads.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
