using UnityEngine;

/// <summary>
/// The tutorial steps: a step with times recorded was taught. Data saves and loads them with the
/// game.
/// </summary>
public class TeachMgr : MonoBehaviour
{
    public static TeachMgr self;

    static int[] teachTimes = new int[(int)TeachEnum.教学_对战点击屏幕 + 1];

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void SaveTeachItemTimes()
    {
        for (int i = 0; i < teachTimes.Length; i++)
        {
            PlayerPrefs.SetInt("TeachTimes" + i, teachTimes[i]);
        }
    }

    public static void GetTeachItemTimes()
    {
        for (int i = 0; i < teachTimes.Length; i++)
        {
            teachTimes[i] = PlayerPrefs.GetInt("TeachTimes" + i, 0);
        }
    }

    public bool CheckTeachOver(TeachEnum teach)
    {
        return teachTimes[(int)teach] != 0;
    }

    public void setTeachTimes(TeachEnum teach, int times)
    {
        teachTimes[(int)teach] = times;
        SaveTeachItemTimes();
        PlayerPrefs.Save();
    }
}
