/*
 * Shows a panel that first displays ZG for two seconds, then swaps it for BH and the start button;
 * pressing start hides the panel and sets beShowBanHaoBack on the main menu. The static self is
 * fetched from UiMgr on first open and cleared on destroy.
 */
using UnityEngine;

/// <summary>
/// 也不好不知道是什么 界面
/// </summary>
public class PanelBanHao : PanelBase {
    private const string panelName = "PanelBanHao";
    public static PanelBanHao self;

    public GameObject ZG;
    public GameObject BH;
    public GameObject btnStart;

    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform panel = UiMgr.self.GetPanel(panelName);
            self = panel.GetComponent<PanelBanHao>();
        }
        self.openPanel();
    }

    void OnDestroy()
    {
        self = null;
    }

    public void openPanel()
    {
        this.gameObject.SetActive(true);

        // Reset to the first stage on every open, so reopening restarts the two-second sequence.
        ZG.SetActive(true);
        BH.SetActive(false);
        btnStart.SetActive(false);

        Tool.SetCoroutine(this, delegate
        {
            ZG.SetActive(false);
            BH.SetActive(true);
            btnStart.SetActive(true);
        }, 2f, false);
    }

    public void exitPanel()
    {
        this.gameObject.SetActive(false);
    }
    public void BtnStart()
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        exitPanel();
        PanelMainMenu.self.beShowBanHaoBack = true;
    }
}
