using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Xunit;
using static Tests.Client;

// SFS.CallExtension through SFS_Online: the reply of the call's command ends it, error keys make it fail, 10 s without
// a reply make it fail with "Timeout"; and its room joins.
[Collection("Engine")]
public class SFSOnlineCallTests
{
    string ok, failed;

    void Call(string cmd, params string[] then)
    {
        Start(GameStatics.loginScene);
        Run("wait 1");
        SFS.CallExtension(cmd, new SFSObject(), o => ok = o.GetDump(), e => failed = e);
        Run(then);
    }

    [Fact]
    public void ReplyIsMatchedByCommandAndEndsItsOldestCall()
    {
        var later = new List<int>();
        Call("GetNews", "push Other {\"status\":true}", "wait 1");
        Assert.Null(ok ?? failed);
        SFS.CallExtension("GetNews", new SFSObject(), o => later.Add(2));
        SFS.CallExtension("GetNews", new SFSObject(), o => later.Add(3));
        Run("push GetNews {\"status\":true,\"n\":1}", "wait 1");
        Assert.Contains("n", ok);
        Assert.Null(failed);
        Assert.Empty(later);
        Run("push GetNews {\"status\":true}", "wait 1");
        Assert.Equal(new[] { 2 }, later);
    }

    // A join the server refuses (the user logged out just before it) ends with its own failure callback only.
    [Fact]
    public void FailedRoomJoinCallsOnlyItsOwnFailureCallback()
    {
        var calls = new List<string>();
        Start(GameStatics.loginScene);
        Run("wait 1");
        SFS.current.JoinRoomDefinition("A", "", false, () => calls.Add("A joined"), e => calls.Add("A failed"));
        Run("wait 0.5");
        SFS.Logout();
        SFS.SwitchRoom("B", null, () => calls.Add("B failed"));
        Run("wait 0.5");
        SFS.Login(string.Empty, string.Empty, "Tp_Zn_Registration");
        Run("wait 0.5");
        SFS.Logout();
        SFS.current.JoinRoomDefinition("C", "", false, null, e => calls.Add("C failed: " + e));
        Run("wait 0.5");
        Assert.Equal(new[] { "A joined", "B failed", "C failed: Not logged in" }, calls);
    }

    [Theory]
    [InlineData("{\"status\":false,\"message\":\"m\",\"error\":\"e\"}", "m")]
    [InlineData("{\"result\":false}", "")]
    [InlineData("{\"dbResult\":false,\"error\":\"db\"}", "db")]
    [InlineData("{\"error\":\"bad\"}", "bad")]
    [InlineData("{}", "")]
    [InlineData("{\"status\":\"yes\",\"error\":\"\"}", null)]
    public void ErrorKeysFailTheCall(string reply, string error)
    {
        Call("GetNews", "push GetNews " + reply, "wait 1");
        Assert.Equal(error, failed);
        Assert.Equal(error == null, ok != null);
    }

    [Fact]
    public void UnansweredCallTimesOutAfterTenSeconds()
    {
        Call("NoAnswer", "wait 8.9"); // a script run ends with a second's wait: 9.9 s
        Assert.Null(failed);
        Run("wait 0.2", "push NoAnswer {\"status\":true}");
        Assert.Equal("Timeout", failed);
        Assert.Null(ok);
    }
}
