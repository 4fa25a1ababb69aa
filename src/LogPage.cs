/*
 * Keeps LogPageManager informed of this page while it is enabled, removing it on disable; a
 * non-positive pageId is never added or removed, and on enable it logs an error.
 */
using UnityEngine;

public class LogPage : MonoBehaviour
{

    public int pageId = 0;
    public string CN_Name = string.Empty;

    public void OnEnable()
    {
        if (pageId <= 0)
        {
            Debug.LogError(name + " 的界面ID设置为非正数，请检查预制体脚本设置");
            return;
        }
        LogPageManager.Instance.Add(pageId);
    }

    public void OnDisable()
    {
        if (pageId <= 0)
        {
            return;
        }

        if (Application.isEditor && LogPageManager.Instance == null)
        {
            return;
        }
            
        LogPageManager.Instance.Remove(pageId);
    }
}
