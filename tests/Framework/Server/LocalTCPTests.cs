/*
 * Runs a LocalTCPServer and a LocalTCPClient on game objects in the same engine loop and sends
 * string arrays both ways. One element holds a pipe character inside JSON, and it must arrive
 * intact. The server reports the sender's index, which then addresses the reply.
 */
using Tests;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LocalTCPTests
{
    [Fact]
    public void StringArraysGoBothWaysOverLocalTcp()
    {
        EngineLoop.Reset();
        var server = new GameObject("Coordinator").AddComponent<LocalTCPServer>();
        var client = new GameObject("Window").AddComponent<LocalTCPClient>();
        // The client has to take the server's port before it sends anything.
        client.port = server.port;
        string[] atServer = null, atClient = null;
        int from = -1;
        server.ArrayMessageReceivedFromClient += (m, i, s) => { atServer = m; from = i; };
        client.ArrayMessageReceived += m => atClient = m;

        client.SendArray("GRM", "3", "{\"roomName\":\"a|b\"}");
        Assert.True(Client.SleepUntil(() => atServer != null));
        Assert.Equal(new[] { "GRM", "3", "{\"roomName\":\"a|b\"}" }, atServer);

        Assert.True(server.SendArray(from, "GRM", "0"));
        Assert.True(Client.SleepUntil(() => atClient != null));
        Assert.Equal(new[] { "GRM", "0" }, atClient);
        // An index one past the only client has no connection behind it, so SendArray returns
        // false instead of sending.
        Assert.False(server.SendArray(from + 1, "GRM", "0"));
        client.Disconnect();
    }
}
