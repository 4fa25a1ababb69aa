using UnityEngine;

/// <summary>
/// The snowball (Data.curSnowBall).
/// </summary>
public class MonsterSnowBall : MonoBehaviour
{
}
