/*
 * Binds a panel's enable and disable to UiDepth's order, to UI path logging unless pathEnum is
 * 不计入统计界面, and to UiMgr's back-key stack. OnEnable pushes BtnBack onto PanelAction, so Escape
 * reaches the callback set through SetBtnBack on the newest panel.
 */
using UnityEngine;

public class UIMgrControl : MonoBehaviour
{
    public LogmentPathEnum pathEnum = LogmentPathEnum.不计入统计界面;
    [CNName("关闭销毁")]
    public bool beCloseDeatroy = false;


    System.Action btnBackCall;

    public bool beSetDepth = true;

    void OnEnable()
    {
        if (beSetDepth)
        {
            UiDepth.self.SetPanelDepthOrder(gameObject);
        }
        // 更新当前界面
        if (pathEnum != LogmentPathEnum.不计入统计界面)
            LogmentMgr.self.changeUIPath(pathEnum, true);


        UiMgr.self.PanelAction.Add(BtnBack);
    }
    void OnDisable()
    {
        if (beSetDepth)
        {
            UiDepth.self.RemovePanelDepthOrder();
        }
        if (pathEnum != LogmentPathEnum.不计入统计界面)
            LogmentMgr.self.changeUIPath(pathEnum, false);

        // Removes this panel's own handler, so panels may be disabled in any order.
        UiMgr.self.PanelAction.Remove(BtnBack);


        //销毁用预设克隆出来的UI prefab(预设本身不销毁)
        if (beCloseDeatroy)
        {
            // Destruction comes after the depth, path and back-key entries are undone.
            UnityEngine.Object.Destroy(gameObject);
        }
    }
    void BtnBack()
    {
        // Without a callback, the back key does nothing for this panel.
        if (btnBackCall != null)
        {
            btnBackCall();
        }
    }

    public void SetBtnBack(System.Action back)
    {
        btnBackCall = back;
    }
}
