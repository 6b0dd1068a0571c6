/*
 * Tests of the lobby's table options screen, each run against a scripted server. Lobby starts the
 * lobby scene and queues a canned answer for every option-list command, including the Tables
 * reply. It then appends the test's own script lines, so each test starts from the same dropdowns
 * and the same three tables. Assertions read the requests the client sent, with Last picking the
 * newest of a command. They also read the screen itself, UserStatics.TablePrefs,
 * GameRoomsManager.pendingRequests, Toast and Popup. The xunit Engine collection keeps these tests
 * from running in parallel with others in that collection.
 */
using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Server;
using UnityEngine;
using UnityEngine.UI;
using Tests;
using Xunit;

// The table options screen of the lobby: option lists, table list and its filters, quick join, private table, rejoin.
[Collection("Engine")]
public class TableOptionsTests
{
    /// <summary>
    /// The arrays are parallel, one entry per table. T12 holds 6 of its 6 players, which is the row
    /// a full-table filter removes. Only "Tiger 2" contains "tig". The third table's "Fixed" limit
    /// shows as "FL" in the list.
    /// </summary>
    const string Tables = "reply GetGameTables {\"dbResult\":true,\"gameTableIds\":[11,12,13],\"tableNames\":[\"T11\",\"T12\",\"T13\"],\"tableDisplayNames\":[\"Dragon 1\",\"Tiger 2\",\"Dragon 3\"],"
        + "\"stakes\":[\"5/10\",\"25/50\",\"5/10\"],\"limits\":[\"No Limit\",\"Pot Limit\",\"Fixed\"],\"speeds\":[\"Normal\",\"Turbo\",\"Normal\"],\"minBuyIn\":[100.0,500.0,100.0],\"totalJoinPlayers\":[3,6,1],\"maxPlayers\":[6,6,9],\"cardTypes\":[0,0,0]}";

    /// <summary>
    /// FindObjectsOfType(true) also returns inactive objects, so components on hidden panels are
    /// found too. Indexing past the result throws.
    /// </summary>
    static T Get<T>(int n = 0) where T : Component => Object.FindObjectsOfType<T>(true)[n];
    /// <summary>
    /// Enumerable.Last with a predicate throws when no request of that command was sent, so a
    /// missing request fails the test there.
    /// </summary>
    static ISFSObject Last(string cmd) => GameServer.Requests.Last(r => r.Cmd == cmd).Params;
    static string[] Texts(Dropdown d) => d.options.Select(o => o.text).ToArray();

    // The lobby after its login, the option lists answered (limits pushed: game names and limits share one command).
    static Lobby_TableOptions Lobby(params string[] lines)
    {
        Client.Start(GameStatics.lobbyScene);
        // The test's own lines come after the final "wait 1", which follows the pot push, so they
        // act on dropdowns that are already filled.
        Client.Run(new[] { "set UserStatics.id 5", Tables,
            "reply GetGameNameOrPotType {\"type\":\"game\",\"dbResult\":true,\"ids\":[1,2,3],\"names\":[\"texas\",\"badugi\",\"sevenStud\"],\"detailedNames\":[\"Texas Holdem\",\"Badugi\",\"Seven Stud\"]}",
            "reply GetAllServers {\"dbResult\":true,\"serverIds\":[1,2],\"serverNames\":[\"Asia\",\"Europe\"]}",
            "reply GetAllStadiums {\"dbResult\":true,\"stadiumsId\":[4,5],\"stadiumsNames\":[\"Dragon\",\"Tiger\"]}",
            "reply GetGameSpeed {\"dbResult\":true,\"speedIds\":[1,2],\"speeds\":[\"Normal\",\"Turbo\"]}",
            "reply GetStakes {\"dbResult\":true,\"stakeIds\":[7,8],\"smallBlinds\":[\"5.00\",\"25.00\"],\"bigBlinds\":[\"10.00\",\"50.00\"],\"minBuyIn\":[\"100.00\",\"500.00\"],\"maxBuyIn\":[\"1000.00\",\"5000.00\"]}",
            "reply GetMaxPlayers {\"dbResult\":true,\"maxPlayersIds\":[1,2],\"maxPlayers\":[6,9]}", "wait 2",
            "push GetGameNameOrPotType {\"type\":\"pot\",\"dbResult\":true,\"ids\":[1,2],\"detailedNames\":[\"No Limit\",\"Pot Limit\"]}", "wait 1" }.Concat(lines).ToArray());
        // Returns the first screen found, whether active or not.
        return Get<Lobby_TableOptions>();
    }

    [Fact]
    public void OptionListsFillTheDropdownsThenTheTablesAreAskedFor()
    {
        var o = Lobby("set Lobby_TableOptions.stakesSliderRWO 2");
        var sent = GameServer.Requests.Select(r => r.Cmd).ToList();
        // The screen sends the game list request before the pot list request.
        Assert.Equal(new[] { "game", "pot" }, GameServer.Requests.Where(r => r.Cmd == "GetGameNameOrPotType").Select(r => r.Params.GetUtfString("type")));
        // Before any server is chosen, the stadium request goes out with serverId 0.
        Assert.Equal(0, Last("GetAllStadiums").GetInt("serverId"));
        Assert.Equal("normal", Last("GetStakes").GetUtfString("stakeType"));
        // The table list is asked for only after the last option list has been requested.
        Assert.True(sent.IndexOf("GetGameTables") > sent.IndexOf("GetMaxPlayers"));
        // The detailed names are upper-cased, with ALL GAMES placed before them and TOURNAMENTS
        // after.
        Assert.Equal(new[] { "ALL GAMES", "TEXAS HOLDEM", "BADUGI", "SEVEN STUD", "TOURNAMENTS" }, Texts(o.gamesNameDropdown));
        // "All" is put before the server's stadium names, so stadium dropdown index 0 means no
        // stadium.
        Assert.Equal(new[] { "All", "Dragon", "Tiger" }, Texts(o.stadium_DD_RW));
        Assert.Equal(new[] { "NO LIMIT", "POT LIMIT" }, Texts(o.limits_DD_RWC));
        // This dropdown's entries are fixed; none of the replies carry them.
        Assert.Equal(new[] { "3 CARDS", "4 CARDS" }, Texts(o.cards_DD_RWC));
        // The buttons end up in alphabetical order, unlike the server's texas, badugi, sevenStud
        // order.
        Assert.Equal(new[] { "badugi", "sevenStud", "texas" }, o.tableButtons.Select(b => b.name));
        Assert.Equal("500/5000", o.buyInsTextRWO.text);
        Assert.Equal("5/10", o.blindsTextRWC.text);
        // Rows keep the server's order.
        Assert.Equal(new[] { "Dragon 1", "Tiger 2", "Dragon 3" }, o.tablesList.items.Select(i => i.GetComponent<TableListItem>().displayName.Value));
    }

    [Fact]
    public void TableListFollowsTheFiltersAndARowJoinsItsTable()
    {
        // Games index 1 is TEXAS HOLDEM, money index 2 gives real_money, and stakes index 2 gives
        // stake id 8. The click then hits the third row.
        var o = Lobby("call Lobby_TableOptions.OpenListView", "set Lobby_TableOptions.gamesNameDropdown 1", "set Lobby_TableOptions.money_DD_LW 2",
            "set Lobby_TableOptions.stakes_DD_LW 2", "wait 1", "click TableListItem#3.button");
        Assert.Equal("texas", Last("GetGameTables").GetUtfString("gameName"));
        Assert.Equal("real_money", Last("GetGameTables").GetUtfString("moneyType"));
        Assert.Equal(8, Last("GetGameTables").GetInt("stakeId"));
        // A "Fixed" limit is shown abbreviated in the row.
        Assert.Equal("FL", o.tablesList.items[2].GetComponent<TableListItem>().limit.Value);
        // Joining from a row stores the filtered stake in the table preferences.
        Assert.Equal(8, UserStatics.TablePrefs.stakeId);
        // The join is queued under the table's tableNames entry "T13", not its display name
        // "Dragon 3".
        Assert.Equal("T13", Assert.Single(GameRoomsManager.pendingRequests).roomName);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void QuickJoinAsksForARoomThenItsTable(bool found)
    {
        // The reply is queued before the click so the quick-join request finds its answer within
        // the same run. Slider position 1 gives stake id 7, and the three dropdowns give ids 2, 2
        // and 1.
        Lobby("call Lobby_TableOptions.OnTableRightClick", "call Lobby_TableOptions.OnTableLeftClick", "set Lobby_TableOptions.cashGamesViewToggle true",
            "set Lobby_TableOptions.stakesSliderRWO 1", "set Lobby_TableOptions.limits_DD_RWO 2", "set Lobby_TableOptions.maxPlayers_DD_RWO 2", "set Lobby_TableOptions.speed_DD_RWO 1",
            "reply GetRoomNameToJoin {\"dbResult\":" + (found ? "true" : "false") + ",\"tableName\":\"T21\"}", "call Lobby_TableOptions.OnInteractionPanelClicked", "wait 1");
        var req = Last("GetRoomNameToJoin");
        Assert.Equal("texas", req.GetUtfString("gameName"));
        Assert.Equal("real_money", req.GetUtfString("moneyType"));
        // Each dropdown value equals the id here because the server ids run 1, 2. The slider's 1
        // maps to stake id 7 instead.
        Assert.Equal(new[] { 7, 2, 2, 1 }, new[] { "stakeId", "potTypeId", "maxPlayerId", "gameSpeedId" }.Select(req.GetInt));
        // A refused quick join queues nothing.
        Assert.Equal(found ? "T21" : null, GameRoomsManager.pendingRequests.SingleOrDefault()?.roomName);
        // Get finds the popup even while it is hidden, so the success case reads its empty
        // message.
        Assert.Equal(found ? "" : Localization.CommonStrings.errorMessage, Get<Popup>().message.text);
        // The chosen ids are saved to the preferences on success. Those saved ids are the same
        // numbers the request sent.
        if (found) Assert.Equal(new[] { 7, 2, 2, 1 }, new[] { UserStatics.TablePrefs.stakeId, UserStatics.TablePrefs.gameTypeId, UserStatics.TablePrefs.maxPlayerId, UserStatics.TablePrefs.gameSpeedId });
    }

    [Fact]
    public void ChannelSaveKeepsThePreferredServerAndStadium()
    {
        // Picking server index 2 triggers a new stadium request, and the "wait 1" lets its answer
        // arrive. Stadium index 2 is then "Tiger" (index 0 is "All"), whose id is 5.
        Lobby("set Lobby_TableOptions.server_DD_RW 2", "wait 1", "set Lobby_TableOptions.stadium_DD_RW 2", "call Lobby_TableOptions.OnChannelSaveButtonClick");
        Assert.Equal(2, Last("GetAllStadiums").GetInt("serverId"));
        Assert.Equal((2, 5), (UserStatics.TablePrefs.preferredServerId, UserStatics.TablePrefs.preferredStadiumId));
        Assert.Equal("Channel Prefrences Updated", Toast.lastMessage);
    }

    [Theory]
    [InlineData(0, 1, "Fri", "selectGameFirst")]
    [InlineData(3, 0, "Fri", "selectMoneyType")]
    [InlineData(3, 1, "", "enterName")]
    [InlineData(3, 1, "Fri", null)]
    [InlineData(4, 1, "Fri", "")]
    public void CreatePrivateTableNeedsAGameMoneyTypeAndName(int game, int money, string name, string toast)
    {
        Lobby("call Lobby_TableOptions.OpenListView", "set Lobby_TableOptions.gamesNameDropdown " + game, "set Lobby_TableOptions.money_DD_LW " + money,
            "set Toast.lastMessage \"\"", "call Lobby_TableOptions.OpenCreatePanel", "set Lobby_TableOptions.roomNameInputField " + (name == "" ? "\"\"" : name),
            "set Lobby_TableOptions.cards_DD_RWC 1", "set Lobby_TableOptions.limits_DD_RWC 1", "reply PrivateTableCreation {\"tableName\":\"PR_77\"}");
        var o = Get<Lobby_TableOptions>();
        // selectGameFirst and selectMoneyType already appear when the panel opens, so the click is
        // skipped for them. enterName appears only on the click, because the name is set after the
        // panel opens.
        if (Toast.lastMessage == "") Client.Run("call Lobby_TableOptions.OnCreateTableButtonClicked");
        Assert.Equal(toast ?? "", Toast.lastMessage);
        Assert.Equal(toast == null, GameServer.Requests.Any(r => r.Cmd == "PrivateTableCreation"));
        // Whether creation is refused or answered, the loading text does not remain at "Creating
        // Table...".
        Assert.NotEqual("Creating Table...", o.loadingIndicator.messageText.text);
        if (toast != null) return;
        // The title is built from the chosen game's detailed name, upper-cased.
        Assert.Equal("CREATE SEVEN STUD TABLE", o.createPanelTitleText.text);
        // 3 is Seven Stud's game id, 4 comes from "4 CARDS", and 2 is POT LIMIT's id.
        Assert.Equal(new[] { 3, 4, 2, 1 }, new[] { "gameId", "cardType", "gameTypeId", "maxPlayer" }.Select(Last("PrivateTableCreation").GetInt));
        // The created table is joined as a private table.
        Assert.True(Assert.Single(GameRoomsManager.pendingRequests).isPrivateTable);
    }

    // JoinLastTable asks at 1 s, the table options screen (if still unanswered) at 2 s (a run ends a second later); "PR" at
    // the start means private.
    [Theory]
    [InlineData("PR_77", 0.5, "Continue Last Session?", "button1", true)]
    [InlineData("T30", 1.5, "contLastSession", "button1", false)]
    [InlineData("T30", 1.5, "contLastSession", "button2", null)]
    public void RejoinTheLastTable(string table, double wait, string title, string button, bool? isPrivate)
    {
        Client.Start(GameStatics.lobbyScene);
        // No option lists are answered here; only the last table is set. A 0.5 s wait ends about
        // 1.5 s in, between the two asks; a 1.5 s wait ends about 2.5 s in, after both, so the
        // screen's popup is the one read.
        Client.Run("set UserStatics.lastTableOfLastSession " + table, "wait " + wait);
        Assert.Equal(title, Get<Popup>().title.text);
        // button1 accepts and queues the join; button2 declines, so no request for the table
        // exists and the lookup gives null.
        Client.Run("click Popup." + button, "wait 1");
        Assert.Equal(isPrivate, GameRoomsManager.pendingRequests.SingleOrDefault(r => r.roomName == table)?.isPrivateTable);
        // The stored last table is cleared whichever button is pressed.
        Assert.Equal("", UserStatics.lastTableOfLastSession);
    }

    // Rules of the list: full tables hidden on demand; a search of 3 letters or more keeps the names holding it.
    [Theory]
    [InlineData(false, "", "Dragon 1,Tiger 2,Dragon 3", null)]
    [InlineData(true, "", "Dragon 1,Dragon 3", null)]
    [InlineData(false, "tig", "Tiger 2", null)]
    [InlineData(true, "tig", "", null)]
    [InlineData(false, "ti", "Dragon 1,Tiger 2,Dragon 3", "Need 3 letter minimum")]
    public void TableListFilters(bool hideFull, string search, string shown, string toast)
    {
        // With no search, an empty script line is passed in place of a set command.
        var o = Lobby("set Lobby_TableOptions.hideFullTablesToggle " + hideFull, "set Toast.lastMessage \"\"", search == "" ? "" : "set Lobby_TableOptions.searchTableField " + search);
        // Filtering deactivates rows instead of removing them, so only active rows are counted.
        Assert.Equal(shown, string.Join(",", o.tablesList.items.Where(i => i.activeSelf).Select(i => i.GetComponent<TableListItem>().displayName.Value)));
        Assert.Equal(toast ?? "", Toast.lastMessage);
    }

    // No tables for a changed filter: a popup, and that dropdown goes back to its last value (asked for again).
    [Fact]
    public void TableListFilterWithoutTablesGoesBack()
    {
        // The failing reply is queued after the lobby is ready, so it answers the request that the
        // speed change triggers.
        var o = Lobby("reply GetGameTables {\"dbResult\":false}", "set Lobby_TableOptions.speed_DD_LW 2", "wait 1");
        Assert.Equal(0, o.speed_DD_LW.value);
        // Skip(1) drops the first request from Lobby. What remains is the changed speed 2, then
        // the restored 0.
        Assert.Equal(new[] { 2, 0 }, GameServer.Requests.Where(r => r.Cmd == "GetGameTables").Skip(1).Select(r => r.Params.GetInt("gameSpeedId")));
        Assert.Equal("noTablesFound", Get<Popup>().message.text);
    }
}
