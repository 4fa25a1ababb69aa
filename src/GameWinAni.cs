/*
 * Plays a win sound and shows the win animation object. Once the current state on layer 0 reaches
 * normalizedTime 1, it calls the stored callback and hides itself.
 */
using UnityEngine;

public class GameWinAni : MonoBehaviour
{
    public Animator win_animator;
    AnimatorStateInfo win_animatorstateinfo;
    private System.Action backAction;
    private int soundindex = 0;
    private void Update()
    {
        checkWinAni();
    }

    public void showWinAni(System.Action back)
    {
        if (Data.self.curGameMode == GameMode.无尽模式)
        {
            // In 无尽模式, successive calls step through E_EndlessSuccess in turn, wrapping back to 0
            // after the last clip.
            soundindex++;
            if (soundindex >= SoundEffectMgr.self.E_EndlessSuccess.Length)
            {
                soundindex = 0;
            }
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_EndlessSuccess[soundindex]);
        }
        else
        {
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Pass_Level[Random.Range(0, 1)]);
        }
        gameObject.SetActive(true);
        backAction = back;
    }

    //游戏通关动画 结束后  触发结算界面
    private void checkWinAni()
    {
        win_animatorstateinfo = win_animator.GetCurrentAnimatorStateInfo(0);
       
        // A normalizedTime of 1 marks one full play of the current state; deactivating right after
        // the callback stops Update, so the callback runs once per showWinAni.
        if (win_animatorstateinfo.normalizedTime >= 1f)
        {
            if (backAction != null) backAction();
            this.gameObject.SetActive(false);
        }
    }
}
