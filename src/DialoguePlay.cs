/*
 * Shows a dialogue panel: SetPlayDialogue activates this object, pauses time through TimeScale and
 * clears the stored dialogue string.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialoguePlay : MonoBehaviour
{
    public RectTransform DialogueTF;

    public Text dialogueText;

    string dialogueString;

    UiMgr.DialogueOfRole[] dialogueStr;
    void Start()
    {
    }

    public void SetPlayDialogue( UiMgr.DialogueEnum diaEnum)
    {
        gameObject.SetActive(true);
 
        TimeScale.SetPause(true);
        dialogueString = string.Empty;
    }
    
    void Update()
    {
    }
}
