using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Opens panels by name from Resources/UI and lists the ones opened through it.
/// </summary>
public class UiPanelMgr : MonoBehaviour
{
    #region 属性/字段
    /// <summary>
    /// UI预制体存放目录
    /// </summary>
    public const string UIPrefabPath = "UI/";
    /// <summary>
    /// 唯一实例
    /// </summary>
    public static UiPanelMgr Instance;
    /// <summary>
    /// 管理当前界面以及显示的窗口
    /// </summary>
    public List<GameObject> panelListMgr = new List<GameObject>();
    #endregion

    #region Unity回调/构造方法
    void Awake()
    {
        Instance = this;
        // Starts empty when the manager wakes, so no entry left from an earlier instance is kept.
        panelListMgr.Clear();
    }
    #endregion

    #region 窗口操纵方法
    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="panelName">Name of the panel.</param>
    public void OpenPanel(string panelName, params object[] objs)
    {
        Transform tf = GetPanel(panelName);
        if (tf == null)
        {
            Debug.LogError("打开界面失败,请检查资源  panelName ==== " + panelName);
            return;
        }
        // The panel's root must carry a UiInterface component, otherwise the call below throws.
        UiInterface panel = (UiInterface)tf.GetComponent(typeof(UiInterface));
        panel.OpenPanel(objs);
        // Lists each panel once, however often it is opened.
        if (!panelListMgr.Contains(tf.gameObject))
            panelListMgr.Add(tf.gameObject);
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// 获取面板
    /// </summary>
    /// <returns>The panel.</returns>
    public Transform GetPanel(string panelName)
    {
        // Looks for an existing canvas child by bare name first; a loaded prefab's copy is given
        // that name, so the next call finds it.
        Transform _PanelTransform = UiMgr.self.uiCanvas.transform.Find(panelName);
        if (null != _PanelTransform)
            return _PanelTransform;

        string path = UIPrefabPath + panelName;
        GameObject panelPrefab = Resources.Load(path) as GameObject;
        if (null != panelPrefab)
        {
            panelPrefab = GameObject.Instantiate(panelPrefab);
            panelPrefab.name = panelName;
            panelPrefab.transform.SetParent(UiMgr.self.uiCanvas.transform, false);
            return panelPrefab.transform;
        }
        return null;
    }
    #endregion
}
