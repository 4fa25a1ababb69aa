/// <summary>
/// Referee animator states; BattleJudge.SetState sends each member's index as StateI.
/// </summary>
public enum BattleJudgeState
{
    待机,
    踱步,
    挥旗,
}
