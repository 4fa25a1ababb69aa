using UnityEngine;

/// <summary>
/// The referee of the PK battles: waits, paces while the fighters wait, waves the flag at the end.
/// </summary>
public class BattleJudge : MonoBehaviour
{
    public Animator myAnimator;

    public void SetState(BattleJudgeState state)
    {
        myAnimator.SetInteger("StateI", (int)state);
    }
}
