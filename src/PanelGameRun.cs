/*
 * Game-run panel exposed through Instance between OpenPanel and ExitPanel. Awake registers no
 * buttons and only binds the back key to the empty BtnBack, so back does nothing here.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelGameRun : UiPanelBase
{
    public const string panelName = "PanelGameRun";
    public static PanelGameRun Instance;
    void Awake()
    {
        AddEventListener();
    }

    public override void OpenPanel(params object[] objs)
    {
        Instance = this;
        base.OpenPanel(objs);
    }

    public override void ExitPanel()
    {
        base.ExitPanel();
        Instance = null;
    }

    public override void OnButtonClick(GameObject obj)
    {
        if (!canClick)
            return;
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
    }

    public override void BtnBack()
    {

    }
}
