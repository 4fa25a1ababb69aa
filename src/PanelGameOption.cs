/*
 * Runs the options panel: it shows the music on/off state and the more-games button, toggles
 * sound, and opens the help and about subpanels. Disabling the panel destroys its object and
 * OnDestroy then clears self, so each OpenPanel after a close fetches a fresh panel from UiMgr.
 */
using UnityEngine;

/// <summary>
/// 游戏选项面板
/// </summary>
public class PanelGameOption : PanelBase
{
	/// <summary> 游戏选项面板 </summary>
	private const string panelName = "PanelGameOption";
    public static PanelGameOption self;
	public Transform panelOptoin;
	public PanelGameAbout panelAbout;
	public PanelGameHelp panelHelp;
    public Transform btnMore;//更多游戏按钮
	/// <summary> music on是打开 </summary>
	public Transform musicOn;
	/// <summary> music off是关闭 </summary>
	public Transform musicOff;

    public static void OpenPanel()
	{
		if (self == null)
		{
			Transform panel = UiMgr.self.GetPanel(panelName);
			self = panel.GetComponent<PanelGameOption>();
		}
		self.openPanel();
	}

	void OnEnable(){
        SetControlPhoneBack();
        // The music icons follow the background source volume: on when the volume is not zero, off
        // when it is zero.
        musicOn.gameObject.SetActive (SoundEffectMgr.self.bgAS.volume==0 ? false : true);
        musicOff.gameObject.SetActive (SoundEffectMgr.self.bgAS.volume != 0 ? false : true);
        // The more-games button appears only when Payment reports that it should.
        btnMore.gameObject.SetActive(Payment.self.GetIsMoreGame() ? true : false);
    }

    void OnDisable()
    {
        DestroyObject(this.gameObject);
    }

    void OnDestroy()
    {
        self = null;
    }

    public void openPanel()
	{
		this.gameObject.SetActive (true);
	}

	public void exitPanel()
    {
        this.gameObject.SetActive(false);
    }

    public override void BtnBack()
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        exitPanel();
    }

    /// <summary> 静音 </summary>
    public void BtnMusic(){
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        // When sound is playing, everything is stopped; otherwise sound is restored and the menu
        // music restarts. The icons then follow beAllSoundPlay rather than the volume used in
        // OnEnable.
        if (SoundEffectMgr.self.beAllSoundPlay){ // 如果是播放的则变为不播放
            SoundEffectMgr.self.SetAllSoundStop();
        }
        else
        {
            SoundEffectMgr.self.SetAllSoundPlay();
            SoundEffectMgr.self.SetPlayBgAC(SoundEffectMgr.self.M_BG_Menu);
        }
        musicOn.gameObject.SetActive(SoundEffectMgr.self.beAllSoundPlay);
        musicOff.gameObject.SetActive(!SoundEffectMgr.self.beAllSoundPlay);
    }

	/// <summary> 帮助 </summary>
    public void BtnHelp(){
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        // The help and about panels are assigned references opened in place, not fetched through
        // UiMgr.
        panelHelp.openPanel ();
	}

	/// <summary> 关于 </summary>
    public void BtnAbout(){
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        panelAbout.openPanel ();
	}

    /// <summary> 更多游戏 </summary>
    public void BtnMore()
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        Payment.self.SetMoreGame();
    }

}
