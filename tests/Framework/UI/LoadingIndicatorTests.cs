/*
 * Checks that LoadingIndicator registers itself as StaticInstance and keeps its indicator object
 * active while any named process is still registered.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LoadingIndicatorTests
{
    [Fact]
    public void ShownWhileAnyProcessRuns()
    {
        EngineLoop.Reset();
        var li = new GameObject("Loading").AddComponent<LoadingIndicator>();
        li.indicator = new GameObject("Spinner");
        Assert.Same(li, LoadingIndicator.StaticInstance);

        li.AddProccess("uFriend", "HIDDEN");
        // AddProccess counts repeats, so uFriend needs two removals; AddProccessSingle keeps
        // gFriends once, so one removal clears it.
        li.AddProccess("uFriend", "HIDDEN");
        li.AddProccessSingle("gFriends", "HIDDEN");
        li.AddProccessSingle("gFriends", "HIDDEN");
        li.RemoveProccess("gFriends");
        li.RemoveProccess("uFriend");
        Assert.True(li.indicator.activeSelf);

        li.RemoveProccess("uFriend");
        // Removing the second uFriend leaves no process, which hides the indicator.
        Assert.False(li.indicator.activeSelf);
    }
}
