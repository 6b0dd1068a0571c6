/*
 * Runs the lobby's tournament list against scripted server answers. Each test starts the lobby
 * scene and answers its GetTournamentsList request with the same five tournaments. The cancelled
 * one is expected to be left out, so four rows remain. Row and Shown map those rows to scene items
 * in list order. Later lists and update pushes check reloads and the kept selection, while the
 * filter tests set PC or mobile filter fields, apply them and compare which rows stay active.
 */
using System.Linq;
using Sfs2X.Server;
using Tests;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TournamentListTests
{
    /// <summary>
    /// Five tournaments in parallel arrays. The filter tests rely on the buy-ins, the prize pools,
    /// the capacities after the slash in enrolled, and the statuses.
    /// </summary>
    const string List = "reply GetTournamentsList {\"dbResult\":true,\"tournamentId\":[11,12,13,14,15],\"tournamentName\":[\"Spring\",\"Night\",\"Old\",\"Chip\",\"Past\"],"
        + "\"startTime\":[\"2031-05-01 18:00:00\",\"2031-05-02 20:00:00\",\"\",\"2031-05-03 21:00:00\",\"2020-01-01 10:00:00\"],"
        + "\"tournamentStatus\":[\"registering\",\"live\",\"cancelled\",\"recent\",\"ended\"],\"gameName\":[\"texas\",\"badugi\",\"texas\",\"seven_stud\",\"texas\"],"
        + "\"moneyType\":[\"real_money\",\"real_money\",\"real_money\",\"virtual_money\",\"virtual_money\"],\"bettingType\":[\"no_limit\",\"pot_limit\",\"x\",\"fixed_limit\",\"no_limit\"],"
        + "\"enrolled\":[\"12/50\",\"40/40\",\"0/10\",\"3/100\",\"8/8\"],\"buyIn\":[100,250,10,5000,20],\"prizePool\":[5000,10000,100,400000,300]}";

    static T Get<T>(string path) => (T)Paths.Value(path);
    /// <summary>
    /// Row i is scene item TournamentItem#(i+3), so Row(1) is #4, which the first test clicks and
    /// then finds selected.
    /// </summary>
    static TournamentItem Row(int i) => Get<TournamentItem>("TournamentItem#" + (i + 3));
    static bool[] Shown() => Enumerable.Range(0, 4).Select(i => Row(i).gameObject.activeSelf).ToArray();

    static void StartList()
    {
        Client.Start(GameStatics.lobbyScene);
        Client.Run(List, "wait 1");
    }

    [Fact]
    public void ListLoadsOnRoomJoinAndReloadsAfterPushes()
    {
        StartList();
        var list = Get<TournamentCollection>("TournamentCollection").list.Cast<TournamentItemData>().ToList();
        Assert.Equal(new[] { 11, 12, 14, 15 }, list.Select(t => t.id));
        // The capacity is the part of enrolled after the slash: "3/100" gives 100 for the third
        // listed row, tournament 14.
        Assert.Equal(100, list[2].maxPlayersCount);
        Assert.Equal("PL", Row(1).limitShort.Value);
        Assert.Equal(GameStatics.TournamentStatus.Live, Row(1).statusObjects.Value);
        Client.Run("push TournamentUpdate {}", "push TourPlayerUpdate {}", "wait 1", "click TournamentItem#4.button");
        // Both pushes inside one wait lead to one more request, so the count is two including the
        // first load.
        Assert.Equal(2, GameServer.Requests.Count(r => r.Cmd == "GetTournamentsList"));
        Assert.True(Row(1).isSelected.Value);
    }

    // A reload keeps the selection on the new row of the same tournament, so its page stays; without that row it resets.
    [Fact]
    public void ReloadKeepsTheSelectedTournamentsPage()
    {
        StartList();
        // The GetTournamentInfo answer lets the click on the first row open its page. The next
        // list differs only in one enrolled count and answers the reload.
        Client.Run("reply GetTournamentInfo {\"detailResult\":true,\"tournamentId\":11,\"tournamentName\":\"Spring\"}", "click TournamentItem#3.button", "wait 0.5",
            List.Replace("12/50", "13/50"), "push TourPlayerUpdate {\"tournamentId\":11}", "wait 1");
        var page = Get<TournamentPage>("TournamentPage");
        Assert.Equal(11, page.tournamentId);
        Assert.True(Row(0).isSelected.Value);
        // Replacing the leading id turns 11 into 16. The reloaded list then has no row for the
        // open tournament, and the page falls back to id 0.
        Client.Run(List.Replace("[11,", "[16,"), "push TournamentUpdate {}", "wait 1");
        Assert.Equal(0, page.tournamentId);
    }

    [Fact]
    public void FiltersHideRowsOutsideTheSelection()
    {
        StartList();
        Client.Run("set TournamentFilterListMobile.enabled false", "set TournamentFilterGridMobile.enabled false",
            "set TournamentFilterListPC.minBuyInField 300", "set TournamentFilterListPC.maxBuyInField 200", "click TournamentFilterListPC.applyFilterButton");
        Assert.Equal("Max buy-in should less than min buy-in", Toast.lastMessage);
        Client.Run("set TournamentFilterListPC.minBuyInField 100", "click TournamentFilterListPC.applyFilterButton");
        // The maximum of 200 is kept from before. In the range 100 to 200 only the buy-in of 100
        // fits, so 250, 5000 and 20 are hidden.
        Assert.Equal(new[] { true, false, false, false }, Shown());
        Client.Run("click TournamentFilterListPC.resetFilterButton", "set TournamentFilterListPC.enabled false", "set TournamentFilterListMobile.enabled true", "call MoneyTypeSelection.Select 2");
        Assert.Equal(new[] { false, false, true, true }, Shown());
        Client.Run("set TournamentFilterListMobile.enabled false", "set TournamentFilterGridMobile.enabled true", "call TournamentStatusSelection.Select 6");
        Assert.Equal(new[] { false, true, false, false }, Shown());
    }

    // PC ranges: both bounds inclusive, equal bounds switch a range off, players are compared with the capacity; a start
    // window "after N minutes" leaves out what started before.
    [Theory]
    [InlineData("minBuyInField 100", "maxBuyInField 250", "1100")]
    [InlineData("minBuyInField 100", "maxBuyInField 100", "1111")]
    [InlineData("minPrizePoolField 300", "maxPrizePoolField 5000", "1001")]
    [InlineData("minPlayersField 40", "maxPlayersField 50", "1100")]
    [InlineData("minutesInToggle false", "minutesField 10", "1110")]
    public void PCFilterRanges(string a, string b, string shown)
    {
        StartList();
        // One digit of shown per row, 1 meaning visible. The capacities are 50, 40, 100 and 8, so
        // players 40 to 50 keeps the first two rows, although their enrolled counts are 12 and 40.
        Client.Run("set TournamentFilterListMobile.enabled false", "set TournamentFilterGridMobile.enabled false",
            "set TournamentFilterListPC." + a, "set TournamentFilterListPC." + b, "click TournamentFilterListPC.applyFilterButton");
        Assert.Equal(shown.Select(c => c == '1'), Shown());
    }
}
