using UnityEngine;

/// <summary>
/// The chapter map's pages; the arrows turn them one at a time.
/// </summary>
public class ChaptersMap : MonoBehaviour
{
    public Transform[] mapPages;

    [System.NonSerialized]
    public int curPage;

    public void BtnLeft()
    {
        if (curPage > 0)
        {
            showPage(curPage - 1);
        }
    }

    public void BtnRight()
    {
        if (curPage < mapPages.Length - 1)
        {
            showPage(curPage + 1);
        }
    }

    void showPage(int page)
    {
        curPage = page;
        for (int i = 0; i < mapPages.Length; i++)
        {
            mapPages[i].gameObject.SetActive(i == page);
        }
    }
}
