/*
 * Holds scene references to player units, followers, the battle judge and battle animators,
 * reached through the static self that Awake sets; the object is kept across scene loads.
 */
using UnityEngine;

/// <summary>
/// 存储 我方单位 位置值
/// </summary>
public class GamePlayers : MonoBehaviour
{
    public static GamePlayers self;

	public Player[] players ;
    public FollowT[] followTs;
    public FollowC[] followCs;
    public Player[] playerCombination;

    [CNName("对战裁判",false)]
    public GameObject battleJudge;
    public RuntimeAnimatorController[] battleAnimator;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
    }
}
