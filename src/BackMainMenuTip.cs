/*
 * Shows a popup that confirms leaving the level from the pause screen. OpenPanel looks up the
 * panel through UiMgr on first use and caches its component in the static self, which
 * bePanelActive then reads. Both buttons play the back sound. Back only hides the popup. OK closes
 * the pause panel, resumes time, and then either opens the endless-mode settlement (after
 * restoring music and voice volume if all sound is on) or returns to the chapter screen.
 */
using UnityEngine.UI;
using UnityEngine;

public class BackMainMenuTip : PanelBase
{
    public const string panelName = "PanelBackMainMenuTip";
    public static BackMainMenuTip self;
    public Button btnBack, btnOK;

    /// <summary>
    /// 操作界面是否是激活的
    /// </summary>
    /// <returns>true：是激活的</returns>
    public static bool bePanelActive()
    {
        // A popup that was never opened counts as inactive, just like one that is hidden.
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        else { return true; }
    }
    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform panel = UiMgr.self.GetPanel(panelName);
            if (panel) { self = panel.GetComponent<BackMainMenuTip>(); }
        }
        self.gameObject.SetActive(true);
    }
    public void Awake()
    {
        AddEventListener(btnBack.gameObject, btnOK.gameObject);
    }
    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBack.gameObject)
        {
            BtnBack();
        }
        else if (go == btnOK.gameObject)
        {
            BtnOK();
        }
    }
    public override void BtnBack()
    {
        gameObject.SetActive(false);
    }
    void BtnOK()
    {
        // The pause panel and this popup close and time is unpaused before the mode-specific exit
        // runs.
        PanelGamePause.self.exitPanel();
        gameObject.SetActive(false);
        TimeScale.SetPause(false);
        if (Data.self.curGameMode == GameMode.无尽模式)
        {
            if (SoundEffectMgr.self.beAllSoundPlay)
            {
                SoundEffectMgr.self.SetBgAudioVolume(1);
                SoundEffectMgr.self.SetSpeakAudioVolume(1);
            }
            PanelEndLessSettle.OpenPanel();
        }
        else
        {
            GamePanel.self.GoBackCapter();
        }
    }
}
