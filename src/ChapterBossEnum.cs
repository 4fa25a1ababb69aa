/// <summary>
/// The value of a chapter's bossEnum indexes ChapterMgr.bossNames, so three names are needed.
/// </summary>
public enum ChapterBossEnum
{
    Boss_QG,
    Boss_Pig,
    Boss_Saw,
}
