using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Game-run panel that records itself as Instance while it is open.
/// </summary>
public class PanelGameRun : UiPanelBase
{
    public const string panelName = "PanelGameRun";
    public static PanelGameRun Instance;
    void Awake()
    {
        AddEventListener();
    }

    /// <summary>
    /// Hides the base method rather than overriding it, so calls made through UiInterface skip the
    /// Instance set here.
    /// </summary>
    public void OpenPanel(params object[] objs)
    {
        Instance = this;
        base.OpenPanel(objs);
    }

    public void ExitPanel()
    {
        base.ExitPanel();
        Instance = null;
    }

    public void OnButtonClick(GameObject obj)
    {
        // canClick is true only after the base OpenPanel has run.
        if (!canClick)
            return;
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
    }

    public void BtnBack()
    {

    }
}
