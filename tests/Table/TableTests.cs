using System.Collections.Generic;
using System.Linq;
using Sfs2X.Server;
using Tests;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TableTests
{
    const string Info = "push Info {\"tableDisplayName\":\"Table 1\",\"moneyType\":\"virtual_money\",\"playersName\":[\"alice\",\"bob\"],\"playersType\":[true,true],\"playersAvatar\":[\"a\",\"b\"],\"playersAmount\":[\"40\",\"500\"]} T1";

    static T Get<T>() where T : Component => Object.FindObjectOfType<T>();

    static void StartTable(params string[] lines)
    {
        Client.Start("PokerRoom");
        Client.Run("set UserStatics.username alice", "call GameRoom.StartGame {\"roomName\":\"T1\"}", "wait 1", Info, "wait 1");
        Client.Run(lines);
    }

    // The lobby keeps the request for the window it opens, hands it out once, brings an open table's window to the front,
    // polls the windows and drops one that stops answering.
    [Fact]
    public void OpenTableWindowFromTheLobby()
    {
        Client.Start(GameStatics.lobbyScene);
        var window = new GameObject("window").AddComponent<LocalTCPClient>();
        window.port = 61301;
        var got = new List<string>();
        window.ArrayMessageReceived += m => got.Add(string.Join("|", m));
        Client.Run("call GameRoom.RequestGameStart {\"roomName\":\"T1\"}", "call GameRoom.RequestGameStart {\"roomName\":\"T1\"}");
        Assert.Single(GameRoomsManager.pendingRequests);
        window.SendArray("GRM", "8");
        EngineLoop.RunUntil(() => got.Any(m => m.StartsWith("GRM|2")), 5);
        Assert.Equal("T1", TableRequestData.FromJson(got.First(m => m.StartsWith("GRM|2")).Substring(6)).roomName);
        Assert.Empty(GameRoomsManager.pendingRequests);
        window.SendArray("GRM", "4", "T1");
        EngineLoop.RunUntil(() => Get<GameRoomsManager>().openedRooms.Count > 0, 5);
        Client.Run("call GameRoom.RequestGameStart {\"roomName\":\"T1\"}");
        EngineLoop.RunUntil(() => got.Contains("GRM|0"), 5);
        Assert.Empty(GameRoomsManager.pendingRequests);
        Client.Run("wait 5");
        Assert.Contains("GRM|1", got);
        Assert.Empty(Get<GameRoomsManager>().openedRooms);
        Object.Destroy(window.gameObject);
    }

    [Fact]
    public void PlayAtATable()
    {
        StartTable("push TurnStatus {\"whoseTurn\":\"alice\",\"counter\":2,\"bettingTimer\":10,\"currentBet\":\"10\"} T1", "wait 1",
            "call GameTable.mySeat.turnPanel.Check", "call GameTable.mySeat.turnPanel.Call", "call GameTable.mySeat.turnPanel.Call");
        var table = Get<GameTable>();
        Assert.Equal(GameTable.MyState.Player, table.myCurrentState);
        Assert.Equal("bob", table.playersSeats[1].username.Value);
        Assert.Equal("7", table.playersSeats[0].counterTexts[0].text);
        var bets = GameServer.Requests.Where(r => r.Cmd == "PlaceBet").ToList();
        Assert.Single(bets);
        Assert.Equal("call", bets[0].Params.GetUtfString("betType"));
        Assert.Equal("10", bets[0].Params.GetUtfString("betAmt"));
    }

    // Each pot's winners get the server's shares: a split side pot pays both.
    [Fact]
    public void WinnerTakesThePotsShares()
    {
        StartTable("push BettingRoundOver {\"roundPots\":[30.5,20.5],\"roundPotsPlayers\":[\"alice,bob\",\"alice,bob\"]} T1",
            "push Winner {\"potWinners\":[\"alice\",\"alice,bob\"],\"awardedPotAmounts\":[\"30.5\",\"10,10.5\"]} T1", "wait 1");
        var seats = Get<GameTable>().playersSeats;
        Assert.Equal(40.5, seats[0].winAmount.Value);
        Assert.Equal(10.5, seats[1].winAmount.Value);
        Assert.True(Get<GameTable>().timer.endOfGameReached);
    }

    // Limits are relative to the seat's chips (40 here); a seat already at the maximum can't rebuy.
    [Theory]
    [InlineData(100.5, 500.5, 60.5, 60.5, 400, true)]
    [InlineData(10.5, 90.5, 60.5, 1, -10, false)]
    public void RebuyLimits(double min, double max, double credit, double expectedMin, double expectedMax, bool available)
    {
        StartTable($"reply RebuyInfo {{\"minBalance\":{min},\"maxBalance\":{max},\"rebuyCredit\":{credit}}}", "call GameRoom.rebuy.OnRebuyChipsBtnClick", "wait 1");
        var rebuy = Get<GameRoom>().rebuy;
        Assert.Equal(expectedMin, rebuy.minRebuy.Value);
        Assert.Equal(expectedMax, rebuy.maxRebuy.Value);
        Assert.Equal(available, rebuy.rebuyAvailable.Value);
    }
}
