using Sfs2X.Entities.Data;
using Xunit;
using static Tests.Client;

// SFS.CallExtension through SFS_Online: the reply of the call's command ends it, error keys make it fail, 10 s without
// a reply make it fail with "Timeout".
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
    public void ReplyIsMatchedByCommand()
    {
        Call("GetNews", "push Other {\"status\":true}", "wait 1");
        Assert.Null(ok ?? failed);
        Run("push GetNews {\"status\":true,\"n\":1}", "wait 1");
        Assert.Contains("n", ok);
        Assert.Null(failed);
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
