using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关于解释面板
/// </summary>
public class PanelGameAbout : MonoBehaviour {
	public Transform optionTF;
	public Text aboutText;

	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		
	}

    void OnEnable()
    {
		// Pushes a close action onto the shared stack so the back handler can close this page.
		UiMgr.self.PanelAction.Add(delegate {
			exitPanel();
		});

        aboutText.text = Payment.self.GetAbout();
    }

    void OnDisable()
    {
		// Pops the top entry, assuming this page's action is still last; the guard stops it
		// failing on an empty stack.
		if (UiMgr.self.PanelAction.Count >= 1)
			UiMgr.self.PanelAction.RemoveAt (UiMgr.self.PanelAction.Count-1);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

	public void openPanel()
	{
		this.gameObject.SetActive (true);
	}

	public void exitPanel()
	{
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        this.gameObject.SetActive (false);
        optionTF.gameObject.SetActive (true);
	}

}
