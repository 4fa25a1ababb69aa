using System;
using UnityEngine;

/// <summary>
/// A role model in the garage: its appear, stand and special animations.
/// </summary>
public class UiRole : MonoBehaviour
{
    public Animator myAnimator;
    public AudioClip appearAudio;
    // The Binxue tank drops in from above, taking downTM.
    public bool beBinXue;
    public float downTM = 0.5f;

    [NonSerialized]
    public int roleI;

    Action appearBack;
    bool beAppear;

    public void setRoleI(int i)
    {
        roleI = i;
    }

    public void showRoleAppear(Action back, bool bePlaySound)
    {
        appearBack = back;
        beAppear = true;
        myAnimator.Play("Appear");
        if (bePlaySound)
        {
            SoundEffectMgr.self.SetPlayEffectAC(appearAudio);
        }
    }

    void Update()
    {
        if (beAppear && myAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
        {
            beAppear = false;
            showRoleStand();
            if (appearBack != null)
            {
                appearBack();
            }
        }
    }

    public void showRoleStand()
    {
        myAnimator.Play("Stand");
    }

    public void SetShowSpecialAni()
    {
        myAnimator.Play("Special");
    }
}
