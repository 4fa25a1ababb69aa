/*
 * Base panel opened through UiPanelMgr. OpenPanel allows clicks and activates the object.
 * ExitPanel drops it from the manager's list and deactivates it, and OnDisable destroys it when
 * BeCloseDestroy is set. AddEventListener routes each given object's click to OnButtonClick.
 */
using UnityEngine;

public class UiPanelBase : MonoBehaviour, UiInterface
{
    /// <summary>
    /// 界面关闭，删除界面
    /// </summary>
    [CNName("界面关闭，删除界面")]
    public bool BeCloseDestroy = false;
    UIMgrControl uiMgrControl;
    protected bool canClick;
    void OnDisable()
    {
        if (BeCloseDestroy)
        {
            DestroyObject(gameObject);
        }
    }
    public virtual void OpenPanel(params object[] objs)
    {
        canClick = true;
        gameObject.SetActive(true);
    }
    public virtual void ExitPanel()
    {
        UiPanelMgr.Instance.panelListMgr.Remove(gameObject);
        gameObject.SetActive(false);
    }

    public void AddEventListener(params GameObject[] objs)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            EventTriggerListener.Get(objs[i]).onClick = OnButtonClick;
        }
        // The sibling UIMgrControl is looked up once and cached; without one, the back key stays
        // unbound.
        if (uiMgrControl == null)
        {
            uiMgrControl = GetComponent<UIMgrControl>();
        }
        if (uiMgrControl)
        {
            // The back key calls BtnBack; the base one exits only when clicks are allowed.
            uiMgrControl.SetBtnBack(BtnBack);
        }
    }
    public virtual void OnButtonClick(GameObject obj)
    {
    }
    public virtual void BtnBack()
    {
        if (canClick)
            ExitPanel();
    }
}
