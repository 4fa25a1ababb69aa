/*
 * Shows the selected chapter's goal in the top bar and keeps its numbers current. OnEnable caches
 * the chapter control and calls showDetials. That method hides every goal group and shows the one
 * for the chapter type, or only the endless wave counter in 无尽模式. Update then calls updateDetials
 * each frame, and a changed counter pops from scale 2 back to 1 over 0.4 seconds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class TopTaskShow : MonoBehaviour
{
    public TaskShow taskShow;
    public Transform resuceBossTF;
    public Transform resuceAnimalAllTF;
    public Transform resuceAnimalWaveTF;
    public Transform limitTimeTF;
    public Transform reachEndTF;
    public SpriteNumber limitTimeNum;
    public SpriteNumber waveNums;
    public SpriteNumber allAnimalNums;
    public SpriteNumber targetAnimalNums;
    public Transform endLessWaveTF;
    public SpriteNumber endLessWaveNum;

    private int wavenum = 0;
    private int resucedAnimalNum = 0;
    ChapterMgr.ChapterContrl chapterContrl;
    void OnEnable()
    {
        // Unit scale is restored on the counters and their first two children, since updateDetials
        // enlarges the counters and tweens them back.
        waveNums.transform.localScale = new Vector3(1, 1, 1);
        waveNums.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
        waveNums.transform.GetChild(1).localScale = new Vector3(1, 1, 1);
        targetAnimalNums.transform.localScale = new Vector3(1, 1, 1);
        targetAnimalNums.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
        targetAnimalNums.transform.GetChild(1).localScale = new Vector3(1, 1, 1);

        // Cached once per enable, while updateDetials reads its chapter type every frame.
        chapterContrl = ChapterMgr.self.chaptersCtrl[Data.self.selectChapterI];
        showDetials();

    }
    void Update()
    {
        updateDetials();
    }
    void showDetials()
    {
        hideTFs();
        if (Data.self.curGameMode == GameMode.无尽模式)
        {
            if (endLessWaveTF)
                endLessWaveTF.gameObject.SetActive(true);

            if (endLessWaveNum)
            {
                endLessWaveNum.setNumber(1);
            }
            return;
        }


        // Zeroing the trackers makes the first update redraw as soon as the manager's count is
        // non-zero.
        wavenum = 0;
        resucedAnimalNum = 0;
        hideTFs();
        switch (chapterContrl.chapterType)
        {
            case ChapterTargetType.Resuce_Boss:
                resuceBossTF.gameObject.SetActive(true);
                // The integer value of bossEnum indexes taskShow.resuceBossImg.
                resuceBossTF.GetComponent<Image>().sprite = taskShow.resuceBossImg[(int)chapterContrl.bossEnum];
                break;
            case ChapterTargetType.Resuce_Animal:
                resuceAnimalAllTF.gameObject.SetActive(true);
                allAnimalNums.setNumber(0);
                targetAnimalNums.setNumber(chapterContrl.resuceAnimalNum);

                break;
            case ChapterTargetType.Resuce_Animal_Mode:
                resuceAnimalWaveTF.gameObject.SetActive(true);
                // Starts at the chapter's total wave count; updateDetials later shows the waves
                // left.
                waveNums.setNumber(chapterContrl.resuceAnimalModeNums);
                break;
            case ChapterTargetType.Limit_Time:
                limitTimeTF.gameObject.SetActive(true);
                limitTimeNum.setNumber((int)(ChapterMgr.self.CurLimitTm));
                break;
            case ChapterTargetType.Reach_End:
                reachEndTF.gameObject.SetActive(true);
                break;
        }
    }
    void updateDetials()
    {
        if (Data.self.curGameMode == GameMode.无尽模式)
        {
            if (endLessWaveNum)
            {
                // A wave number of 0 shows as 1, so the counter never reads 0.
                endLessWaveNum.setNumber(EndLessModeMgr.Instance.waveNum == 0 ? 1 : EndLessModeMgr.Instance.waveNum);
            }
            return;
        }

        switch (chapterContrl.chapterType)
        {
            case ChapterTargetType.Resuce_Animal:
                // Redraws and pops only when the manager's rescued count differs from the cached
                // one.
                if (resucedAnimalNum != ChapterMgr.self.CurResucedEnemyNum)
                {
                    resucedAnimalNum = ChapterMgr.self.CurResucedEnemyNum;
                    allAnimalNums.setNumber(resucedAnimalNum);
                    allAnimalNums.transform.localScale = new Vector3(2, 2, 2);
                    allAnimalNums.transform.DOScale(1, 0.4f);
                }
                break;

            case ChapterTargetType.Resuce_Animal_Mode:
                if (wavenum != ChapterMgr.self.CurResucedEnemyWaveNum)
                {
                    // Example: 5 waves with the manager at wave 2 gives 5 - 2 + 1 = 4 left;
                    // results below 1 show as 1.
                    var wavesLeft = (chapterContrl.resuceAnimalModeNums - ChapterMgr.self.CurResucedEnemyWaveNum + 1);
                    waveNums.setNumber(wavesLeft > 0 ? wavesLeft : 1);

                    wavenum = ChapterMgr.self.CurResucedEnemyWaveNum;
                    waveNums.transform.localScale = new Vector3(2, 2, 2);
                    waveNums.transform.DOScale(1, 0.4f);
                }

                // After a win, the wave group is hidden on every frame.
                if (Data.self.isGameWin)
                {
                    resuceAnimalWaveTF.gameObject.SetActive(false);
                }
                break;

            case ChapterTargetType.Limit_Time:
                // The limit is redrawn every frame, truncated to an integer.
                limitTimeNum.setNumber((int)(ChapterMgr.self.CurLimitTm));
                break;
        }
    }
    void hideTFs()
    {
        resuceBossTF.gameObject.SetActive(false);
        resuceAnimalAllTF.gameObject.SetActive(false);
        resuceAnimalWaveTF.gameObject.SetActive(false);
        limitTimeTF.gameObject.SetActive(false);
        reachEndTF.gameObject.SetActive(false);

        // Only endLessWaveTF is null-checked; the other groups must be assigned.
        if (endLessWaveTF)
            endLessWaveTF.gameObject.SetActive(false);


    }

}
