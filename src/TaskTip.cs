/*
 * Shows a wave banner that hides itself when its animation ends. Both showTaskTip overloads
 * activate it. When the wave equals the final count, they use texture waveType[1] and hide the
 * number; otherwise they use waveType[0] and show the wave number. Update polls layer 0 of the
 * animator and deactivates the object once normalized time reaches 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class TaskTip : MonoBehaviour
{
    public Transform waveNear;
    public Animator myAnimator;
    public RawImage waveImg;
    public SpriteNumber waveNums;
    public Texture[] waveType;
    AnimatorStateInfo curAnimatorStateInfo;
    void Update()
    {
        checkTaskTip();
    }
    void checkTaskTip()
    {
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        if (curAnimatorStateInfo.normalizedTime >= 1f)
            gameObject.SetActive(false);
    }

    public void showTaskTip(int wavenums)
    {
        waveNear.gameObject.SetActive(true);
        // Here the final count is the selected chapter's resuceAnimalModeNums; the other overload
        // takes it as maxwave.
        if (wavenums == ChapterMgr.self.chaptersCtrl[Data.self.selectChapterI].resuceAnimalModeNums)
        {//show last wave
            waveImg.texture = waveType[1];
            waveNums.gameObject.SetActive(false);
        }
        else
        {
            waveNums.setNumber(wavenums);
            waveNums.gameObject.SetActive(true);
            waveImg.texture = waveType[0];
        }
        gameObject.SetActive(true);
    }
    public void showTaskTip(int wavenums, int maxwave)
    {
        waveNear.gameObject.SetActive(true);
        if (wavenums == maxwave)
        {//show last wave
            waveImg.texture = waveType[1];
            waveNums.gameObject.SetActive(false);
        }
        else
        {
            waveNums.setNumber(wavenums);
            waveNums.gameObject.SetActive(true);
            waveImg.texture = waveType[0];
        }
        gameObject.SetActive(true);
    }

}
