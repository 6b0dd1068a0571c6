using System;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LocalTCPTests
{
    // The sockets' threads need wall-clock time between frames.
    static bool Frames(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++) { Thread.Sleep(10); EngineLoop.Step(); }
        return done();
    }

    [Fact]
    public void StringArraysGoBothWaysOverLocalTcp()
    {
        EngineLoop.Reset();
        var server = new GameObject("Coordinator").AddComponent<LocalTCPServer>();
        var client = new GameObject("Window").AddComponent<LocalTCPClient>();
        client.port = server.port;
        string[] atServer = null, atClient = null;
        int from = -1;
        server.ArrayMessageReceivedFromClient += (m, i, s) => { atServer = m; from = i; };
        client.ArrayMessageReceived += m => atClient = m;

        client.SendArray("GRM", "3", "{\"roomName\":\"a|b\"}");
        Assert.True(Frames(() => atServer != null));
        Assert.Equal(new[] { "GRM", "3", "{\"roomName\":\"a|b\"}" }, atServer);

        Assert.True(server.SendArray(from, "GRM", "0"));
        Assert.True(Frames(() => atClient != null));
        Assert.Equal(new[] { "GRM", "0" }, atClient);
        Assert.False(server.SendArray(from + 1, "GRM", "0"));
        client.Disconnect();
    }
}
