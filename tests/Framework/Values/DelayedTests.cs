/*
 * Checks Delayed actions stepped through EngineLoop: each one runs once, with its argument, after
 * its delay, and CancelAction stops one that hasn't run yet.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class DelayedTests
{
    [Fact]
    public void RunsOnceAfterTheDelayUnlessCancelled()
    {
        EngineLoop.Reset();
        int ran = 0, cancelledRan = 0;
        new Delayed.Action<int>(n => ran += n, 1, 0.5f);
        var cancelled = new Delayed.Action(() => cancelledRan++, 0.5f);

        EngineLoop.Step(0.2f);
        EngineLoop.Step(0.2f);
        // After 0.4 of the 0.5 seconds, nothing has run.
        Assert.Equal(0, ran);
        cancelled.CancelAction();

        EngineLoop.Step(0.2f);
        // The steps past the delay run the int action once with 1, and further time doesn't repeat
        // it.
        EngineLoop.Run(1f, 0.2f);
        Assert.Equal(1, ran);
        Assert.Equal(0, cancelledRan);
    }
}
