/// <summary>
/// Page-change kinds; PageLog stores one as its int pageType.
/// </summary>
public enum PageEnum
{
    Page_Mian,
    Page_Btn,
    Page_Change,
}
