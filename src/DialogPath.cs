/// <summary>
/// Four values, numbered 0 to 3 in the order declared.
/// </summary>
public enum DialogPath
{
    Path_ChapterStart,
    Path_ChapterEnd,
    Path_EndLessStart,
    Path_PKStart,
}
