using System;
using UnityEngine;

/// <summary>
/// The seven-day login panel's buttons: claim while today's reward is open, "claimed" after.
/// </summary>
public class LoginInAni : MonoBehaviour
{
    public Transform btnReward;
    public Transform btnGetAlready;

    public void hideTransform()
    {
        btnReward.gameObject.SetActive(false);
        btnGetAlready.gameObject.SetActive(false);
    }

    public void ShowBtnAni()
    {
        bool beGot = PanelSevenLogin.saveGetLoginRewardNum >= 7 || (PanelSevenLogin.saveGetLoginRewardDay == DateTime.Now.DayOfYear && PanelSevenLogin.saveGetLoginRewardNum != 0);
        btnReward.gameObject.SetActive(!beGot);
        btnGetAlready.gameObject.SetActive(beGot);
    }
}
