using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's CD-key entry: the key goes to the game centre (AldeniaManager.getCdKey), which
/// closes the panel.
/// </summary>
public class CDKeyPanel : PanelBase
{
    public InputField inputKey;
    public GameObject btnOK;
    public GameObject btnClose;

    void Awake()
    {
        AddEventListener(btnOK, btnClose);
    }

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnOK)
            BtnOK();
        else if (go == btnClose)
            BtnBack();
    }

    void BtnOK()
    {
        AldeniaManager.self.getCdKey(inputKey.text);
    }

    public override void BtnBack()
    {
        closePanel();
    }

    public void closePanel()
    {
        inputKey.text = string.Empty;
        gameObject.SetActive(false);
    }
}
