/*
 * Checks the static Cashier and SFS facades over an SFS_Online component talking to GameServer.
 * StartSfsOnline adds the component, logs in to the registration zone and runs the loop for up to
 * five seconds, returning whether the login callback ran. One test reads a cashier reply into
 * balances and events; the other follows the current room through a join and a dropped connection.
 */
using System;
using Sfs2X.Server;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CashierTests
{
    static bool StartSfsOnline()
    {
        new GameObject("SFS").AddComponent<SFS_Online>();
        bool loggedIn = false;
        SFS.Login(string.Empty, string.Empty, "Tp_Zn_Registration", () => loggedIn = true, null);
        EngineLoop.RunUntil(() => loggedIn, 5);
        return loggedIn;
    }

    [Fact]
    public void UpdateInfoReadsTheCashierReplyAndRaisesItsEvents()
    {
        Tests.Client.Reset();
        Assert.True(StartSfsOnline());
        // availableAmount feeds AvailableCashBalance, chipsAmount chipBalance, totalAmount
        // totalCashBalance and XP xp.
        GameServer.Reply("UserCashierInfo", "{\"availableAmount\": 120.5, \"chipsAmount\": 3000, \"totalAmount\": 150, \"XP\": 7}");
        int started = 0, finished = 0;
        string cashUpdate = null;
        Action s = () => started++, f = () => finished++;
        Action<string> c = n => cashUpdate = n;
        Cashier.CashierUpdateStarted += s; Cashier.CashierUpdateFinished += f; Cashier.onCashBalanceUpdated += c;
        Cashier.UpdateInfo();
        EngineLoop.RunUntil(() => finished > 0, 5);
        // The handlers come off the static events right after the loop, so they don't stay
        // attached for later tests.
        Cashier.CashierUpdateStarted -= s; Cashier.CashierUpdateFinished -= f; Cashier.onCashBalanceUpdated -= c;
        Assert.Equal(1, started);
        Assert.Equal(120.5, Cashier.AvailableCashBalance.Value);
        Assert.Equal(3000, Cashier.chipBalance);
        Assert.Equal(150, Cashier.totalCashBalance);
        Assert.Equal(7, Cashier.xp);
        // The balance event passes "cash" as the updated balance's name.
        Assert.Equal("cash", cashUpdate);
    }

    [Fact]
    public void CurrentRoomFollowsTheJoinAndIsClearedWhenTheConnectionIsLost()
    {
        Tests.Client.Reset();
        Assert.True(StartSfsOnline());
        SFS.SwitchRoom(LobbyMain.room, null, null);
        EngineLoop.Run(0.5f);
        // Switching to LobbyMain.room sets currentRoomName to "Lobby" within half a second.
        Assert.Equal("Lobby", SFS.currentRoomName);
        string lost = null;
        Action<string> l = r => lost = r;
        SFS.ConnectionToServerLost += l;
        GameServer.DropConnections();
        EngineLoop.Run(0.5f);
        SFS.ConnectionToServerLost -= l;
        // After the drop, the lost event fires, currentRoom is cleared and connectedToServer turns
        // false.
        Assert.NotNull(lost);
        Assert.Null(SFS.currentRoom);
        Assert.False(SFS.connectedToServer);
    }
}
