/// <summary>
/// Analytics record of a page change: how it happened, the page or button, and the path.
/// </summary>
public class PageLog
{
    public int pageType;
    public string goalPage;
    public string remark;

    public PageLog()
    {
    }

    public PageLog(PageEnum type, string goalPage, LogmentPathEnum path)
    {
        SetPageLogType(type);
        SetGoalPage(goalPage);
        SetRemark(LogmentMgr.self.GetLogmentPathName(path));
    }

    public void SetPageLogType(PageEnum type)
    {
        pageType = (int)type;
    }

    public void SetGoalPage(string goalPage)
    {
        this.goalPage = goalPage;
    }

    public void SetRemark(string remark)
    {
        this.remark = remark;
    }
}
