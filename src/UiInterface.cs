/*
 * Contract for UI panels: opening with any arguments, exiting, handling button clicks and going
 * back.
 */
using UnityEngine;

public interface UiInterface
{
    void OpenPanel(params object[] objs);
    void ExitPanel();
    void OnButtonClick(GameObject obj);
    void BtnBack();
}
