/*
 * Tests of a poker table driven by server messages for room T1. Open starts the PokerTournaments
 * scene and launches T1 through GlobalPokerRoomsManager. It then pushes the Info that seats alice,
 * bob, an empty place and carol, with the local user set to alice. Push delivers each message to
 * T1 and adds a 0.1 s wait. Sent flattens each outgoing request's dump into one comma-separated
 * line, so parameters are compared as strings. Assertions read the singleton data objects (seats,
 * cards, pots, bets, winners) and the table's button components. The table itself runs in the
 * PokerTable scene, which the leave test returns from to PokerTournaments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Poker;
using Sfs2X.Server;
using Tests;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class PokerTableTests
{
    // alice's table T1 opened through GlobalPokerRoomsManager, with the Info of the game (players alice, bob, an empty place, carol).
    static void Open(string game, string info = "")
    {
        Client.Start("PokerTournaments");
        // The extra info text is put right before the closing brace, so callers start it with a
        // comma. The trailing " T1" addresses the push to that room, and false in playersType
        // marks the empty place.
        Client.Run("set UserStatics.username alice", "call GlobalPokerRoomsManager.LaunchRoom {\"roomName\":\"T1\"}", "wait 1",
            "push Info {\"gameType\":\"" + game + "\",\"playersName\":[\"alice\",\"bob\",\"\",\"carol\"],\"playersType\":[true,true,false,true],"
            + "\"playersAvatar\":[\"m\",\"m\",\"\",\"f\"],\"playersAmount\":[\"1000\",\"800\",\"\",\"500\"],\"dealer\":\"alice\"" + info + "} T1", "wait 0.1");
    }

    static void Push(params string[] msgs) { Client.Run(msgs.Select(m => "push " + m + " T1").Concat(new[] { "wait 0.1" }).ToArray()); }

    /// <summary>
    /// GetDump lists one parameter per line. Trimming, dropping blank lines and joining with ", "
    /// gives strings such as "(Int32) discardedCard: 21".
    /// </summary>
    static IEnumerable<string> Sent(string cmd) => GameServer.Requests.Where(r => r.Cmd == cmd).Select(r => string.Join(", ", r.Params.GetDump().Split('\n').Select(l => l.Trim()).Where(l => l != "")));

    /// <summary>
    /// Looks up the user's cards and joins them with commas, e.g. "12,25".
    /// </summary>
    static string Cards<T>(CardsData<T> d, string u) where T : PlayerCardsData, new() => string.Join(",", d.GetItem(u).cards);

    [Fact]
    public void TexasHand()
    {
        Open("Texas");
        Push("BlindInfo {\"smallBlind\":\"5\",\"smallBlindPlayer\":\"bob\",\"bigBlind\":\"10\",\"bigBlindPlayer\":\"carol\"}",
            "PlayerCards {\"distributionCards\":true,\"playersName\":[\"alice\",\"bob\",\"carol\"],\"cards\":[\"12,25\",\"-1,-1\",\"-1,-1\"]}",
            "PlayerBet {\"betPlayer\":\"alice\",\"betType\":\"Call\",\"betAmount\":\"10\",\"totalPotAmt\":\"25\"}",
            "Place3Cards {\"communityCards\":[1,14,27]}", "Place4Cards {\"communityCards\":[1,14,27,40]}", "Place5Cards {\"communityCards\":[1,14,27,40,51]}",
            "Winner {\"potWinners\":[\"alice\"],\"awardedPotAmounts\":[\"25\"],\"winCombination\":[\"Two Pair\"],\"playerNames\":[\"alice\",\"bob\",\"carol\"],\"playerBetAmounts\":[\"10\",\"5\",\"10\"]}");
        // Seats follow the Info order, with an empty name for the empty place.
        Assert.Equal(new[] { "alice", "bob", "", "carol" }, SeatsInstantiator.instance.seats.Select(s => s.username.Value));
        // The seat holding the local username, alice, is the user's own.
        Assert.True(SeatsInstantiator.instance.mySeat.isMine.Value);
        Assert.Equal("12,25", Cards(TexasCardsData.instance, "alice"));
        // Distribution starts at the small-blind player from BlindInfo.
        Assert.Equal("bob", TexasCardsData.instance.distributionStartPlayer);
        Assert.Equal(new double[] { 1, 14, 27, 40, 51 }, TexasCardsData.instance.communityCards.Select(c => c.Value));
        // The total pot is taken from the bet's totalPotAmt.
        Assert.Equal(25, PotsData.instance.totalPotAmount.Value);
        var w = WinnersData.instance.GetItem("alice");
        Assert.True(w.isMainPotWinner);
        // Net amount is the awarded 25 minus alice's own bet of 10, giving 15.
        Assert.Equal(15, w.netAmount);
        // bob is not among potWinners, and his hand rank reads "Fold".
        Assert.Equal("Fold", WinnersData.instance.GetItem("bob").handRank);
    }

    [Fact]
    public void BadugiDiscards()
    {
        Open("Badugi");
        Push("PlayerCards {\"distributionCards\":true,\"playersName\":[\"alice\",\"bob\",\"carol\"],\"cards\":[\"1,15,29,43\",\"-1,-1,-1,-1\",\"-1,-1,-1,-1\"]}",
            "DiscardTurnStatus {\"whoseTurn\":\"alice\",\"discardingTimer\":10,\"roundNo\":1}",
            "BadugiDiscardedCards {\"playerName\":\"alice\",\"discardedCardIndex\":[0,2],\"playersName\":[\"alice\"],\"cards\":[\"2,15,30,43\"]}");
        // roundNo 1 in the turn status maps to the first Badugi round.
        Assert.Equal(BadugiRound.First, BadugiRoundData.instance.currentRound.value);
        Assert.Equal("alice", BadugiCardsData.instance.discardingTurnPlayer.Value);
        var a = BadugiCardsData.instance.GetItem("alice");
        // The new hand replaces the cards, while lastCards keeps the hand from before the discard.
        Assert.Equal(new[] { 2, 15, 30, 43 }, a.cards);
        Assert.Equal(new[] { 1, 15, 29, 43 }, a.lastCards);
        // The 2 matches the two indexes discarded in round 1, [0,2]; the other entries stay -1.
        Assert.Equal(new[] { 2, -1, -1 }, a.discards);
        Push("DiscardingRoundOver {}");
        Assert.False(BadugiRoundData.instance.isDiscardingRound.Value);
    }

    [Fact]
    public void SevenStudPopupDiscardsAndFacesUpByClickOrAfterFiveSeconds()
    {
        // An initialCardCount of 4 makes the popup start with a discard step.
        Open("Seven Stud", ",\"initialCardCount\":4");
        Push("PlayerCards {\"distributionCards\":true,\"playersName\":[\"alice\",\"bob\",\"carol\"],\"cards\":[\"10,20,30,40\",\"-1,-1,-1,-1\",\"-1,-1,-1,-1\"]}",
            "StartCardSelectionTimer {}");
        var popup = UnityEngine.Object.FindObjectOfType<SevenStudCardsPopup>();
        Assert.True(popup.panel.isActive);
        // Card index 1 is clicked. The wait is sized so that the run ends before the popup's five
        // seconds run out, which is why no face-up card has been sent yet.
        Client.Run("click SevenStudCardsPopup.cards[1].button", "wait 3.4"); // a run ends with a second of frames
        Assert.Equal(new[] { "(Int32) discardedCard: 21" }, Sent("DiscardFourthCard"));
        Assert.Empty(Sent("SelectFaceUpCard"));
        // This further run passes the five seconds, so the face-up card is picked and sent without
        // a click, and the popup closes.
        Client.Run("wait 0.2");
        Assert.Equal(new[] { "(Int32) faceUpCard: 31" }, Sent("SelectFaceUpCard"));
        Assert.False(popup.panel.isActive);
        // the three-card game: no discard, the face-up card is picked after five seconds as well
        Open("Seven Stud");
        Push("PlayerCards {\"distributionCards\":true,\"playersName\":[\"alice\",\"bob\",\"carol\"],\"cards\":[\"11,21,31\",\"-1,-1,-1\",\"-1,-1,-1\"]}",
            "StartCardSelectionTimer {}");
        Client.Run("wait 3");
        Assert.Equal(new[] { "(Int32) faceUpCard: 32" }, Sent("SelectFaceUpCard"));
    }

    [Theory]
    [InlineData("\"isBet\":false,\"checkAllowed\":true,\"currentBet\":\"10\",\"halfBet\":\"15\"", "fold check call half", "half")]
    [InlineData("\"isBet\":true,\"currentBet\":\"20\",\"doubleAmt\":\"40\",\"fullBet\":\"50\"", "fold double full", "full")]
    [InlineData("\"bankruptcyCall\":true,\"currentBet\":\"20\",\"fullBet\":\"50\"", "fold call full allIn", "allIn")]
    public void KoreanTurnButtonsOfferTheTurnsMoves(string turn, string usable, string shownRaise)
    {
        Open("Seven Stud");
        Push("KoreanTurnStatus {\"whoseTurn\":\"alice\"," + turn + "}");
        var b = UnityEngine.Object.FindObjectOfType<KoreanTurnViewSeatButtons>();
        var buttons = new Dictionary<string, UIButton> { ["fold"] = b.foldBtn, ["check"] = b.checkBtn, ["ante"] = b.anteBtn, ["double"] = b.doubleBtn,
            ["call"] = b.callBtn, ["half"] = b.halfRaiseBtn, ["full"] = b.fullRaiseBtn, ["allIn"] = b.allInBtn };
        Assert.Equal(usable, string.Join(" ", buttons.Where(x => x.Value.interactable).Select(x => x.Key)));
        Assert.Equal(shownRaise, string.Join(" ", new[] { "half", "full", "allIn" }.Where(k => buttons[k].gameObject.activeSelf)));
        // Once the turn passes to bob, every button is disabled.
        Push("KoreanTurnStatus {\"whoseTurn\":\"bob\"}");
        Assert.DoesNotContain(buttons, x => x.Value.interactable);
    }

    [Fact]
    public void KoreanClickAndPreselectedMoveSendPlaceBet()
    {
        Open("Seven Stud");
        Push("KoreanTurnStatus {\"whoseTurn\":\"alice\",\"currentBet\":\"10\"}");
        // On alice's own turn, the click sends PlaceBet at once.
        Client.Run("click KoreanTurnViewSeatButtons.callBtn");
        Push("KoreanTurnStatus {\"whoseTurn\":\"bob\",\"currentBet\":\"20\"}");
        // A switch turned on during bob's turn sends nothing yet, as Assert.Single shows.
        Client.Run("set KoreanTurnViewSeatButtons.halfRaiseSw on");
        Assert.Single(Sent("PlaceBet"));
        // When alice's turn returns, the preselected half raise goes out as a bet of halfBet 25.
        // allInAllowed makes allIn True, and originalBetType keeps "half".
        Push("KoreanTurnStatus {\"whoseTurn\":\"alice\",\"isBet\":true,\"allInAllowed\":true,\"currentBet\":\"20\",\"halfBet\":\"25\"}");
        Assert.Equal(new[] { "(String) betType: call, (String) betAmt: 10, (Boolean) allIn: False, (String) originalBetType: call",
            "(String) betType: bet, (String) betAmt: 25, (Boolean) allIn: True, (String) originalBetType: half" }, Sent("PlaceBet"));
    }

    [Fact]
    public void ShowOrMuckAfterWinningByFold()
    {
        Open("Texas");
        // A win by Fold lets the winner choose to show or muck.
        Push("Winner {\"potWinners\":[\"alice\"],\"awardedPotAmounts\":[\"15\"],\"winCombination\":[\"High Card\"],\"winBy\":[\"Fold\"],\"playerNames\":[\"alice\"],\"playerBetAmounts\":[\"10\"]}");
        Assert.True(ShowMuckData.instance.canShowOrMuck.Value);
        // The muck click after show sends nothing, so only the show request is recorded.
        Client.Run("click ShowMuckBtnSeatComponent.showBtn", "click ShowMuckBtnSeatComponent.muckBtn");
        Assert.Equal(new[] { "(Boolean) show: True" }, Sent("ShowOrMuck"));
        // The server's answer turns the muck switch on, clears the sent flag and ends the choice.
        Push("ShowOrMuck {\"showFoldedHand\":false}", "ShowMuckBlock {}");
        var c = UnityEngine.Object.FindObjectOfType<ShowMuckBtnSeatComponent>();
        Assert.True(c.muckSw.isOn);
        Assert.False(c.requestSent.Value);
        Assert.False(ShowMuckData.instance.canShowOrMuck.Value);
    }

    [Fact]
    public void SitOutNextHandCancelThenLeaveAtTheRestart()
    {
        Open("Texas");
        // Leave is accepted (true), then Cancel sends false. The reply to Cancel is false, so the
        // user stays.
        Client.Run("reply SitOutNextHand {\"leavingStatus\":true}", "click LeaveButton.button", "wait 0.1",
            "reply SitOutNextHand {\"leavingStatus\":false}", "click CancelLeaveButton.button", "wait 0.1");
        Push("GameRestarted {}");
        // After the cancel, a restart keeps the table open.
        Assert.Equal("PokerTable", SceneManager.GetActiveScene().name);
        Client.Run("reply SitOutNextHand {\"leavingStatus\":true}", "click LeaveButton.button", "wait 0.1");
        // This time the leave stands, so the restart takes the user back to the tournaments scene.
        Push("GameRestarted {}");
        Assert.Equal(new[] { "(Boolean) sitOutNextHand: True", "(Boolean) sitOutNextHand: False", "(Boolean) sitOutNextHand: True" }, Sent("SitOutNextHand"));
        Assert.Equal("PokerTournaments", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void JackpotUpdateAndHit()
    {
        Open("Texas");
        string[] winners = null;
        // The handler gets the winners and the amount; 500.0 becomes "500" through
        // double.ToString.
        JackpotData.instance.JackpotHit += (w, a) => winners = w.Append(a.ToString()).ToArray();
        Push("JackpotUpdate {\"jackpotAmount\":1250.5}", "JackpotHit {\"jackpotWinners\":[\"bob\"],\"jackpotAmountWon\":500.0}");
        Assert.Equal(1250.5, JackpotData.instance.jackpotAmount.Value);
        Assert.Equal(new[] { "bob", "500" }, winners);
    }

    [Fact]
    public void EmojiChatOfThisRoomOnly()
    {
        Open("Texas");
        var got = new List<string>();
        EmojiChatData.instance.EmojiChatRecieve += e => got.Add(e.senderName + e.emojiIndex);
        // Only the T1 message reaches the handler; eve's message for T2 is ignored.
        Client.Run("push EmojiChat {\"senderName\":\"bob\",\"emojiIndex\":3} T1", "push EmojiChat {\"senderName\":\"eve\",\"emojiIndex\":1} T2", "wait 0.1");
        Assert.Equal(new[] { "bob3" }, got);
    }

    [Fact]
    public void DealerMessagesTellEachBet()
    {
        Open("Texas");
        // The call amount is shown with a thousands separator, while the fold has no amount.
        Push("PlayerBet {\"betPlayer\":\"bob\",\"betType\":\"Call\",\"betAmount\":\"1500\"}", "PlayerBet {\"betPlayer\":\"carol\",\"betType\":\"Fold\"}");
        Assert.Equal(new[] { "bob call_btn 1,500", "carol fold_btn" }, DealerMessages.instance.list.Select(m => m.GetDumpString()));
    }

    [Fact]
    public void PlayersLeavingAndJoining()
    {
        Open("Texas");
        var events = new List<string>();
        SeatsData.instance.PlayersLeftGame += l => events.Add("left " + string.Join(",", l));
        SeatsData.instance.PlayersJoinedGame += l => events.Add("joined " + string.Join(",", l));
        Push("PlayersInfo {\"playersName\":[\"alice\",\"\",\"dan\",\"carol\"],\"playersType\":[true,false,true,true],\"playersAmount\":[\"1000\",\"\",\"300\",\"500\"]}");
        // bob is missing from the new list, so he left; dan is new, so he joined.
        Assert.Equal(new[] { "left bob", "joined dan" }, events);
        var seats = SeatsInstantiator.instance.seats;
        Assert.Equal(new[] { "alice", "", "dan", "carol" }, seats.Select(s => s.username.Value));
        Assert.Equal(SeatStatus.Empty, seats[1].status.value);
        Assert.Equal(300, seats[2].balance.Value);
    }

    [Fact]
    public void PotAndBetBookkeeping()
    {
        Open("Seven Stud");
        // Antes 5 + 5 and forced bets 0 + 10 add up to the pot of 20. The 0.5 s wait lets these
        // amounts settle before they are read.
        Push("AnteInfo {\"playersName\":[\"alice\",\"bob\"],\"deductedAnte\":[\"5\",\"5\"]}",
            "ForcedBet {\"playerNames\":[\"carol\",\"bob\"],\"forcedBetAmts\":[\"0\",\"10\"],\"forcedBetTypes\":[\"\",\"BringIn\"]}");
        Client.Run("wait 0.5");
        Assert.Equal(20, PotsData.instance.GetItem<PotData>(0).amount);
        Assert.Equal(20, PotsData.instance.totalPotAmount.Value);
        Push("PlayerBet {\"betPlayer\":\"alice\",\"betType\":\"Call\",\"betAmount\":\"10\",\"bankrupt\":true,\"totalPotAmt\":\"30\"}",
            "BettingRoundOver {\"roundPots\":[30.0,0.0],\"roundPotsPlayers\":[\"alice\",\"\"]}",
            "PlayerBet {\"betPlayer\":\"bob\",\"betType\":\"Bet\",\"betAmount\":\"20\",\"totalPotAmt\":\"50\"}");
        // alice's total 15 is her ante 5 plus the call 10. bob's total 35 is his ante 5, bring-in
        // 10 and bet 20.
        Assert.Equal(new[] { "alice Call 10/15", "bob Bet 20/35" }, PlayersBetData.instance.list.Cast<PlayerBetData>().Select(d => d.username + " " + d.lastBetType + " " + d.lastBetAmount + "/" + d.totalBetAmount));
        // The round closes the first pot at 30; bob's later 20 opens a second pot, which is also
        // the round pot.
        Assert.Equal(new[] { "30", "20" }, PotsData.instance.list.Cast<PotData>().Select(p => p.amount.ToString()));
        Assert.Equal(50, PotsData.instance.totalPotAmount.Value);
        Assert.Equal(20, PotsData.instance.roundPotAmount.Value);
        // alice's side money is 30, the total pot when she went bankrupt calling.
        Assert.Equal(30, BankruptPlayersData.instance.GetItem("alice").sideMoney);
    }

    [Fact]
    public void CardsShowForShowingPlayersOnly()
    {
        Open("Seven Stud");
        Push("PlayerCards {\"distributionCards\":true,\"playersName\":[\"alice\",\"bob\",\"carol\"],\"cards\":[\"10,20,30,40\",\"-1,-1,-1,-1\",\"-1,-1,-1,-1\"]}",
            "PlayerBet {\"betPlayer\":\"bob\",\"betType\":\"Fold\"}", "PlayerBet {\"betPlayer\":\"carol\",\"betType\":\"Check\"}",
            "PlayerCards {\"beforeWinner\":true,\"playersName\":[\"alice\",\"bob\",\"carol\"],\"cards\":[\"10,20,30,40\",\"-1,-1,-1,-1\",\"1,2,3,-1\"]}");
        // The wait lets the cards be placed on the seats before they are read.
        Client.Run("wait 1");
        var seats = SeatsInstantiator.instance.seats.Select(s => s.GetComponent<SevenStudCardsSeatComponent>()).ToList();
        // Only the first four card slots are compared.
        Func<int, string> shown = i => string.Join(",", seats[i].cards.Take(4).Select(c => c.playingCard.number.Value));
        Assert.Equal("10,20,30,40", shown(0));
        Assert.True(seats[0].cardsOpened.Value);
        // bob folded, so his cards stay hidden.
        Assert.Equal("-1,-1,-1,-1", shown(1));
        Assert.False(seats[1].cardsOpened.Value);
        // carol's partly revealed cards before the winner do not mark her seat as opened.
        Assert.False(seats[3].cardsOpened.Value);
    }
}
