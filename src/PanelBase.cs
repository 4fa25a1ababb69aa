/*
 * Base for UI panels: a shared canClick flag, one click handler that EventTriggerListener routes
 * for several buttons, and registration of BtnBack with a UIMgrControl on the same object.
 * Subclasses override OnButtonClick and BtnBack.
 */
using UnityEngine;

public class PanelBase : MonoBehaviour
{
    [System.NonSerialized]
    public bool canClick;
    protected UIMgrControl uiMgrControl;
    protected void SetControlPhoneBack()
    {
        // The component is looked up once and cached. If none is present, no back handler is
        // registered.
        if (uiMgrControl == null)
        {
            uiMgrControl = transform.GetComponent<UIMgrControl>();
        }
        if (uiMgrControl)
        {
            uiMgrControl.SetBtnBack(BtnBack);
        }
    }
    public void AddEventListener(params GameObject[] btns)
    {

        for (int i = 0; i < btns.Length; i++)
        {
            // Assigning onClick rather than adding to it replaces any earlier click handler on
            // that button.
            EventTriggerListener.Get(btns[i]).onClick = OnButtonClick;
        }
    }
    protected virtual void OnButtonClick(GameObject go)
    {

    }
    /// <summary>
    /// 返回
    /// </summary>
    virtual public void BtnBack()
    {

    }
}
