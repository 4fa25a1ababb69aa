/*
 * Shows the reward odds of one hunt, the normal table for type 0 and the special table for any
 * other value, and the back button hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLuckyPercent : PanelBase
{
	private static string panelName = "PanelGameGaiLv";
    public static PanelLuckyPercent self;
    public GameObject btnBack;
    public GameObject nomal;
    public GameObject special;

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
            return false;
        return true;
    }

    public static void OpenPanel(int type)
	{
        if (self == null)
        {
            Transform panelT = UiMgr.self.GetPanel(panelName);
			self = panelT.GetComponent<PanelLuckyPercent>();
		}
		self.openPanel(type);
	} 

	void Awake()
	{       
		AddEventListener (new GameObject[]{ btnBack.gameObject });
        SetControlPhoneBack();
	}

    void OnDestroy()
    {
        self = null;
    }
	
	void  openPanel(int type)
	{
        gameObject.SetActive (true);
        // Exactly one of the two tables is active, so reopening with the other type switches the
        // view.
        nomal.SetActive(type == 0);
        special.SetActive(type != 0);
	}
	void  exitPanel()
	{
        gameObject.SetActive (false);
	}
    protected override void OnButtonClick(GameObject go)
	{
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBack.gameObject)
			BtnBack();
	}
	public override  void  BtnBack()
	{
        exitPanel();
	}
}
