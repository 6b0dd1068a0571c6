using System;
using System.Linq;
using Sfs2X.Server;
using Tests;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TournamentTableTests
{
    // Info: the start countdown and add-on; a worse rank turns the arrow down; a break level shows its popup; add-on asks
    // the server; a room switch renames the table; a players list without the user ends the run; a tournament over
    // without winners leaves for the lobby, keeping the tournament for the lobby's login.
    [Fact]
    public void TournamentTableFollowsTheTournamentAndLeavesWithARedirect()
    {
        Client.Start("PokerRoom");
        string start = DateTime.UtcNow.AddSeconds(100).ToString("yyyy-MM-dd HH:mm:ss");
        Client.Run("set UserStatics.username ann", "call GameRoom.StartGame {\"roomName\":\"Tour_11_1\",\"isTournamentTable\":true}", "wait 1",
            "push Info {\"tournamentId\":11,\"startTime\":\"" + start + "\",\"addOnChipsAllowed\":true,\"rebuyAllowed\":true,\"playersName\":[\"ann\"]} Tour_11_1",
            "push Rank {\"tournamentId\":11,\"rank\":5} Tour_11_1", "wait 0.5");
        var t = UnityEngine.Object.FindObjectOfType<TournamentTable>();
        Assert.Equal((11, "Tournament about to start!", true), (t.tournamentId, t.timerPopupWhiteText.text, t.addOnAllowed.Value));
        Assert.Equal((5, 0, "5"), (t.rank, t.rankArrowIndex, t.rankScroll.textComp.text));
        Client.Run("push TournamentCurrentLevelUpdate {\"tournamentId\":11,\"isBreak\":true,\"currentLevel\":3,\"nextLevel\":4,\"currentStake\":\"20/40\",\"nextStake\":\"40/80\",\"secondsLeft\":120} Tour_11_1",
            "reply AddOnChips {\"addOnStatus\":true,\"addedChipCount\":1500}", "call TournamentTable.OnAddOnBtnClick",
            "push RoomSwitch {\"tournamentId\":11,\"previousTable\":\"Tour_11_1\",\"currentTable\":\"Tour_11_2\"} Tour_11_1", "wait 0.5");
        Assert.Equal(("BREAK", "3 - 20/40", 1500.0), (t.currentLevelText1.text, t.timerPopupGoldText.text, (double)t.addOnAmt.Value));
        Assert.Equal("Tour_11_2", t.gameroom.sfsRoomName);
        Client.Run("push PlayersInfo {\"playersName\":[\"bob\"]}", "wait 3.5");
        Assert.Equal((true, "Tough Luck!"), (t.gameroom.quitPrompt.active, t.gameroom.quitPrompt.title.text));
        Client.Run("push TournamentWinner {\"tournamentId\":11}", "wait 0.5", "click Popup.button1");
        Assert.True(EngineLoop.quitRequested);
        Assert.Equal(11, LocalData.Load<TournamentPage.RedirectRequest>("tournamentdata").tournamentId);
        new TournamentPage.RedirectRequest().DeleteFile();
    }

    // The lobby's login opens the kept tournament's page once: the file is deleted.
    [Fact]
    public void LobbyLoginRedirectsToTheKeptTournament()
    {
        Client.Start(GameStatics.lobbyScene);
        new TournamentPage.RedirectRequest { tournamentId = 11 }.SaveFile(true);
        Client.Run("wait 1");
        Assert.Equal(11, GameServer.Requests.Single(r => r.Cmd == "GetTournamentInfo").Params.GetInt("tournamentId"));
        Assert.Null(LocalData.Load<TournamentPage.RedirectRequest>("tournamentdata"));
    }
}
