using UnityEngine;
using Xunit;

// Issue 3: the engine stand-in's frame loop drives a real component.
public class EngineTests
{
    [Fact]
    public void DealyHideHidesWhenItsAnimationHasPlayedOneSecond()
    {
        Engine.Reset();
        var go = new GameObject("effect");
        go.SetActive(false);
        DealyHide hide = go.AddComponent<DealyHide>();
        hide.beDelayOnAniTM = true;
        hide.myAnimator = go.AddComponent<Animator>();
        go.SetActive(true);
        hide.myAnimator.Play("Boom");
        Engine.Run(0.9f);
        Assert.True(go.activeSelf);
        Assert.InRange(Time.time, 0.89f, 0.91f);
        Engine.Run(0.2f);
        Assert.False(go.activeSelf);
    }
}
