/*
 * Checks the tournament lobby parts against scripted server replies and pushes. It covers My
 * Tournaments rotation and unregistering, the separate tournaments window's connection and quit,
 * and how the lobby launches that window. It also covers the players collection's ranks, tables,
 * sorting and reload timing, the padding of parallel arrays in the info and winner handlers, and
 * registration on the tournament page. Most tests start a scene and reach components through
 * Paths. The handler test builds SFSObjects directly. Players is the shared setup: it sets
 * tournament id 5 and a status, then pushes a GetTournamentPlayer answer.
 */
using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Server;
using Tests;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TournamentLobbyTests
{
    /// <summary>
    /// Resolves a scene path through Paths.Value and casts the result; a wrong T throws
    /// InvalidCastException.
    /// </summary>
    static T Get<T>(string path) => (T)Paths.Value(path);

    [Fact]
    public void MyTournamentsRotatesUpcomingAndUnregisters()
    {
        Client.Start(GameStatics.lobbyScene);
        Client.Run("reply TournamentHistory {\"status\":true,\"currentTourId\":[11,14],\"currentTourName\":[\"Spring\",\"Chip\"],\"currentTourEnrolledPlayerCount\":[12,3],"
            + "\"currentTourMaxAllowedPlayer\":[50,100],\"currentTourBuyIn\":[100,5000],\"currentTourImage1\":[\"\",\"\"],\"currentTourStartTime\":[\"\",\"\"],\"currentTourRegEndTime\":[\"\",\"\"],\"playedTourCount\":12,\"wonTourCount\":3}", "wait 1", "call MyTournaments.panel.Activate", "wait 0.5");
        var my = Get<MyTournaments>("MyTournaments");
        Assert.Equal("Spring", my.upcomingName.Value);
        // Lost is played minus won: 12 − 3 = 9.
        Assert.Equal((3, 9), (my.won.Value, my.lost.Value));
        Client.Run("wait 5");
        // After five more seconds the upcoming slot has moved on to the second current tournament.
        Assert.Equal("Chip", my.upcomingName.Value);
        Client.Run("reply RegisterUnregisterTournament {\"status\":true}", "call MyTournaments.OnUnregisterButtonClick", "click Popup.button1");
        var r = GameServer.Requests.Last(q => q.Cmd == "RegisterUnregisterTournament").Params;
        // The request names the tournament on display after the rotation (14) with status 0, while
        // registering on the page sends status 1.
        Assert.Equal(new[] { 14, 0 }, new[] { r.GetInt("tournamentId"), r.GetInt("status") });
        Assert.StartsWith("Your registration was canceled", Toast.lastMessage);
    }

    // The window is not on SFS: the cashier asks through the connection that joined the lobby room.
    [Fact]
    public void TournamentsWindowConnectsThenQuitsOnLostConnection()
    {
        Client.Start("PokerTournaments");
        Client.Run("reply UserCashierInfo {\"availableAmount\":250.0,\"chipsAmount\":700.0}", "wait 1");
        Assert.True(Get<TournamentLobbyConnection>("TournamentLobbyConnection").connected);
        // The window's connection sits in the Lobby room only, and the list request below is sent
        // in that room.
        Assert.Equal(new[] { "Lobby" }, Get<ServerConnection>("ServerConnection").currentRooms);
        Assert.Contains(GameServer.Requests, q => q.Cmd == "GetTournamentsList" && q.Room == "Lobby");
        Assert.Equal((250.0, 700.0), (Cashier.availableCashBalance, Cashier.chipBalance));
        // After the connection drops, confirming the popup ends the program.
        Client.Run("drop", "wait 0.5", "click Popup.button1");
        Assert.True(EngineLoop.quitRequested);
    }

    // The lobby opens the window as the program with s_5; the host starts itself again as the OS would: scene Redirect, s_5.
    [Fact]
    public void LobbyOpensTheTournamentsWindowThroughTheRedirectScene()
    {
        Client.Start(GameStatics.lobbyScene);
        string url = null;
        // Captures the URL instead of opening it. The finally block puts the opener back even if
        // the call throws, so later tests do not inherit the capture.
        EngineLoop.urlOpener = u => url = u;
        try { Client.Run("call TournamentLobby.OpenTournamentLobby"); }
        finally { EngineLoop.urlOpener = null; }
        // Skip(1) leaves out the first argument, so only the scene and s_5 are compared.
        Assert.Equal(new[] { "Redirect", "s_5" }, Program.ProgramStart(url).ArgumentList.Skip(1));
    }

    // The status order: ranks are shown from Live on, tables until Live.
    [Theory]
    [InlineData(GameStatics.TournamentStatus.RegistrationFull, 0, "t_007")]
    [InlineData(GameStatics.TournamentStatus.Live, 3, "t_007")]
    [InlineData(GameStatics.TournamentStatus.Ended, 3, "")]
    public void PlayerRanksAndTablesFollowTheStatusOrder(GameStatics.TournamentStatus status, int rank, string table)
    {
        // The single player has rank 3 and table t_007. Before Live the rank reads 0; from Live on
        // it reads 3. At Ended the table reads empty.
        var players = Players(status, "{\"tournamentId\":5,\"dbResult\":true,\"userName\":[\"ann\"],\"userAvatar\":[\"a.png\"],\"userChips\":[100],\"userRank\":[3],\"tableName\":[\"t_007\"]}");
        var p = players.GetItem<TournamentPlayerData>(0);
        Assert.Equal((rank, table), (p.rank, p.tableSfsRoomName));
    }

    // The rank sort puts the views in ascending rank (SortedIndexes gives the descending order, each moved to the top).
    [Fact]
    public void PlayersViewSortsByRank()
    {
        var players = Players(GameStatics.TournamentStatus.Live, "{\"tournamentId\":5,\"dbResult\":true,\"userName\":[\"a\",\"b\",\"c\",\"d\"],\"userAvatar\":[\"\",\"\",\"\",\"\"],\"userChips\":[1,2,3,4],\"userRank\":[3,1,4,2],\"tableName\":[\"\",\"\",\"\",\"\"]}");
        var content = Object.FindObjectOfType<TournamentPlayersSorting>().transform;
        // Children without a view or without data are skipped, so only filled rows are compared.
        // Ranks pushed as 3, 1, 4, 2 must come out as 1, 2, 3, 4.
        var ranks = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<UICollectionItemViewBase>())
            .Where(v => v != null && v.data != null).Select(v => ((TournamentPlayerData)v.data).rank);
        Assert.Equal(new[] { 1, 2, 3, 4 }, ranks);
    }

    // A player update waits a second before reloading; a deactivation in that second only delays the reload.
    [Fact]
    public void PlayersReloadAfterAnUpdateInterruptedByADeactivation()
    {
        Players(GameStatics.TournamentStatus.Live, "{\"tournamentId\":5,\"dbResult\":true,\"userName\":[]}");
        Client.Run("push TourPlayerUpdate {\"tournamentId\":5}", "wait 0.5", "call TournamentPlayersCollection.gameObject.SetActive false",
            "call TournamentPlayersCollection.gameObject.SetActive true");
        // The test passes only if a second GetTournamentPlayer request appears, so the reload is
        // delayed by the deactivation but still sent.
        Assert.True(Client.SleepUntil(() => GameServer.Requests.Count(r => r.Cmd == "GetTournamentPlayer") == 2));
    }

    static TournamentPlayersCollection Players(GameStatics.TournamentStatus status, string reply)
    {
        Client.Start(GameStatics.lobbyScene);
        // The wait lets the lobby load before the collection is set. The status goes in by its
        // enum name.
        Client.Run("wait 1", "call TournamentPlayersCollection.UpdateTournamentId 5", "call TournamentPlayersCollection.UpdateTournamentStatus " + status, "push GetTournamentPlayer " + reply, "wait 0.5");
        return Get<TournamentPlayersCollection>("TournamentPlayersCollection");
    }

    // Parallel arrays are padded to the length of the array that starts their group: the blind levels, then the prize ranks.
    [Fact]
    public void InfoAndWinnerArraysArePaddedToTheirGroup()
    {
        var o = new SFSObject();
        // levelNo has three entries, so blind and timeGap are padded to three. ranks has two, so
        // rates and amounts are padded to two.
        o.PutIntArray("levelNo", new[] { 1, 0, 2 });
        o.PutUtfStringArray("blind", new[] { "5/10" });
        o.PutUtfStringArray("ranks", new[] { "1st", "2nd" });
        o.PutDoubleArray("rates", new[] { 60.0 });
        var info = new SFSHandlers.TournamentInfoHandler(o);
        Assert.Equal(new[] { "5/10", "", "" }, info.blind.value);
        Assert.Equal(3, info.timeGap.value.Length);
        // The double 60 comes back as a float, and the missing second rate as 0.
        Assert.Equal(new[] { 60f, 0f }, info.rates.value);
        Assert.Equal(2, info.amounts.value.Length);
        var w = new SFSObject();
        w.PutIntArray("winnerRank", new[] { 1, 2 });
        w.PutUtfStringArray("winnerUser", new[] { "ann" });
        var winners = new SFSHandlers.TournamentWinnerHandler(w);
        // winnerRank has two entries, so the single user is followed by an empty one and prize has
        // length two.
        Assert.Equal(new[] { "ann", "" }, winners.winnerUser.value);
        Assert.Equal(2, winners.prize.value.Length);
    }
}

[Collection("Engine")]
public class TournamentPageTests
{
    [Fact]
    public void PageShowsInfoAndRegistersWithDoubleBuyIn()
    {
        Client.Start(GameStatics.lobbyScene);
        Client.Run("reply GetTournamentInfo {\"detailResult\":true,\"blindResult\":true,\"prizeResult\":true,\"tournamentId\":11,\"tournamentName\":\"Spring\",\"gameName\":\"texas\","
            + "\"tournamentStatus\":\"registering\",\"prizePool\":5000,\"tournamentStartTime\":\"2031-05-01 18:00:00\",\"blindLevel\":[1,2,0,3],\"stake\":[\"5/10\",\"10/20\",\"\",\"20/40\"],"
            + "\"isActive\":[true,true,false,false],\"playerRank\":[\"1st\",\"2nd\"],\"poolPercentage\":[60,40]}", "reply RegisterUnregisterTournament {\"status\":true}",
            "wait 1", "call TournamentPage.OpenPage 11", "wait 0.5");
        var page = (TournamentPage)Paths.Value("TournamentPage");
        Assert.Equal(("Spring", 2.0, 0.0), (page.tournamentName.Value, page.currentLevel.Value, page.nextLevel.Value));
        Assert.True(page.blindTitle.activeSelf && !page.anteTitle.activeSelf);
        // 60% and 40% of the 5000 pool give 3000 and 2000; rounding absorbs floating-point error.
        Assert.Equal(new[] { 3000.0, 2000.0 }, page.prizePoolAmounts.Select(a => System.Math.Round(a)));
        Client.Run("click TournamentPage.registerPromptButton", "set TournamentPage.r_doubleBuyInToggle true", "click TournamentPage.registerButton", "click Popup.button1", "wait 0.5");
        var r = GameServer.Requests.Last(q => q.Cmd == "RegisterUnregisterTournament").Params;
        // Expects tournament 11, status 1 for registering, and 1 for the double buy-in toggled on.
        Assert.Equal(new[] { 11, 1, 1 }, new[] { r.GetInt("tournamentId"), r.GetInt("status"), r.GetInt("isDoubleBuyIn") });
        Assert.False(page.registerPopUp.isActive);
    }
}
