using UnityEngine;

/// <summary>
/// Pauses the game by Time.timeScale and resumes it at the scale it had.
/// </summary>
public static class TimeScale
{
    static float lastScale = 1f;

    public static void SetPause(bool pause)
    {
        if (pause)
        {
            // A second pause keeps the scale from before the first.
            if (Time.timeScale != 0f)
            {
                lastScale = Time.timeScale;
            }
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = lastScale;
        }
    }
}
