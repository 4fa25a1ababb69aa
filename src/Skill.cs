using UnityEngine;

/// <summary>
/// A skill effect object that the player shows and hides.
/// </summary>
public class Skill : MonoBehaviour
{
}
