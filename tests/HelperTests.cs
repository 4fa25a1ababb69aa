using System;
using UnityEngine;
using Xunit;

// Issue 6: TimeScale.SetPause and Tool.SetCoroutine, through DealyHide and Data.GameDelayTime.
public class HelperTests
{
    static GameObject Hider(float delay, bool ignoreTime)
    {
        var go = new GameObject("tip");
        go.SetActive(false);
        DealyHide hide = go.AddComponent<DealyHide>();
        hide.delayHideTm = delay;
        hide.beIngoreTime = ignoreTime;
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void PauseStopsGameTimeDelaysAndResumesAtTheScaleBefore()
    {
        TestGame.Boot();
        GameObject scaled = Hider(1f, false);
        Engine.Run(0.5f);
        TimeScale.SetPause(true);
        TimeScale.SetPause(true);
        GameObject realtime = Hider(1f, true);
        float time = Time.time;
        Engine.Run(1.1f);
        Assert.Equal(time, Time.time);
        Assert.True(scaled.activeSelf);
        Assert.False(realtime.activeSelf);
        TimeScale.SetPause(false);
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(0.4f);
        Assert.True(scaled.activeSelf);
        Engine.Run(0.2f);
        Assert.False(scaled.activeSelf);
    }
}
