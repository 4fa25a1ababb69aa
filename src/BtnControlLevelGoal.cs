/*
 * Routes clicks from five level-goal buttons to one handler, which plays a sound and forwards the
 * action. Start and back go to the goal panel; unlock, repair and level-up go to the button
 * controller nested under its push role display. OnButtonClick tells the buttons apart by
 * comparing the clicked GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnControlLevelGoal : MonoBehaviour
{

    public PanelLevelGoal panelLevelGoal;
    public Button btnStart;
    public Button btnBack;
    public Button btnUnLock;
    public Button btnUpLv;
    public Button btnRepair;
    // Use this for initialization
    void Start()
    {
        // All five buttons share OnButtonClick, so the handler must compare the clicked object
        // against each field; a button added here needs its own branch there.
        EventTriggerListener.Get(btnStart.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(btnBack.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(btnUnLock.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(btnUpLv.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(btnRepair.gameObject).onClick = OnButtonClick;
    }
    // Update is called once per frame
    void Update()
    {

    }
    void OnButtonClick(GameObject go)
    {


        if (go == btnStart.gameObject)
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Click);
            panelLevelGoal.BtnStart(true, true);
        }
        else
        {
            // Every click other than start gets the back sound, including a clicked object that
            // matches none of the branches below.
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
            if (go == btnBack.gameObject)
            {
                panelLevelGoal.BtnBack();
            }
            else if (go == btnUnLock.gameObject)
            {
                panelLevelGoal.goalPush.pushRoleShow.pushBtnContrl.BtnUnLock();
            }
            else if (go == btnRepair.gameObject)
            {
                panelLevelGoal.goalPush.pushRoleShow.pushBtnContrl.BtnRepair();
            }
            else if (go == btnUpLv.gameObject)
            {
                panelLevelGoal.goalPush.pushRoleShow.pushBtnContrl.BtnUpLv();
            }
        }

    }
}
