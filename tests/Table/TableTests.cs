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

    // The lobby keeps the request for the window it opens, hands it out once (then an empty one), brings an open table's window to the front,
    // polls the windows and drops one that stops answering (with no tournament connection).
    [Fact]
    public void OpenTableWindowFromTheLobby()
    {
        Client.Start(GameStatics.lobbyScene);
        Get<GameRoomsManager>().tournaemntGameRoomConnection = null;
        var window = new GameObject("window").AddComponent<LocalTCPClient>();
        window.port = 61301;
        var got = new List<string>();
        window.ArrayMessageReceived += m => got.Add(string.Join("|", m));
        Client.Run("call GameRoom.RequestGameStart {\"roomName\":\"T1\"}", "call GameRoom.RequestGameStart {\"roomName\":\"T1\"}");
        Assert.Single(GameRoomsManager.pendingRequests);
        window.SendArray("GRM", "8");
        Client.SleepUntil(() => got.Any(m => m.StartsWith("GRM|2")));
        Assert.Equal("T1", TableRequestData.FromJson(got.First(m => m.StartsWith("GRM|2")).Substring(6)).roomName);
        Assert.Empty(GameRoomsManager.pendingRequests);
        window.SendArray("GRM", "8");
        Client.SleepUntil(() => got.Count(m => m.StartsWith("GRM|2")) == 2);
        Assert.Null(TableRequestData.FromJson(got.Last(m => m.StartsWith("GRM|2")).Substring(6)).roomName);
        window.SendArray("GRM", "4", "T1");
        Client.SleepUntil(() => Get<GameRoomsManager>().openedRooms.Count > 0);
        Client.Run("call GameRoom.RequestGameStart {\"roomName\":\"T1\"}");
        Client.SleepUntil(() => got.Contains("GRM|0"));
        Assert.Empty(GameRoomsManager.pendingRequests);
        Client.SleepUntil(() => got.Contains("GRM|1") && Get<GameRoomsManager>().openedRooms.Count == 0);
        Assert.Contains("GRM|1", got);
        Assert.Empty(Get<GameRoomsManager>().openedRooms);
        Object.Destroy(window.gameObject);
    }

    // Windows that register on a poll and answer it stay; a window that changes to a room another window shows closes that
    // other window; a left room is dropped.
    [Fact]
    public void RoomChangedAndLeft()
    {
        Client.Start(GameStatics.lobbyScene);
        var rooms = new[] { "T1", "T2" };
        var got = new[] { new List<string>(), new List<string>() };
        var windows = new LocalTCPClient[2];
        for (int i = 0; i < 2; i++)
        {
            int w = i;
            windows[w] = new GameObject("window" + w).AddComponent<LocalTCPClient>();
            windows[w].port = 61301;
            windows[w].ArrayMessageReceived += m => { got[w].Add(string.Join("|", m)); if (m[1] != "1") return; if (got[w].Count(s => s == "GRM|1") == 1) windows[w].SendArray("GRM", "4", rooms[w]); windows[w].SendArray("GRM", "7", rooms[w]); };
            windows[w].Connect();
        }
        var grm = Get<GameRoomsManager>();
        Client.SleepUntil(() => got.All(g => g.Count(s => s == "GRM|1") >= 3));
        Assert.Equal(2, grm.openedRooms.Count);
        rooms[0] = "T2";
        windows[0].SendArray("GRM", "6", "T2");
        Assert.True(Client.SleepUntil(() => got[1].Contains("GRM|9")));
        Assert.DoesNotContain("GRM|9", got[0]);
        Assert.All(grm.openedRooms, r => Assert.Equal("T2", r.sfsRoomName));
        windows[1].SendArray("GRM", "5", "T2");
        Client.SleepUntil(() => grm.openedRooms.Count == 1);
        Assert.Single(grm.openedRooms);
        foreach (var w in windows) Object.Destroy(w.gameObject);
    }

    // A table window without the local link to the lobby still connects and joins.
    [Fact]
    public void JoinWithoutTheLobbyLink()
    {
        Client.Start("PokerRoom");
        Get<GameRoom>().localTcpClient = null;
        Client.Run("set UserStatics.username alice", "call GameRoom.StartGame {\"roomName\":\"T1\"}", "wait 1");
        Assert.True(Get<GameRoom>().roomJoined);
    }

    [Fact]
    public void PlayAtATable()
    {
        // on a device whose culture writes a decimal comma, the amount still goes out with a point
        StartTable();
        Client.RunInCulture("de-DE", "push TurnStatus {\"whoseTurn\":\"alice\",\"counter\":2,\"bettingTimer\":10,\"currentBet\":\"10.5\"} T1", "wait 1",
            "call GameTable.mySeat.turnPanel.Check", "call GameTable.mySeat.turnPanel.Call", "call GameTable.mySeat.turnPanel.Call");
        var table = Get<GameTable>();
        Assert.Equal(GameTable.MyState.Player, table.myCurrentState);
        Assert.Equal("bob", table.playersSeats[1].username.Value);
        Assert.Equal("7", table.playersSeats[0].counterTexts[0].text);
        var bets = GameServer.Requests.Where(r => r.Cmd == "PlaceBet").ToList();
        Assert.Single(bets);
        Assert.Equal("call", bets[0].Params.GetUtfString("betType"));
        Assert.Equal("10.5", bets[0].Params.GetUtfString("betAmt"));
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

    // The lobby's side of a window's local TCP link: what the window reports.
    static List<string> Coordinator()
    {
        var go = new GameObject("lobby");
        go.SetActive(false);
        var server = go.AddComponent<LocalTCPServer>();
        server.port = Get<LocalTCPClient>().port;
        var got = new List<string>();
        server.ArrayMessageReceivedFromClient += (m, i, s) => got.Add(string.Join("|", m));
        go.SetActive(true);
        return got;
    }

    // A private table can't switch; another table's name from the server goes to the lobby as a request to open it.
    [Fact]
    public void SwitchTable()
    {
        StartTable(Info.Replace("Table 1", "PR 12"), "wait 1", "reply GetRoomNameToJoin {\"tableName\":\"T2\"}", "call GameRoom.SwitchTable");
        Assert.Contains("private table", Get<Popup>().message.text);
        var got = Coordinator();
        Client.Run(Info, "wait 1", "call GameRoom.SwitchTable", "wait 1");
        Client.SleepUntil(() => got.Any(m => m.StartsWith("GRM|3")));
        Assert.Equal("T2", TableRequestData.FromJson(got.First(m => m.StartsWith("GRM|3")).Substring(6)).roomName);
        Assert.Single(GameServer.Requests, r => r.Cmd == "GetRoomNameToJoin");
    }

    // Leaving asks first; yes tells the lobby the room is left and closes the window.
    [Fact]
    public void ExitToTheLobby()
    {
        StartTable();
        var got = Coordinator();
        Client.Run("call Application.Quit");
        Assert.False(EngineLoop.quitRequested);
        Client.Run("click GameRoom.quitPrompt.button1");
        Assert.True(EngineLoop.quitRequested);
        EngineLoop.quitRequested = false; // the lobby's process goes on
        Assert.True(Client.SleepUntil(() => got.Contains("GRM|5|T1")));
    }

    [Fact]
    public void LevelUpScreen()
    {
        StartTable("push LevelIncrease {\"userLevel\":\"Level 5\",\"cashItem\":0,\"chipItem\":500,\"goldItem\":2,\"ticketItem\":0} T1", "wait 1");
        var room = Get<GameRoom>();
        Assert.True(room.levelUpScreen.activeSelf);
        Assert.Equal("Level 5", room.XpText.text);
        Assert.Equal("500", room.ChipsBonusValText.text);
        Assert.True(room.ChipsBonusValText.gameObject.activeInHierarchy);
        Assert.False(room.CashBonusValText.gameObject.activeInHierarchy);
    }

    // End checks or calls, Delete folds and stands up; W sends the first saved chat line, which a new window reads again.
    [Fact]
    public void KeyboardAndChatShortcuts()
    {
        const string turn = "push TurnStatus {\"whoseTurn\":\"alice\",\"bettingTimer\":10,\"currentBet\":\"10\"} T1";
        StartTable("set GameplayShortcuts.chatMsgsField[0] Well played", "call GameplayShortcuts.SaveChatMsgs", "key W",
            turn, "wait 1", "key End", turn, "wait 1", "key Delete");
        Assert.Equal("alice: Well played", Get<SFSChatBox>().chatText.text);
        Assert.Equal(new[] { "call", "fold" }, GameServer.Requests.Where(r => r.Cmd == "PlaceBet").Select(r => r.Params.GetUtfString("betType")));
        Assert.Single(GameServer.Requests, r => r.Cmd == "SitOutNextHand");
        Client.Run("load PokerRoom", "wait 1");
        Assert.Equal("Well played", Get<GameplayShortcuts>().chatMsgsField[0].text);
    }

    // The old rebuy panel: the buy-in follows the slider from the table's minimum (within 4 big blinds while a hand runs);
    // opened a second time, one click sends one Rebuy; a refused Rebuy closes the panel, while a refused RebuyChips keeps
    // the rebuy screen open with an error popup.
    [Fact]
    public void RebuyPanel()
    {
        StartTable(Info.Replace("\"moneyType", "\"minBuyIn\":\"100\",\"maxBuyIn\":\"1000\",\"bigBlind\":\"10\",\"moneyType"), "wait 1",
            "set Cashier.chipBalance 700", "call GameRoom.rebuy.Open", "click GameRoom.rebuy.closeBtn", "call GameRoom.rebuy.Open",
            "set GameRoom.rebuy.slider.targetSlider 0.5",
            "reply Rebuy {\"status\":false,\"message\":\"refused\"}", "click GameRoom.rebuy.rebuyButton");
        var rebuy = Get<GameRoom>().rebuy;
        Assert.Equal("$ 120.00", rebuy.sliderValueText.text);
        Assert.Equal(120, GameServer.Requests.Single(r => r.Cmd == "Rebuy").Params.GetDouble("buyInAmount"));
        Client.Run("wait 1");
        Assert.False(rebuy.gameObject.activeSelf);
        Assert.Null(Get<Popup>());
        Client.Run("call GameRoom.rebuy.OnRebuyChipsBtnClick", "reply RebuyChips {\"rebuyStatus\":false,\"message\":\"refused\"}",
            "call GameRoom.rebuy.RebuyRequest 300", "wait 1");
        Assert.True(rebuy.rebuyChipsScreen.activeSelf);
        Assert.Equal(Localization.CommonStrings.errorMessage, Get<Popup>().message.text);
    }

    // The rebuy screen lists the unused items of the table's money type, keeps the amount within the cashier balance;
    // free chips show the server's offer; a used item refreshes the balance.
    [Fact]
    public void RebuyFreeChipsAndItems()
    {
        StartTable("reply UserCashierInfo {\"chipsAmount\":300.0}", "reply RebuyInfo {\"minBalance\":100.0,\"maxBalance\":500.0}",
            "reply GetMyItems {\"itemId\":[5,6,8],\"purchaseId\":[50,60,80],\"itemType\":[\"chip\",\"cash\",\"chip\"],\"itemConsumeStatus\":[false,false,true]}",
            "call GameRoom.rebuy.OnRebuyChipsBtnClick", "wait 1", "set GameRoom.rebuy.rebuySlider 350", "click GameRoom.rebuy.rebuyBtn",
            "reply GetFreeChips {\"refilledChips\":\"1000\",\"remainingAttempts\":2}", "call GameRoom.rebuy.TryGetFreeChips",
            "reply ConsumeItemFromInventory {\"status\":true}", "call GameRoom.rebuy.ConsumeItem GameRoom.rebuy.myItems.items[0]", "wait 1");
        var rebuy = Get<GameRoom>().rebuy;
        Assert.Equal(50, Assert.Single(rebuy.myItems.items).GetComponent<ShopItem>().purchaseId);
        Assert.Equal("300", GameServer.Requests.Single(r => r.Cmd == "RebuyChips").Params.GetUtfString("amount"));
        Assert.True(rebuy.freeChipsScreen.activeSelf);
        Assert.Equal("1,000", rebuy.amountText.text);
        Assert.Equal(5, GameServer.Requests.Single(r => r.Cmd == "ConsumeItemFromInventory").Params.GetInt("itemId"));
        Assert.Equal(2, GameServer.Requests.Count(r => r.Cmd == "UserCashierInfo"));
    }

    // The jackpot amount shown follows JackpotUpdate; a hit plays over the winners' seats (the first hit too).
    [Fact]
    public void JackpotUpdateAndHit()
    {
        StartTable("push JackpotUpdate {\"jackpotAmount\":12500.5} T1", "wait 2", "push JackpotHit {\"jackpotWinners\":[\"bob\"],\"jackpotAmountWon\":2000.0} T1", "wait 1");
        var jackpot = Get<GameRoom_Jackpot>();
        Assert.Equal("12,500.5", jackpot.jackpotAmountTextEffect.textComp.text);
        Assert.True(jackpot.hitAnim.gameObject.activeSelf);
        Assert.Equal(new[] { Get<GameTable>().playersSeats[1].transform }, jackpot.hitAnim.players);
        Assert.Equal(new[] { 2000.0 }, jackpot.hitAnim.playersAmount);
    }

    [Fact]
    public void Observers()
    {
        StartTable("push ObserverCount {\"observerCount\":2,\"observerNames\":[\"dave\",\"erin\"]} T1", "wait 1");
        var observers = Get<GameRoom_Observers>();
        Assert.Equal(2, observers.observersCount.Value);
        Assert.True(observers.observersIndicator.activeSelf);
        Assert.Equal("erin", observers.observersUIList.items[1].GetComponent<ObserverItem>().username.Value);
    }

    // Friends come from GetFriends; inviting with none selected only tells to select, else the selected are invited.
    [Fact]
    public void InviteFriends()
    {
        StartTable("set UserStatics.isGuest false", "call GameRoom_Invite.OnIvitePanelOpen", "wait 1",
            "push GetFriends {\"requestId\":[1,2],\"reqValidityStatus\":[true,true],\"friendId\":[8,9],\"friendName\":[\"frank\",\"gina\"],\"friendAvatar\":[\"f\",\"g\"],"
            + "\"friendLevel\":[\"1\",\"2\"],\"friendOnlineStatus\":[true,false],\"friendNationality\":[\"DE\",\"IT\"],\"requestStatus\":[1,1],\"sinceDate\":[\"2024-01-01\",\"2024-01-02\"],\"friendCurrentGame\":[\"\",\"\"]} T1", "wait 1", "click GameRoom_Invite.inviteBtn");
        Assert.Equal("Select friends", Toast.lastMessage);
        Assert.DoesNotContain(GameServer.Requests, r => r.Cmd == "FriendInviteToTable");
        Client.Run("set FriendItem#2.selectionToggle true", "click GameRoom_Invite.inviteBtn");
        Assert.Equal("gina,", GameServer.Requests.Single(r => r.Cmd == "FriendInviteToTable").Params.GetUtfString("toUsers"));
    }
}
