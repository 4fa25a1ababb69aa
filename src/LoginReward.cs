using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The seven days of the login reward: the frame on the day to claim, and the tick shown on a
/// claim before the panel closes.
/// </summary>
public class LoginReward : MonoBehaviour
{
    public Transform selectGetTF;
    public Transform getGouTF;
    public float getAniTime = 1f;

    public void showLogin(int day)
    {
        selectGetTF.gameObject.SetActive(day < 7);
    }

    public void ShowGetReward(Action back, int day)
    {
        selectGetTF.gameObject.SetActive(false);
        getGouTF.gameObject.SetActive(true);
        StartCoroutine(getReward(back));
    }

    IEnumerator getReward(Action back)
    {
        yield return new WaitForSecondsRealtime(getAniTime);
        back();
    }
}
