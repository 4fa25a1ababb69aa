using UnityEngine;

/// <summary>
/// The in-level pause menu: resume after the 3-2-1 count, or leave through the back-to-menu tip.
/// </summary>
public class PanelGamePause : PanelBase
{
    private const string panelName = "PanelGamePause";
    public static PanelGamePause self;
    public GameObject pauseMenu;
    public GameObject btnContinue;
    public GameObject btnBackMenu;
    public CountDown countDown;
    bool beCountDown;

    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelGamePause>();
        }
        self.openPanel();
    }

    void Awake()
    {
        AddEventListener(btnContinue, btnBackMenu);
        SetControlPhoneBack();
    }

    void OnDestroy()
    {
        self = null;
    }

    public void openPanel()
    {
        gameObject.SetActive(true);
        pauseMenu.SetActive(true);
        countDown.gameObject.SetActive(false);
        beCountDown = false;
    }

    public void exitPanel()
    {
        gameObject.SetActive(false);
    }

    // The count unpauses the game when it ends (CountDown); the panel closes with it.
    void Update()
    {
        if (beCountDown && !countDown.gameObject.activeSelf)
        {
            exitPanel();
        }
    }

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnContinue)
            BtnBack();
        else if (go == btnBackMenu)
            BackMainMenuTip.OpenPanel();
    }

    // Resume: the sound that stopGame faded comes back and the count starts.
    public override void BtnBack()
    {
        if (beCountDown)
            return;
        if (SoundEffectMgr.self.beAllSoundPlay)
        {
            SoundEffectMgr.self.SetBgAudioVolume(1f);
            SoundEffectMgr.self.SetSpeakAudioVolume(1f);
        }
        pauseMenu.SetActive(false);
        beCountDown = true;
        countDown.gameObject.SetActive(true);
    }
}
