using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen: loads a scene through the engine while its bar follows the load.
/// </summary>
public class PanelLoading : MonoBehaviour
{
    public Image progressIma;
    public Text progressText;

    public void openPanel()
    {
        gameObject.SetActive(true);
        SetProgress(0f);
    }

    void SetProgress(float progress)
    {
        progressIma.fillAmount = progress;
        progressText.text = (int)(progress * 100) + "%";
    }

    // What follows the load (the game panel, the garage) is the caller's.
    public IEnumerator StartLoadScene(string sceneName)
    {
        if (!gameObject.activeSelf)
            openPanel();
        AsyncOperation operation = Application.LoadLevelAsync(sceneName);
        while (!operation.isDone)
        {
            SetProgress(operation.progress);
            yield return null;
        }
        SetProgress(1f);
        gameObject.SetActive(false);
    }

    // The game pools live in the "Data" scene: UiMgr loads it, keeps its pool, then opens the chapters.
    public void SetLoadGamePool()
    {
        UiMgr.self.gameObject.SendMessage("LoadDataScene");
    }
}
