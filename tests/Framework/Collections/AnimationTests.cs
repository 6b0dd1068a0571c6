using UnityEngine;
using Xunit;

[Collection("Engine")]
public class AnimationTests
{
    [Fact]
    public void InterpolatePositionEndsAtTargetAfterItsDuration()
    {
        EngineLoop.Reset();
        var tr = new GameObject("Chip").transform;
        new Interpolate.Position(tr, Vector3.zero, new Vector3(3, 1, 0), 0.5f);
        EngineLoop.Run(0.25f, 0.05f);
        Assert.InRange(tr.position.x, 0.5f, 2.5f);
        // 0.25 + 0.3 = 0.55 is past the 0.5 duration, so the chip must sit exactly on its target.
        EngineLoop.Run(0.3f, 0.05f);
        Assert.Equal(new Vector3(3, 1, 0), tr.position);
    }

    [Fact]
    public void CurveTweenEndsAtEndPointAndInvokesOnEnd()
    {
        EngineLoop.Reset();
        var tween = new GameObject("Pot").AddComponent<CurveTween>();
        tween.space = CurveTween.Space.Local;
        tween.endPoint.valAbsolute = new Vector3(0, 5, 0);
        tween.duration = 0.5f;
        tween.initialDleay = 0.2f;
        tween.timeCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        int ended = 0;
        tween.onEnd.AddListener(() => ended++);

        tween.StartTween();
        // A delay of 0.2 plus a duration of 0.5 ends the tween at 0.7: it has not ended by 0.5,
        // and has ended exactly once by 0.8.
        EngineLoop.Run(0.5f, 0.05f);
        Assert.Equal(0, ended);
        EngineLoop.Run(0.3f, 0.05f);
        Assert.Equal(1, ended);
        Assert.Equal(new Vector3(0, 5, 0), tween.transform.localPosition);
    }
}
