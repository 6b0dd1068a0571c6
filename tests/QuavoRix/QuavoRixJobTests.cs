/*
 * Exercises the QuavoRix client scenes end to end: each test starts a scene with Client.Start,
 * feeds it script lines through Client.Run, then asserts on scene objects and on the requests that
 * GameServer.Requests recorded. Push lines send a server message to the room named by their last
 * word, reply lines give the answer to a request, and wait lines let frames run. Lobby and Room
 * build the shared starting state: Lobby logs alice in as a non-guest with 5000 cash and pushes
 * the room list, and Room also joins qr1 and pushes its RoomInfo. The static helpers at the end
 * (Out, End) read ball machines and build session end times.
 */
using System.Linq;
using JalraVo;
using QuavoRix;
using Sfs2X.Server;
using Tests;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test shares the "Engine" collection, so xUnit runs them one at a time; they all use the
/// static engine, server and user state that each Client.Start resets.
/// </summary>
[Collection("Engine")]
public class QuavoRixJobTests
{
    /// <summary>
    /// Room list pushed to the Lobby room; the arrays run in parallel, one entry per room: qr1 is
    /// the real_money "Cash" room with buy-in 1000, and qr2 is the virtual_money "Chip" room with
    /// buy-in 500.
    /// </summary>
    const string Rooms = "push QuavorixGameRooms {\"roomName\":[\"qr1\",\"qr2\"],\"roomDisplayName\":[\"Cash\",\"Chip\"],\"gameType\":[0,1],\"moneyType\":[\"real_money\",\"virtual_money\"],\"gameLogo\":[\"a\",\"b\"],\"buyIn\":[\"1000\",\"500\"],\"maxPlayers\":[50,50],\"locked\":[false,false],\"sessionEndTime\":[\"2030-01-01 12:05:00\",\"2030-01-01 12:10:00\"],\"sessionTime\":[300,300]} Lobby";
    /// <summary>
    /// RoomInfo for qr1: unit bet 1000 times maxUnitBetMul 5 gives the 5000 per-category cap the
    /// tests assert; rangeFRate is 0, and the tests expect the RangeF option to be blocked.
    /// </summary>
    const string RoomInfo = "push RoomInfo {\"moneyType\":\"real_money\",\"roomDisplayName\":\"Cash\",\"unitBetAmt\":\"1000\",\"maxUnitBetMul\":5,\"stageNo\":120,\"sessionEndTime\":\"2030-01-01 12:05:00\",\"bettingPreclosureSeconds\":30,\"betAllowed\":true,\"eoRate\":\"1.95\",\"hlRate\":\"1.95\",\"rangeARate\":\"5\",\"rangeFRate\":\"0\",\"eoPowerRate\":\"1.95\",\"hlPowerRate\":\"1.95\"} qr1";

    /// <summary>
    /// FindObjectOfType skips inactive objects, so a test that must see a hidden object calls the
    /// overload with true instead.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// Sets the user statics before the first wait so the lobby reads them when it starts; the
    /// first wait lets the lobby join its room before Rooms is pushed there, and the second lets
    /// the list be built.
    /// </summary>
    static void Lobby()
    {
        Client.Start("QuavoRixLobby");
        Client.Run("set UserStatics.isGuest false", "set UserStatics.username alice", "set Cashier.availableCashBalance 5000",
            "wait 1", Rooms, "wait 1");
    }

    /// <summary>
    /// Clicks join on the first row (qr1), waits for the room scene, then pushes RoomInfo to qr1 so
    /// the betting panel has its limits.
    /// </summary>
    static void Room()
    {
        Lobby();
        Client.Run("click UICollectionViewBase.items[0].view.joinButton", "wait 1", RoomInfo, "wait 1");
    }

    [Fact]
    public void LobbyJoinsLobbyRoomAndFiltersTheRoomListByMoneyType()
    {
        // Only the first row, qr1, stays active: that list keeps just the real_money room.
        Lobby();
        Assert.Contains("Lobby", Find<ServerConnection>().currentRooms);
        var view = Find<GamesListCollection>().GetComponent<UICollectionViewBase>();
        Assert.Equal(new[] { true, false }, view.items.Select(i => i.view.gameObject.activeSelf));
    }

    // The second room list shows every room on arrival; its chip switch turns all off and hides the cash room; a row joins.
    [Fact]
    public void GamesCollectionShowsAllRoomsFiltersByChipAndJoinsFromItsRow()
    {
        Lobby();
        var view = Find<GamesCollection>().GetComponent<UICollectionViewBase>();
        Assert.Equal(new[] { true, true }, view.items.Select(i => i.view.gameObject.activeSelf));
        // Turning the chip filter on switches the "all" filter off and leaves only qr2, the
        // virtual_money room, visible.
        Client.Run("call GamesFilter.chipSwitch.Set true");
        Assert.False(Find<GamesFilter>().allSwitch.isOn);
        Assert.Equal(new[] { false, true }, view.items.Select(i => i.view.gameObject.activeSelf));
        // chipBalance is set to 500, which is qr2's buy-in, before its row's join button is
        // clicked.
        Client.Run("set Cashier.chipBalance 500", "click UICollectionViewBase#1.items[1].view.joinBtn", "wait 1");
        Assert.Equal("qr2", Find<GameSession>().roomName);
    }

    // LobbyShop talks over the lobby's connection, which LobbyConnection joined: chip mode refuses; cash mode, after the shop
    // was switched off and on, asks for the agent once and deposits (a comma-decimal device's amount goes out with a point);
    // it pays out.
    [Fact]
    public void LobbyShopRefusesChipDepositAndPaysOutOverTheLobbysConnection()
    {
        Lobby();
        Client.Run("set LobbyShop.chipSw.toggle true", "click LobbyShop.depositBtn");
        Assert.True(Find<Popup>().gameObject.activeSelf);
        // The refusal in chip mode shows a popup without any GetAgentInfo request being sent.
        Assert.DoesNotContain(GameServer.Requests, r => r.Cmd == "GetAgentInfo");
        // The reply line comes before the click, so the answer is already waiting when the request
        // goes out.
        Client.Run("set LobbyShop.enabled false", "set LobbyShop.enabled true", "set LobbyShop.chipSw.toggle false",
            "reply GetAgentInfo {\"status\":true,\"agentId\":[7],\"agentName\":[\"Bob\"],\"bankName\":[\"First\"],\"bankAcName\":[\"Bob\"],\"bankAcNo\":[\"111\"],\"bankSwiftBIC\":[\"B\"],\"bankAddress\":[\"1\"],\"bankCountry\":[\"FR\"]}",
            "click LobbyShop.depositBtn", "wait 1");
        // Exactly one GetAgentInfo request is sent, even though the shop was disabled and enabled
        // again.
        Assert.Single(GameServer.Requests, r => r.Cmd == "GetAgentInfo");
        // Under de-DE the input "2,5" reads as two and a half, and the request carries it as
        // "2.5".
        Client.RunInCulture("de-DE", "set LobbyShop.agentDepositAmtUIInput 2,5", "click LobbyShop.agentDepositButton", "wait 1");
        Assert.Equal("2.5", GameServer.Requests.Last(r => r.Cmd == "DepositAmount").Params.GetUtfString("amount"));
        Client.Run("set LobbyShop.chipSw.toggle false", "call LobbyShop.agentPayoutPanel.Activate", "set LobbyShop.agentPayoutAmtUIInput 20",
            "set LobbyShop.agentPayoutNameUIInput A", "set LobbyShop.agentPayoutAccNoUIInput 9", "set LobbyShop.agentPayoutBankUIInput B", "set LobbyShop.agentPayoutBICUIInput C",
            "click LobbyShop.agentPayoutButton", "wait 1");
        var payout = GameServer.Requests.Last(r => r.Cmd == "Payout");
        // The payout amount goes out as a double, 20.0, and the request is made under
        // UserStatics.username, alice.
        Assert.Equal(20.0, payout.Params.GetDouble("requestAmount"));
        Assert.Equal("alice", payout.User);
    }

    [Fact]
    public void JoinGameRoomLaunchesTheRoomSceneWhoseSessionJoinsTheRoom()
    {
        Room();
        var session = Find<GameSession>();
        Assert.Equal("qr1", session.roomName);
        Assert.Contains("qr1", session.serverConnection.currentRooms);
        // The table name comes from roomDisplayName in RoomInfo, "Cash".
        Assert.Equal("Cash", session.tableName.Value);
    }

    [Fact]
    public void RoomInfoGivesBetOptionsAndTheBettingCloseTime()
    {
        Room();
        var panel = Find<BettingPanel>();
        Assert.Equal(23, panel.availableNBets.GetItemsCount());
        Assert.Equal(8, panel.availablePBets.GetItemsCount());
        Assert.Equal(Find<GameSession>().bettingEndTime.Value, panel.bettingCloseTime.Value);
        Assert.True(panel.availableNBets.list.Cast<BetListItemData>().Single(b => b.betType1 == BetType.RangeF).isBlocked);
        // 5000 = unitBetAmt 1000 × maxUnitBetMul 5.
        Assert.Equal(5000, panel.maxBetPerCategory.Value);
    }

    [Fact]
    public void SavedBetsArePlacedAndPlayerBetsGiveTotalsAndEstimatedWin()
    {
        Room();
        // Selects an option on the third collection view, raises the amount twice, adds the bet
        // and saves it; PlayerBets then reports alice's bets eb 2000 and p_hb 1000 next to bob's
        // ob 3000.
        Client.Run("click UICollectionViewBase#2.items[1].view", "wait 0.1", "click BettingPanel.increaseBetButton", "wait 0.1",
            "click BettingPanel.increaseBetButton", "wait 0.1", "click BettingPanel.addBetButton", "wait 0.1",
            "click BettingPanel.saveBetsButton", "wait 0.1",
            "push PlayerBets {\"userName\":[\"alice\",\"bob\"],\"userBetType\":[\"eb,p_hb\",\"ob\"],\"userBetAmt\":[\"2000,1000\",\"3000\"]} qr1", "wait 0.5");
        // Only one PlaceBet request goes out, and it carries the code eb.
        var bet = GameServer.Requests.Single(r => r.Cmd == "PlaceBet");
        Assert.Equal(new[] { "eb" }, bet.Params.GetUtfStringArray("betType"));
        var panel = Find<BettingPanel>();
        // 3000 equals alice's pushed amounts, 2000 + 1000; bob's row does not count.
        Assert.Equal(3000, panel.totalSavedBetAmount.Value);
        // Estimated win: eb 2000 × 1.95 = 3900 plus p_hb 1000 × 1.95 = 1950.
        Assert.Equal(3900 + 1950, panel.aboutWinAmount.Value);
        // 5000 starting cash − 3000 in bets = 2000.
        Assert.Equal(2000, panel.remainigUserBalance.Value);
    }

    [Theory]
    [InlineData("500", "Amount should be more than 1,000")]
    [InlineData("7000", "Amount should be less than 5,000")]
    [InlineData("2500", "Amount must be in multiple of 1,000")]
    public void ManualAmountsOutsideTheLimitsAreRefused(string amount, string toast)
    {
        // 500 is below the 1000 unit bet, 7000 is above the 5000 cap, and 2500 is not a multiple
        // of 1000.
        Room();
        Client.Run("click UICollectionViewBase#2.items[1].view", "wait 0.1", "set BettingPanel.manualAmtInputField " + amount);
        Assert.Equal(toast, Toast.lastMessage);
        // After a refused amount, the selected amount stays at 0.
        Assert.Equal(0, Find<BettingPanel>().selectedBetAmount.Value);
    }

    [Fact]
    public void AmountsAreCappedPerCategoryBlockedOptionsAreNotSelectableAndEmptySelectionIsToasted()
    {
        Room();
        var panel = Find<BettingPanel>();
        // Pressing a disabled control before any category is chosen shows the key
        // "select_bet_category_first" as a toast.
        panel.OnUninteractableButtonClicked();
        Assert.Equal("select_bet_category_first", Toast.lastMessage);
        Client.Run("click UICollectionViewBase#2.items[1].view", "wait 0.1", "click BettingPanel.amtButtons[1]", "click BettingPanel.amtButtons[2]", "wait 0.1");
        Assert.Equal(2000, panel.selectedBetAmount.Value);
        // Once the amount is 2000, the third amount button is no longer interactable.
        Assert.False(panel.amtButtons[2].interactable);
        Client.Run("set BettingPanel.selectedBetInputField 9000");
        // A typed 9000 is cut down to the 5000 per-category cap.
        Assert.Equal(5000, panel.selectedBetAmount.Value);
        var board = panel.availableNBets.GetComponent<UICollectionViewBase>();
        // The blocked RangeF option's view cannot be selected on the board.
        Assert.False(board.items.Single(i => ((BetListItemData)i.data).betType1 == BetType.RangeF).view.IsSelectable());
    }

    [Fact]
    public void BotsFromNamesTxtLogInJoinTheSelectedRoomAndBetWhileAllowed()
    {
        Client.Start("QuavoRixBots");
        // Answers the password-encryption web call and the UserLogin request, then selects the qr1
        // row, asks for two bots and waits while they log in, join and bet; the final wait of 12
        // gives them time to place bets.
        Client.Run("web /index.php/Web_service/pass_encrypt {\"status\":\"true\",\"message\":\"x\"}", "reply UserLogin {\"loginStatus\":true}",
            "wait 1", Rooms, "wait 1", "call UICollectionViewBase#0.items[0].view.Select", "set BotsCollection.countField 2",
            "click BotsCollection.addButton", "wait 3", RoomInfo, "wait 12");
        // The two bots log in as bot1 and bot2, in that order.
        Assert.Equal(new[] { "bot1", "bot2" }, GameServer.Requests.Where(r => r.Cmd == "UserLogin").Select(r => r.Params.GetUtfString("userName")));
        Assert.Contains(GameServer.Requests, r => r.Cmd == "PlaceBet" && r.Room == "qr1");
        // After two bots take their names, one name is left available.
        Assert.Equal(1, Find<BotsCollection>().availableBotNames.Count);
    }

    [Fact]
    public void LobbyPanelsShowLogosLinkResultMergedWinnersAndPagedBets()
    {
        Client.Start("QuavoRixLobby");
        // Only a.png has a web answer; x.png gets none.
        Client.Web.Answer("/uploads/pb_tableimg/a.png", "base64:iVBORw0KGgoAAAANSUhEUgAAACAAAAAQCAYAAAA=");
        Client.Run("wait 1", "push LogoImage {\"gameLogo\":[\"a.png\",\"x.png\"]} Lobby",
            "push LinkWinningBallInfo {\"linkStageNo\":77,\"winPowBall\":4,\"winBalls\":[3,9,14,21,27],\"resultTime\":\"2030-01-01 12:00:00\"} Lobby",
            "push WinnerInfo {\"winnerName\":[\"dave\",\"dave\",\"erin\"],\"wonBetType\":[\"ob\",\"p_hb\",\"eb\"],\"wonBetAmt\":[\"1000\",\"500\",\"2000\"]} Lobby",
            "call MyBetsCallManager.cashPanel.Activate", "call MyBetsCallManager.GotoPage 2", "wait 0.5",
            "reply GetUserBetHistory {\"status\":true,\"noOfRec\":45,\"stageNo\":[117],\"betType\":[\"hb\"],\"betAmt\":[\"500\"],\"betMul\":[\"1.95\"],\"betTime\":[\"2030-01-01 11:45:00\"]}",
            "call MyBetHistoryCollection.moneySelection.Select 1", "wait 0.5", "click MyBetHistoryCollection.pageJumpWidget.nextButton", "wait 0.5",
            "click MyBetHistoryCollection.pageJumpWidget.nextButton", "click MyBetHistoryCollection.pageJumpWidget.prevButton", "wait 0.5");
        // A single sprite comes out, named "0".
        Assert.Equal(new[] { "0" }, Find<GameLogoSpriteCollection>().sprites.Select(s => s.name));
        var korea = Find<GameResultPanelKorea>();
        // The stage id shows as "#77", the QuavoRix ball as 4, and the fifth normal ball as 27.
        Assert.Equal(("#77", 4.0, 27.0), (korea.stageId.Value, korea.resultQuavoRix.Value, korea.resultBalls[4].Value));
        var winners = Find<RealtimeWinnersCollection>().list.Cast<BetListItemData>();
        // Rows with the same winner are merged: dave has 1000 + 500 = 1500, and erin stays at
        // 2000.
        Assert.Equal(new[] { ("dave", 1500.0), ("erin", 2000.0) }, winners.Select(w => (w.username, w.winAmount)));
        var asked = GameServer.Requests.Where(r => r.Cmd == "GetUserBetHistory").Select(r => r.Params).ToList();
        // Start indexes step by 20 records: GotoPage 2 asks from 40. Switching to the second money
        // type starts again at 0, and each next click moves 20 further.
        Assert.Equal(new[] { "real_money 0", "real_money 40", "virtual_money 0", "virtual_money 20", "virtual_money 40", "virtual_money 0" }, asked.Select(p => p.GetUtfString("moneyType") + " " + p.GetInt("recStartIdx")));
        // The history requests from the lobby never carry a stageNo parameter.
        Assert.DoesNotContain(asked, p => p.ContainsKey("stageNo"));
        // 975 = bet 500 × multiplier 1.95.
        Assert.Equal(975, Find<MyBetHistoryCollection>().list.Cast<MyBetHistoryItemData>().Single().maxWinAmount);
    }

    [Fact]
    public void RoomRecordsPageStagesWinnersAndBetHistory()
    {
        Room();
        // Colour entries for both ball kinds holding the same numbers: each ball takes its own kind's.
        var colors = ScriptableObject.CreateInstance<BallColorResources>();
        // Power balls 1 and 9 get red and normal balls 1 and 9 get blue.
        colors.colors = new[] { (BallType.Power, Color.red), (BallType.Normal, Color.blue) }
            .Select(c => new BallColorResources.ColorRes { ballType = c.Item1, numbers = new[] { 1, 9 }, color = c.Item2 }).ToArray();
        var result = Find<StageResultPanel>();
        foreach (var ball in result.nBalls.Append(result.pBall)) ball.colorRes = colors;
        // The two FetchRecords calls come with no wait between them, and only one StageHistory
        // reply is given. The pushed WinnerInfo is for stage 119, and clicking the previous button
        // asks for the winners of stage 118.
        Client.Run("reply StageHistory {\"noOfRec\":45,\"stageNoInfo\":[99],\"normalBallInfo\":[\"1,2,3,4,5\"],\"quavoRixInfo\":[7]}",
            "call StageRecordCollection.FetchRecords 0", "call StageRecordCollection.FetchRecords 1", "wait 0.5",
            "push WinnerInfo {\"stageNo\":119,\"winBalls\":[3,9,14,21,27],\"winPowBall\":4,\"winnerName\":[\"bob\"],\"wonBetType\":[\"ob\"],\"wonBetAmt\":[\"3900\"]} qr1",
            "reply StageWinnerHistory {\"stageNo\":118,\"winBalls\":[1,2,3,4,5],\"winPowBall\":9,\"winnerName\":[\"carol\",\"\"],\"wonBetType\":[\"eb\",\"ob\"],\"wonBetAmt\":[\"1950\",\"0\"]}",
            "wait 0.5", "click StageRecordPanel.jumpWidget.prevButton",
            "reply BetHistory {\"noOfRec\":41,\"stageNoInfo\":[80],\"linkStageNoInfo\":[0],\"userBetType\":[\"eb,p_hb,eb\"],\"userBetAmt\":[\"1000,2000,1000\"],\"wonAmt\":[\"1950,0,1950\"]}",
            "call BettingRecordCollection.FetchRecords 1", "call BettingRecordCollection.FetchRecords 2", "wait 0.5");
        // Two quick page switches: the rows of the last reply only.
        Assert.Equal(new[] { 0, 20 }, GameServer.Requests.Where(r => r.Cmd == "StageHistory").Select(r => r.Params.GetInt("recStartIdx")));
        // Only one StageRecordItem has data, which shows that the rows of only one reply were
        // applied.
        var row = Object.FindObjectsOfType<StageRecordItem>().Single(v => v.data != null);
        // The sum of the normal balls is 1 + 2 + 3 + 4 + 5 = 15.
        Assert.Equal(("0", 15.0), (row.pBall.number.format, row.nBallsSum.Value));
        // The result panel shows stage 118: normal ball 1 takes the Normal colour, blue, and power
        // ball 9 takes the Power colour, red.
        Assert.Equal(("0", Color.blue, Color.red), (result.pBall.number.format, result.nBalls[0].color.Value, result.pBall.color.Value));
        var panel = Find<StageRecordPanel>();
        // The previous button asks for 118, the stage before the pushed 119.
        Assert.Equal(118, GameServer.Requests.Single(r => r.Cmd == "StageWinnerHistory").Params.GetInt("stageNo"));
        // Of the two winner rows, only one is counted; the other has an empty name and an amount
        // of 0.
        Assert.Equal((118.0, 1), (panel.stageNumber.Value, panel.betCollection.GetItemsCount()));
        // FetchRecords 1 and 2 ask from 20 and 40.
        Assert.Equal(new[] { 20, 40 }, GameServer.Requests.Where(r => r.Cmd == "BetHistory").Select(r => r.Params.GetInt("recStartIdx")));
        Assert.Equal(1, Find<BettingRecordCollection>().GetItemsCount());
        var rec = Find<BettingRecordCollection>().GetItem<BettingRecordItemData>(0);
        // The three entries eb, p_hb, eb merge into two codes. For eb the win is 1950 + 1950 =
        // 3900 and the bet is 1000 + 1000 = 2000, and the total bet is 1000 + 2000 + 1000 = 4000.
        Assert.Equal(("eb p_hb", 3900.0, 2000.0, 4000.0), (string.Join(" ", rec.betCodes), rec.winAmounts[0], rec.betAmounts[0], rec.totalBetAmt));
    }

    [Fact]
    public void LiveBetsLastResultAndMyBetsFollowTheRound()
    {
        Room();
        Client.Run("push PlayerBets {\"userName\":[\"alice\",\"bob\"],\"userBetType\":[\"eb,p_hb\",\"ob\"],\"userBetAmt\":[\"2000,1000\",\"3000\"]} qr1",
            "wait 0.5", "push BettingAllowed {\"betAllowed\":false} qr1", "wait 0.5");
        // One row per bet: alice's eb and p_hb plus bob's ob make 3.
        Assert.Equal(3, Find<LiveBetsPanel>().betsCollection.GetItemsCount());
        // The replies are queued first, then the next round starts (stage 121) and betting
        // reopens; the last-bets and my-bets panels take their data from those replies.
        Client.Run("reply GetUserBetHistory {\"stageNo\":[120,120],\"betType\":[\"eb\",\"p_hb\"],\"betAmt\":[\"2000\",\"1000\"],\"winAmt\":[\"3900\",\"0\"],\"userBetResult\":[\"W\",\"L\"]}",
            "reply StageHistory {\"stageNoInfo\":[120],\"normalBallInfo\":[\"2,4,6,8,10\"],\"quavoRixInfo\":[3]}",
            "push NewGameStart {\"gameRoomName\":\"qr1\",\"stageNo\":121,\"sessionEndTime\":\"2030-01-01 12:10:00\"} qr1",
            "push BettingAllowed {\"betAllowed\":true} qr1", "wait 0.5");
        var last = Find<LastBetsResultPanel>();
        // Results "W" and "L" map to Win and Lose.
        Assert.Equal(new[] { BetResultType.Win, BetResultType.Lose }, last.betsCollection.list.Cast<BetListItemData>().Select(b => b.betResult));
        // Total win is 3900 + 0.
        Assert.Equal(3900, last.totalWinAmount.Value);
        var mine = Find<MyBetsPanel>();
        // Stage 120 has two bets, and its normal-ball sum is 2 + 4 + 6 + 8 + 10 = 30.
        Assert.Equal(("120", 2, 30.0), (mine.stageId.Value, mine.betsCollection.GetItemsCount(), mine.normalBallsSum.Value));
        Assert.Equal(3, Find<NicknameBetsCollection>().quavoRix.Value);
    }

    [Fact]
    public void BetsPrintoutPrintsOneReceiptPerOwnBetNotYetPrinted()
    {
        Room();
        // The printer output is written to the console, so the console is redirected to a
        // StringWriter to capture it.
        var printed = new System.IO.StringWriter();
        var console = System.Console.Out;
        // The finally block restores the console so later tests do not write into this writer.
        System.Console.SetOut(printed);
        try
        {
            Client.Run("push PlayerBets {\"userName\":[\"alice\",\"bob\"],\"userBetType\":[\"eb,p_hb\",\"ob\"],\"userBetAmt\":[\"2000,1000\",\"3000\"]} qr1",
                "wait 0.5", "click BetsPrintout.printButton",
                "push PlayerBets {\"userName\":[\"alice\"],\"userBetType\":[\"eb,p_hb,ob\"],\"userBetAmt\":[\"2000,1000,4000\"]} qr1",
                "wait 0.5", "click BetsPrintout.printButton");
        }
        finally { System.Console.SetOut(console); }
        // Splits the output on the receipt marker; Skip(1) drops any text before the first
        // receipt.
        var receipts = printed.ToString().Split("PrinterAPI: receipt").Skip(1).ToArray();
        // The first press prints alice's eb and p_hb but not bob's ob. The second press, after
        // alice's list gains ob 4000, prints only that new bet, making 3 receipts in all.
        Assert.Equal(3, receipts.Length);
        Assert.Contains("(파)오버 x 1.95", receipts[1]);
        // The third receipt is the ob bet: 4000 × 1.95 = 7,800.
        Assert.Contains("예상포인트: 7,800", receipts[2]);
        // The print button is disabled once every one of the user's own bets has been printed.
        Assert.False(Find<BetsPrintout>().printButton.interactable);
    }

    [Theory]
    [InlineData("15000", "amount_transferred", 1)]
    [InlineData("0", "no_withdraw_amount_available", 0)]
    public void AgentCommissionIsWithdrawnAfterConfirmOnlyWhenThereIsSome(string amount, string message, int transfers)
    {
        Client.Start("QuavoRixLobby");
        // Both replies are queued before the withdraw click; button1 confirms the popup.
        Client.Run("wait 1", "reply GetAgentComm {\"agentRealComm\":\"" + amount + "\"}", "reply AgentCommTransfer {\"status\":true}",
            "click AgentCommissionPanel.withdrawButton", "wait 0.5", "click Popup.button1", "wait 0.5");
        Assert.Equal(transfers, GameServer.Requests.Count(r => r.Cmd == "AgentCommTransfer"));
        // The overload with true also finds the popup if it is inactive, after the confirm click.
        Assert.Equal(message, Object.FindObjectOfType<Popup>(true).message.text);
    }

    [Fact]
    public void CustomerMessagesCountListMarkReadDeleteAndHelpRequest()
    {
        Client.Start("QuavoRixLobby");
        // Connects and logs in to the named zone directly over SFS. Marking the same admin message
        // read twice must send only one request, and the user-message indexes count the pushed
        // message 23 as index 2.
        Client.Run("wait 1", "call SFS.Connect", "wait 1", "call SFS.Login alice \"\" Tp_Zn_Quavorix", "wait 1",
            "push GetUnreadMsgCount {\"status\":true,\"unreadMsgCount\":2}", "push AdminMessage {\"count\":1}",
            "reply GetMessages {\"messageRowId\":[11,12],\"readStatus\":[0,1],\"messageTitle\":[\"Welcome\",\"Down\"],\"messageText\":[\"Hi\",\"3am\"],\"messageCreationTime\":[\"2030-01-01 10:00:00\",\"\"]}",
            "call AdminMessageCollection.GetMessages", "wait 0.5", "call AdminMessageCollection.MarkRead 0", "call AdminMessageCollection.MarkRead 0",
            "call AdminMessageCollection.DeleteMsg 1",
            "push GetUserMessages {\"messageId\":[21,22],\"messageText\":[\"hi\",\"gg\"],\"readStatus\":[false,true]}",
            "push NewUserMessage {\"messageId\":23,\"messageText\":\"rematch?\"}", "wait 0.5",
            "call UserMessageCollection.MarkRead 2", "call UserMessageCollection.DeleteMsg 0",
            "reply UserHelpRequest {\"status\":true}", "set CustomerMessagePanel.msgField help", "click CustomerMessagePanel.sendButton", "wait 0.5");
        var admin = Find<AdminMessageCollection>();
        Assert.Equal(3, admin.unreadCount.Value);
        Assert.Equal("Welcome", Find<AdminMessageView>().subject.Value);
        // Each request is turned into its command plus the message id it carries, from either
        // messageRowId or messageId.
        var sent = GameServer.Requests.Select(r => r.Cmd + " " + (r.Params.ContainsKey("messageRowId") ? r.Params.GetInt("messageRowId") : r.Params.GetInt("messageId"))).ToList();
        // Index 0 is message 11; the second MarkRead on it sends nothing.
        Assert.Equal(1, sent.Count(c => c == "MarkReadMsg 11"));
        Assert.Contains("DeleteMessage 12", sent);
        // MarkRead 2 reads message 23, the one from NewUserMessage, and DeleteMsg 0 removes
        // message 21.
        Assert.Equal(new[] { "ReadUserMessage 23", "DeleteUserMessage 21" }, sent.Where(c => c.Contains("UserMessage")));
        var user = Find<UserMessageCollection>();
        // Messages 22 and 23 remain, and none of them is unread.
        Assert.Equal((0.0, 2), (user.unreadCount.Value, user.messages.Count));
        Assert.Equal("help", GameServer.Requests.Single(r => r.Cmd == "UserHelpRequest" && r.Room == "Lobby").Params.GetUtfString("content"));
        var cell = Find<CustomerCenterCell>();
        // Points the cell at the first admin message before clicking it, so the details panel
        // shows that message's title, text and id.
        cell.data = admin.messages[0];
        Client.Run("click CustomerCenterCell.btn");
        Assert.Equal(("Welcome", "Hi", 11.0, true), (cell.detailsPanel.msgTitle.Value, cell.detailsPanel.msgDetails.Value, cell.detailsPanel.number.Value, cell.detailsPanel.detailsPanel.isActive));
    }

    [Fact]
    public void MobileLobbyJoinsTheLobbyShowsThePlayerAndLogsOutToItself()
    {
        Client.Start("MobileLobby");
        // The statics are set before "load MobileLobby" so the scene reads them when it starts.
        Client.Run("set UserStatics.username alice", "set Cashier.availableCashBalance 5000", "load MobileLobby", "wait 1");
        var manager = Find<GamePlayManager>();
        Assert.Contains("Lobby", Find<ServerConnection>().currentRooms);
        Assert.Contains(GameServer.Requests, r => r.Cmd == "GetLanguage" && r.Room == "Lobby");
        // Paths.Value reads each field by path: the name alice and the cash 5000.
        Assert.Equal(new[] { "alice", "5000" }, new[] { "userName", "userCash" }.Select(f => Paths.Value("GamePlayManager." + f + ".Value").ToString()));
        // Enabled again while in the zone, in the Lobby and then in no room: each time it joins the Lobby.
        Client.Run("set GamePlayManager.enabled false", "set GamePlayManager.enabled true", "wait 1", "call ServerConnection.LeaveRoom Lobby",
            "set GamePlayManager.enabled false", "set GamePlayManager.enabled true", "wait 1");
        // One GetLanguage request for the first join plus one for each of the two re-enables makes
        // 3.
        Assert.Equal(3, GameServer.Requests.Count(r => r.Cmd == "GetLanguage"));
        Assert.Contains("Lobby", Find<ServerConnection>().currentRooms);
        Client.Run("call GamePlayManager.OnLogOutBtnClick", "wait 2");
        // Logging out reloads the scene; the old manager is destroyed, so the Unity object
        // compares as false.
        Assert.False(manager);
        Assert.Contains("Lobby", Find<ServerConnection>().currentRooms);
    }

    [Fact]
    public void InGameTestComponentsFillTheirTargets()
    {
        Client.Start("QuavoRixGameRoomTest");
        Client.Run("set GameSessionTest.roomData.roomName qr1", "set BettingPanelTest.unitBet 1000", "set BettingPanelTest.maxMultiplierPerCategory 5",
            "set StageRecordPanelTest.betsCount 3", "wait 1", "call GameSessionTest.Test", "wait 1", "call BettingPanelTest.Test",
            "call BettingRecordCollectionTest.Test", "call StageRecordCollectionTest.Test", "call LiveBetsPanelTest.Test", "call StageRecordPanelTest.Test", "wait 0.5");
        Assert.Contains("qr1", Find<GameSession>().serverConnection.currentRooms);
        var panel = Find<BettingPanel>();
        // The test components set unit bet 1000 and multiplier 5, so the cap is again 5000; this
        // test scene gives 12 power options.
        Assert.Equal((23, 12, 5000.0), (panel.availableNBets.GetItemsCount(), panel.availablePBets.GetItemsCount(), panel.maxBetPerCategory.Value));
        Assert.Equal((50, 25, 1, 3), (Find<BettingRecordCollection>().GetItemsCount(), Find<StageRecordCollection>().GetItemsCount(),
            Find<LiveBetsPanel>().betsCollection.GetItemsCount(), Find<StageRecordPanel>().betCollection.GetItemsCount()));
        // The session end set by the test component lies in the future.
        Assert.True(Find<GameSession>().sessionEndTime.Value > System.DateTime.UtcNow);
    }

    /// <summary>
    /// Lists the numbers of the hidden balls whose names start with "Ball"; the argument true lets
    /// GetComponentsInChildren include inactive children.
    /// </summary>
    static string Out(BallsShuffleAnimation machine) =>
        string.Join(",", machine.GetComponentsInChildren<Ball>(true).Where(b => b.name.StartsWith("Ball") && !b.gameObject.activeSelf).Select(b => b.GetNumber()));

    [Fact]
    public void MachineShufflesSevenSecondsBeforeTheEndAndKeepsOnlyTheLastDrawOut()
    {
        Room();
        // Ordered so that machines[0] holds the five normal balls and machines[1] holds the power
        // ball, as the asserts show.
        var machines = Object.FindObjectsOfType<BallsShuffleAnimation>().OrderByDescending(m => m.ballsStartNumber).ToArray();
        // Builds a sessionEndTime s seconds from now in UTC, then closes the JSON and names the
        // room qr1.
        string End(int s) => "\"sessionEndTime\":\"" + System.DateTime.UtcNow.AddSeconds(s).ToString("yyyy-MM-dd HH:mm:ss") + "\"} qr1";
        // With the end 30 seconds ahead, ten seconds later the balls of the previous session are
        // shown out.
        Client.Run("push PrevSessData {\"winPowBall\":3,\"winBalls\":[5,12,17,22,28]} qr1", "push NewGameStart {\"stageNo\":121," + End(30), "wait 10");
        Assert.Equal(("5,12,17,22,28", "3"), (Out(machines[0]), Out(machines[1])));
        // At 25 seconds the end is 5 seconds away, past the 7-second mark, so every ball is back
        // in the machines.
        Client.Run("wait 15");
        Assert.Equal(("", ""), (Out(machines[0]), Out(machines[1])));
        // The drawn balls 1–5 and power ball 7 come out.
        Client.Run("push WinningBallsInfo {\"winBalls\":[1,2,3,4,5],\"winPowBall\":7} qr1", "wait 15");
        Assert.Equal(("1,2,3,4,5", "7"), (Out(machines[0]), Out(machines[1])));
        Assert.Equal(7, Find<BallScreenAnimaton>().ball.GetNumber());
        // With the end 60 seconds in the past, the machines keep no balls out.
        Client.Run("push NewGameStart {\"stageNo\":122," + End(-60), "wait 2");
        Assert.Equal(("", ""), (Out(machines[0]), Out(machines[1])));
    }

    [Theory]
    [InlineData("eb", BallType.Normal, BetType.Even, BetType.None)]
    [InlineData("olrb", BallType.Normal, BetType.Odd, BetType.Large)]
    [InlineData("p_rdb", BallType.Power, BetType.RangeD, BetType.None)]
    [InlineData("xyz", BallType.None, BetType.None, BetType.None)]
    public void BetCodesParseAndWriteBack(string code, BallType ball, BetType b1, BetType b2)
    {
        // The prefix p_ marks a power-ball code; "olrb" yields two bet types, Odd and Large; an
        // unknown code gives None throughout.
        QuavoRixStatics.StringToBetType(code, out var t1, out var t2, out var b);
        Assert.Equal((ball, b1, b2), (b, t1, t2));
        // The round trip is checked only for codes that parse to a ball type.
        if (ball != BallType.None) Assert.Equal(code, QuavoRixStatics.BetTypeToString(b, t1, t2));
    }

    [Theory]
    [InlineData(BetCategory.EO, 0, BallType.Normal, BetType.Even)]
    [InlineData(BetCategory.HL, 72, BallType.Normal, BetType.Low)]
    [InlineData(BetCategory.HL, 73, BallType.Normal, BetType.High)]
    [InlineData(BetCategory.LMS, 80, BallType.Normal, BetType.Medium)]
    [InlineData(BetCategory.LMS, 81, BallType.Normal, BetType.Large)]
    [InlineData(BetCategory.Range, 36, BallType.Normal, BetType.RangeB)]
    [InlineData(BetCategory.Range, 79, BallType.Normal, BetType.RangeF)]
    [InlineData(BetCategory.HL, 131, BallType.Normal, BetType.None)]
    [InlineData(BetCategory.HL, 5, BallType.Power, BetType.High)]
    [InlineData(BetCategory.Range, 6, BallType.Power, BetType.RangeC)]
    [InlineData(BetCategory.LMS, 3, BallType.Power, BetType.None)]
    [InlineData(BetCategory.EO, -1, BallType.Normal, BetType.None)]
    public void ResultsWinTheBandOfTheirSum(BetCategory category, int sum, BallType ball, BetType win)
    {
        // The rows mark the edges of each band: for normal balls HL turns from Low to High between
        // 72 and 73, LMS from Medium to Large between 80 and 81, and a sum of 131 or −1 wins
        // nothing.
        Assert.Equal(win, QuavoRixStatics.GetWinBetType(category, sum, ball));
    }

    [Fact]
    public void RealtimeWinnersKeepAtMost51Rows()
    {
        Client.Start("QuavoRixLobby");
        var names = string.Join(",", Enumerable.Range(0, 60).Select(i => "\"p" + i + "\""));
        // Pushes 60 winners with the same bet type.
        Client.Run("wait 1", "push WinnerInfo {\"winnerName\":[" + names + "],\"wonBetType\":[" + string.Join(",", Enumerable.Repeat("\"eb\"", 60)) + "]} Lobby", "wait 0.5");
        // Only 51 of the 60 rows are kept.
        Assert.Equal(51, Find<RealtimeWinnersCollection>().GetItemsCount());
    }
}
