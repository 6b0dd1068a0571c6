/*
 * Drives the lobby through scripted server replies and checks the top-tournament showcase: the
 * order it cycles in, its empty state after a game filter, and the id its click requests.
 */
using System.Linq;
using Sfs2X.Server;
using Tests;
using Xunit;

[Collection("Engine")]
public class TournamentShowcaseTests
{
    // Recent/Registering cash tournaments the balance affords, biggest buy-in first; the first three rotate; a tap opens the page.
    [Fact]
    public void ShowcaseRotatesAffordableTournamentsAndOpensThePage()
    {
        Client.Start(GameStatics.lobbyScene);
        // With 1000 available, b is live, c costs 5000 and d is virtual money, which leaves f
        // (500), a (100) and e (10).
        Client.Run("reply UserCashierInfo {\"availableAmount\":1000,\"chipsAmount\":100}",
            "reply GetTournamentsList {\"dbResult\":true,\"tournamentId\":[11,12,13,14,15,16],\"tournamentName\":[\"a\",\"b\",\"c\",\"d\",\"e\",\"f\"],\"tournamentStatus\":[\"registering\",\"live\",\"registering\",\"recent\",\"recent\",\"registering\"],"
            + "\"gameName\":[\"texas\",\"texas\",\"texas\",\"texas\",\"badugi\",\"texas\"],\"moneyType\":[\"real_money\",\"real_money\",\"real_money\",\"virtual_money\",\"real_money\",\"real_money\"],"
            + "\"enrolled\":[\"1/9\",\"1/9\",\"1/9\",\"1/9\",\"1/9\",\"1/9\"],\"bettingType\":[\"nl\",\"nl\",\"nl\",\"nl\",\"nl\",\"nl\"],\"buyIn\":[100,250,5000,50,10,500],\"prizePool\":[1,1,1,1,1,1]}", "wait 1", "call Cashier.UpdateInfo", "wait 0.5");
        var top = (TopTournamentItems)Paths.Value("TopTournamentItems");
        var shown = "";
        // Each pass waits half a second, and a name is appended only when it changes, so "faef" is
        // f, a, e, then f again.
        for (int i = 0; i < 12; i++, Client.Run("wait 0.5"))
            if (!shown.EndsWith(top.currentItem.tournamentName.Value)) shown += top.currentItem.tournamentName.Value;
        Assert.Equal("faef", shown);
        Client.Run("call GameSelection.Select 3", "wait 0.2");
        Assert.True(top.noItemsIndicator.activeSelf);
        // Back on selection 0 the current item is f, id 16.
        Client.Run("call GameSelection.Select 0", "wait 0.2", "call TopTournamentItems.OnClick", "wait 0.2");
        Assert.Equal(16, GameServer.Requests.Last(r => r.Cmd == "GetTournamentInfo").Params.GetInt("tournamentId"));
    }
}
