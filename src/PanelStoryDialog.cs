/*
 * Shows a chapter's start or end story text one line per tap while game time is paused, unless
 * dialogs are switched off or StoryDialogMgr flags the chapter. OpenPanel caches the instance and
 * returns whether a dialog is shown. BtnNext steps through the lines, then unpauses, and an end
 * dialog opens the win panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chapter's story lines at its start or end, one per tap, while the game waits; a chapter's
/// dialogues play until it is won.
/// </summary>
public class PanelStoryDialog : PanelBase
{
    [Serializable]
    public class StoryDialog
    {
        public int chapterI;
        public DialogPath dialogPath;
        public string[] words;
    }

    private const string panelName = "PanelStoryDialog";
    public static PanelStoryDialog self;
    public Text dialogTX;
    public GameObject btnNext;
    public StoryDialog[] storyDialogs;
    StoryDialog curDialog;
    int wordI;

    public static bool OpenPanel(int chapterI, DialogPath dialogPath)
    {
        if (InitSet.self.beCancleDialog || StoryDialogMgr.self.CheckDialogFlag(chapterI))
            return false;
        if (self == null)
        {
            Transform obj = UiMgr.self.GetPanel(panelName);
            self = obj.GetComponent<PanelStoryDialog>();
        }
        return self.openPanel(chapterI, dialogPath);
    }

    void Awake()
    {
        AddEventListener(btnNext);
    }

    void OnDestroy()
    {
        self = null;
    }

    bool openPanel(int chapterI, DialogPath dialogPath)
    {
        curDialog = null;
        // There is no break, so with duplicate chapter and path entries the last one is used.
        foreach (StoryDialog dialog in storyDialogs)
        {
            if (dialog.chapterI == chapterI && dialog.dialogPath == dialogPath)
                curDialog = dialog;
        }
        // When nothing matches, the panel hides and time is not paused.
        if (curDialog == null)
        {
            gameObject.SetActive(false);
            return false;
        }
        wordI = 0;
        // Expects at least one line; the pause set below is lifted only by BtnNext after the last
        // line.
        dialogTX.text = curDialog.words[0];
        gameObject.SetActive(true);
        TimeScale.SetPause(true);
        return true;
    }

    protected override void OnButtonClick(GameObject go)
    {
        if (go == btnNext)
            BtnNext();
    }

    void BtnNext()
    {
        wordI++;
        if (wordI < curDialog.words.Length)
        {
            dialogTX.text = curDialog.words[wordI];
            return;
        }
        gameObject.SetActive(false);
        TimeScale.SetPause(false);
        // The closing dialogue stands before the win panel (PanelVip_*).
        if (curDialog.dialogPath == DialogPath.Path_ChapterEnd)
            PanelGameSuccess.OpenPanel();
    }
}
