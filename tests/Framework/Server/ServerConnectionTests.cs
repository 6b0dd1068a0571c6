/*
 * Drives ServerConnection against the in-process GameServer. ConnectedInZone resets the engine
 * loop and server, connects, joins a zone and waits for the join callback. Call then scripts a
 * reply, sends an awaited message and runs the loop for a given span, returning any failure text.
 * The tests check which reply completes an awaited call and which reply keys turn it into a
 * failure. They also cover the ten-second timeout, zone choice across the JoinZone overloads, room
 * pushes and the report of a dropped connection.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Server;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ServerConnectionTests
{
    /// <summary>
    /// Both callbacks write into these shared fields; ConnectedInZone clears them and Call returns
    /// failed.
    /// </summary>
    string ok, failed;

    ServerConnection ConnectedInZone(string zone)
    {
        EngineLoop.Reset();
        GameServer.Reset();
        ok = failed = null;
        var sc = new GameObject("Connection").AddComponent<ServerConnection>();
        sc.Connect(s => sc.JoinZone(zone, "tester", "", z => ok = z, e => failed = e), e => failed = e);
        Assert.True(EngineLoop.RunUntil(() => ok != null, 1));
        // ok is cleared after the join, so later asserts only see what the awaited call wrote.
        ok = null;
        return sc;
    }

    string Call(ServerConnection sc, string cmd, string reply, float seconds = 1)
    {
        // A null reply scripts nothing, which leaves the call unanswered for the timeout test.
        if (reply != null) GameServer.Reply(cmd, reply);
        sc.SendMessageToServerAwaited(cmd, "", new SFSObject(), o => ok = o.GetDump(), e => failed = e);
        EngineLoop.Run(seconds);
        return failed;
    }

    [Fact]
    public void AwaitedCallSucceedsOnTheReplyOfItsCommand()
    {
        var sc = ConnectedInZone("Tp_Zn_Registration");
        GameServer.Reply("Other", "{\"x\":1}");
        sc.SendMessageToServer("Other", "", new SFSObject());
        // The earlier reply to "Other" must not complete the awaited GetLanguage call; the second
        // recorded request being GetLanguage shows the sends went out in order.
        Assert.Null(Call(sc, "GetLanguage", "{\"status\":true,\"lang\":\"en\"}"));
        Assert.Contains("lang", ok);
        Assert.Equal("GetLanguage", GameServer.Requests[1].Cmd);
    }

    [Theory]
    [InlineData("{\"status\":false,\"message\":\"m\",\"error\":\"e\"}", "m")]
    [InlineData("{\"result\":false,\"error\":\"\"}", "")]
    [InlineData("{\"dbResult\":false,\"error\":\"db\"}", "db")]
    [InlineData("{\"error\":\"bad\"}", "bad")]
    [InlineData("{}", "")]
    public void AwaitedCallFailsOnTheErrorKeys(string reply, string error)
    {
        var sc = ConnectedInZone("Tp_Zn_Registration");
        // A false status, result or dbResult flag, or a bare error key, fails the call. The
        // failure text is message when present, else error, so the first row gives "m", and an
        // empty object fails with "".
        Assert.Equal(error, Call(sc, "UserLogin", reply));
        Assert.Null(ok);
    }

    [Fact]
    public void AwaitedCallTimesOutAfterTenSecondsOfGameTime()
    {
        var sc = ConnectedInZone("Tp_Zn_Registration");
        // 9.5 seconds without an answer is still inside the limit; the next 0.6 seconds takes the
        // unanswered call past ten seconds of game time, so it fails with Timeout.
        Assert.Null(Call(sc, "NoAnswer", null, 9.5f));
        Assert.Equal("Timeout", Call(sc, "Unused", null, 0.6f));
    }

    [Fact]
    public void JoinZoneReachesTheZoneEachCallerNames()
    {
        var sc = ConnectedInZone("Tp_Zn_Registration");
        var zones = new List<string>();
        // Each step leaves the zone, runs the given join from the leave callback, runs 0.2 seconds
        // and records currentZone.
        System.Action<System.Action> join = j => { sc.LeaveZone(s => j(), e => failed = e); EngineLoop.Run(0.2f); zones.Add(sc.currentZone); };
        // The zone name comes from whichever of the last three string arguments is non-empty, with
        // null counting as empty.
        join(() => sc.JoinZone("bot", "ZoneB", string.Empty, string.Empty, s => { }, e => failed = e));
        join(() => sc.JoinZone("user", string.Empty, "ZoneL", string.Empty, s => { }, e => failed = e));
        join(() => sc.JoinZone("user", null, null, "ZoneG", s => { }, e => failed = e));
        sc.username = "named";
        // The four-argument overload takes the zone first, and the username set just before must
        // survive the join.
        join(() => sc.JoinZone("ZoneT", string.Empty, string.Empty, s => { }, e => failed = e));
        Assert.Equal(new[] { "ZoneB", "ZoneL", "ZoneG", "ZoneT" }, zones);
        Assert.Equal("named", sc.username);
        Assert.Null(failed);
    }

    [Fact]
    public void RoomMessagesCarryTheirRoomAndLostConnectionIsReported()
    {
        var sc = ConnectedInZone("Tp_Zn_Quavorix");
        string got = null, lost = null;
        sc.ServerMessageReceived += (cmd, room, o) => got = cmd + "@" + room;
        sc.ConnectionLost += r => lost = r;
        sc.JoinRoom("Lobby", r => ok = r, e => failed = e);
        EngineLoop.Run(0.2f);
        // A push into "Lobby" reaches ServerMessageReceived with its room, giving
        // "NewGameStart@Lobby".
        GameServer.Push("NewGameStart", "{}", "Lobby");
        EngineLoop.Run(0.2f);
        Assert.Equal("Lobby", sc.lastJoinedRoom);
        Assert.Equal("NewGameStart@Lobby", got);
        // Dropping all connections reports the reason "unknown" and empties currentRooms.
        GameServer.DropConnections();
        EngineLoop.Run(0.2f);
        Assert.Equal("unknown", lost);
        Assert.Empty(sc.currentRooms);
    }
}
