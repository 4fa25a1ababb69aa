/// <summary>
/// Declares no named members; a field of this type defaults to 0.
/// </summary>
public enum ChapterType
{
}
