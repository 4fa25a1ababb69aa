using System.Collections;
using UnityEngine;

/// <summary>
/// The in-battle goals: the goals bar at the start of a stage, the wave tip, and the win animation
/// that hands on to the chapter's closing dialogue or settlement (PanelGameSuccess; an endless station goes on).
/// </summary>
public class TaskShow : MonoBehaviour
{
    public Transform startTaskTF;
    public float startTaskTime = 2f;
    public TaskTip taskTip;
    public GameWinAni gameWinAni;
    public CardControlEffect cardControlEffect;
    public Sprite[] resuceBossImg;

    public void setStartTask()
    {
        StartCoroutine(showStartTask());
    }

    IEnumerator showStartTask()
    {
        startTaskTF.gameObject.SetActive(true);
        yield return new WaitForSeconds(startTaskTime);
        startTaskTF.gameObject.SetActive(false);
    }

    public void showAnimalWavesNear(int wavenums, int maxwave)
    {
        taskTip.showTaskTip(wavenums, maxwave);
    }

    public void showGameWinAni()
    {
        // Restarts the clip from its start, as enabling the object does in Unity.
        gameWinAni.win_animator.Play("Idle");
        gameWinAni.win_animator.Play("Win");
        gameWinAni.showWinAni(() =>
        {
            if (Data.self.curGameMode != GameMode.无尽模式 && !PanelStoryDialog.OpenPanel(Data.self.selectChapterI, DialogPath.Path_ChapterEnd))
            {
                PanelGameSuccess.OpenPanel();
            }
        });
    }
}
