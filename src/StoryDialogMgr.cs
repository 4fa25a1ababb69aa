using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which chapters' story dialogues were played through (a won chapter; -1 for the battle mode),
/// saved with the game.
/// </summary>
public class StoryDialogMgr : MonoBehaviour
{
    public static StoryDialogMgr self;

    static List<int> dialogFlags = new List<int>();
    // The flags as they were when the round began, so a win doesn't hide that round's closing dialogue.
    List<int> roundFlags = new List<int>();

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void SaveDialogFlag()
    {
        PlayerPrefs.SetString("DialogFlag", string.Join(",", dialogFlags));
    }

    public static void GetDialogFlag()
    {
        dialogFlags.Clear();
        foreach (string flag in PlayerPrefs.GetString("DialogFlag", "").Split(','))
        {
            if (flag != "")
            {
                dialogFlags.Add(int.Parse(flag));
            }
        }
    }

    // At the start of a round.
    public void SetInit()
    {
        roundFlags = new List<int>(dialogFlags);
    }

    public bool CheckDialogFlag(int chapterI)
    {
        return roundFlags.Contains(chapterI);
    }

    public void SetShowDialogFlag(int chapterI)
    {
        if (!dialogFlags.Contains(chapterI))
        {
            dialogFlags.Add(chapterI);
            SaveDialogFlag();
            PlayerPrefs.Save();
        }
    }
}
