/*
 * Drives the table view from server messages for one room. OnEnable attaches OnServerMessage to
 * the room's server connection and OnDisable detaches it; OnServerMessage drops messages for other
 * rooms and routes each known command to a handler that updates seats, pot and the total pot text.
 * Seats are found by username and mySeat is the first slot when the own name is listed. Info
 * resets and refills the table and sets infoReceived, which WaitForInfo polls to drop the loading
 * screen; Winner ends the hand.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

/// <summary>
/// The table of the old system: it fills the seats, pot and turn panel from the server's table messages for the
/// window's room. playersSeats[0] is the own seat: the list is turned so that the player sits there.
/// </summary>
public class GameTable : MonoBehaviour {
    /// <summary>
    /// Player only when the own name is in PlayersInfo with a true type flag; otherwise Observer,
    /// set in OnPlayersInfo.
    /// </summary>
    public enum MyState { Observer, Player }

    /// <summary>
    /// Every field is overwritten by OnInfo on each Info message.
    /// </summary>
    [Serializable]
    public class GameInfo {
        public string tableName, gameName, moneyType, gameKey;
        public double minBuyIn, maxBuyIn, bigBlind;
        public int serverId, stakeId, gameTypeId, stadiumId;
    }

    /// <summary>
    /// endOfGameReached is set by OnWinner and cleared by OnGameRestarted.
    /// </summary>
    [Serializable]
    public class Timer {
        public bool endOfGameReached;
    }

    /// <summary>The own seat's room data; null until the server sends it.</summary>
    public class SeatInfo {
        public RoomUserInfo roomUserInfo;
    }
    public class RoomUserInfo {
        public float rebuy;
    }

    public GameRoom gameRoom;
    public GameInfo gameInfo = new GameInfo();
    public Timer timer = new Timer();
    /// <summary>
    /// Fixed seat slots; OnPlayersInfo shows server index (s + me) % length in slot s and activates
    /// only taken slots.
    /// </summary>
    public GameSeat[] playersSeats = new GameSeat[0];
    public GamePot pot;
    public Text totalPotText;
    public Transform winnerPotElements;

    /// <summary>
    /// playersSeats[0] when the own name is listed, otherwise null, even for an observer; the turn
    /// and discard panels only open through it.
    /// </summary>
    [NonSerialized] public GameSeat mySeat;
    [NonSerialized] public SeatInfo thisSeat;
    public MyState myCurrentState = MyState.Observer;
    public bool gameRunning;
    /// <summary>
    /// Set by OnInfo and never cleared here, so WaitForInfo ends after the first Info.
    /// </summary>
    bool infoReceived;

    /// <summary>
    /// Without a server connection no handler is attached, so OnServerMessage is not called from
    /// here.
    /// </summary>
    void OnEnable() {
        if (gameRoom.serverConnection != null) {
            gameRoom.serverConnection.ServerMessageReceived += OnServerMessage;
        }
    }

    /// <summary>
    /// Detaches the same handler so a disabled table no longer updates; the null check matches
    /// OnEnable's.
    /// </summary>
    void OnDisable() {
        if (gameRoom.serverConnection != null) {
            gameRoom.serverConnection.ServerMessageReceived -= OnServerMessage;
        }
    }

    /// <summary>Started once the room is joined: the loading screen stays until the room's Info has come.</summary>
    IEnumerator WaitForInfo() {
        gameRoom.ShowLoadingScreen();
        // Polls once per frame until OnInfo sets the flag; if Info never comes the loading screen
        // stays.
        while (!infoReceived) {
            yield return null;
        }
        gameRoom.HideLoadingScreen();
    }

    /// <summary>
    /// Returns the first seat whose username matches by GameStatics.CompareUsernames, or null;
    /// every caller skips names that have no seat.
    /// </summary>
    public GameSeat GetSeatFromName(string username) {
        for (int i = 0; i < playersSeats.Length; i++) {
            if (GameStatics.CompareUsernames(playersSeats[i].username.Value, username)) {
                return playersSeats[i];
            }
        }
        return null;
    }

    /// <summary>
    /// With a server connection the message is addressed to this room's name; otherwise it goes as
    /// a plain SFS extension request with no room.
    /// </summary>
    public void SendToServer(string cmd, SFSObject dataObj) {
        if (gameRoom.serverConnection != null) {
            gameRoom.serverConnection.SendMessageToServer(cmd, gameRoom.sfsRoomName, dataObj);
        } else {
            SFS.SendExtensionRequest(cmd, dataObj);
        }
    }

    /// <summary>
    /// Unknown commands are ignored. Most handlers get a parsed data object, but Info and
    /// BettingRoundOver get the raw SFSObject because keys beyond the parsed class are read from
    /// it.
    /// </summary>
    void OnServerMessage(string cmd, string room, SFSObject dataObj) {
        if (!room.Equals(gameRoom.sfsRoomName)) {
            return;
        }
        switch (cmd) {
            case SFSHandlers.InfoData.Cmd: OnInfo(dataObj); break;
            case SFSHandlers.PlayersInfoData.Cmd: OnPlayersInfo(new SFSHandlers.PlayersInfoData(dataObj)); break;
            case "GameRestarted": OnGameRestarted(); break;
            case SFSHandlers.DealerInfoData.Cmd: OnDealer(new SFSHandlers.DealerInfoData(dataObj).dealer); break;
            case SFSHandlers.BlindInfoData.Cmd: OnBlindInfo(new SFSHandlers.BlindInfoData(dataObj)); break;
            case SFSHandlers.UpdateAmountOfUserData.Cmd: OnUpdateAmount(new SFSHandlers.UpdateAmountOfUserData(dataObj)); break;
            case SFSHandlers.TurnStatusData.Cmd: OnTurnStatus(new SFSHandlers.TurnStatusData(dataObj)); break;
            case SFSHandlers.DiscardTurnStatusData.Cmd: OnDiscardTurnStatus(new SFSHandlers.DiscardTurnStatusData(dataObj)); break;
            case SFSHandlers.PlayerBetData.Cmd: OnPlayerBet(new SFSHandlers.PlayerBetData(dataObj)); break;
            case SFSHandlers.BettingRoundData.Cmd: OnBettingRoundOver(dataObj); break;
            case SFSHandlers.PlayerCardsData.Cmd: OnPlayerCards(new SFSHandlers.PlayerCardsData(dataObj)); break;
            case SFSHandlers.WinnerData.Cmd: OnWinner(new SFSHandlers.WinnerData(dataObj)); break;
        }
    }

    /// <summary>
    /// Rebuilds the whole table from one snapshot. The order matters: OnGameRestarted clears seats
    /// and pot first, OnPlayersInfo then places players, and only then can OnDealer and the folded
    /// marks find seats by name.
    /// </summary>
    void OnInfo(SFSObject dataObj) {
        var data = new SFSHandlers.InfoData(dataObj);
        gameInfo.tableName = data.tableDisplayName;
        gameInfo.gameName = data.gameType;
        gameInfo.minBuyIn = data.minBuyIn;
        gameInfo.bigBlind = data.bigBlind;
        // The old table's Info also names the table's money type, buy-in range and lobby ids.
        gameInfo.moneyType = dataObj.GetUtfStringSafe("moneyType");
        gameInfo.gameKey = dataObj.GetUtfStringSafe("gameKey");
        gameInfo.maxBuyIn = dataObj.GetUtfStringSafe("maxBuyIn").ParseToDouble(0);
        gameInfo.serverId = dataObj.GetIntSafe("serverId");
        gameInfo.stakeId = dataObj.GetIntSafe("stakeId");
        gameInfo.gameTypeId = dataObj.GetIntSafe("gameTypeId");
        gameInfo.stadiumId = dataObj.GetIntSafe("stadiumId");

        OnGameRestarted();
        OnPlayersInfo(new SFSHandlers.PlayersInfoData(dataObj));
        OnDealer(data.dealer);
        // Folded names with no seat are skipped.
        for (int i = 0; i < data.foldedPlayers.Length; i++) {
            var seat = GetSeatFromName(data.foldedPlayers[i]);
            if (seat != null) seat.SetAsFolded(true);
        }
        // Set only after the seats are filled, so the loading screen does not drop onto an empty
        // table.
        infoReceived = true;
    }

    void OnPlayersInfo(SFSHandlers.PlayersInfoData data) {
        // me is -1 when the own name is absent; Math.Max below turns that into no rotation.
        int me = Array.FindIndex(data.playersName, n => GameStatics.CompareUsernames(n, UserStatics.username));
        // A listed name with a false type flag still counts as Observer, though mySeat is set for
        // it.
        myCurrentState = me >= 0 && data.playersType[me] ? MyState.Player : MyState.Observer;
        mySeat = me >= 0 ? playersSeats[0] : null;
        for (int s = 0; s < playersSeats.Length; s++) {
            // With 6 slots and the player at server index 2, slot 0 shows index 2, slot 1 index 3,
            // and slot 4 index (4 + 2) % 6 = 0.
            int i = (s + Math.Max(me, 0)) % playersSeats.Length;
            var seat = playersSeats[s];
            // With 6 slots, 4 names and me = 2, slots 2 and 3 map to indexes 4 and 5, which are
            // out of range, so those slots are hidden.
            bool taken = i < data.playersName.Length && !string.IsNullOrEmpty(data.playersName[i]);
            seat.gameObject.SetActive(taken);
            if (taken) {
                // The dealer flag is taken from the seat's current indicator so a refresh keeps
                // it; i is the server index, not the slot.
                seat.UpdateInfo(data.playersName[i], data.playersAvatar[i], i, data.playersAmount[i], seat.dealerIndicator.activeSelf);
                seat.SetType(data.playersType[i]);
                // Seats whose type flag is false are drawn at half opacity.
                seat.SetOpacity(data.playersType[i] ? 1 : 0.5f);
            } else {
                // Hidden slots get an empty name so the previous player's name is not left on
                // them.
                seat.SetUsername(string.Empty);
            }
        }
    }

    /// <summary>
    /// Clears every seat, the pot and the total text for a new hand; called on GameRestarted and at
    /// the start of each Info.
    /// </summary>
    void OnGameRestarted() {
        for (int i = 0; i < playersSeats.Length; i++) {
            var seat = playersSeats[i];
            seat.ClearOldCards();
            // Both the shown cards and the seat's card list are cleared, as OnPlayerCards also
            // does before adding.
            seat.playerCards.cards.Clear();
            seat.UpdateCoveredCards(true);
            seat.SetAsFolded(false);
            seat.SetAsWinner(false);
            seat.ShowBet(false);
            seat.UpdatePlacedBetAmount(0);
            seat.UpdateChipsStack(0);
            seat.ShowTurn(false);
            seat.ResetCounter();
        }
        pot.ResetPots();
        totalPotText.text = "0";
        timer.endOfGameReached = false;
    }

    /// <summary>
    /// Sets the indicator on matching seats and clears it on all others, so only the current dealer
    /// keeps it.
    /// </summary>
    void OnDealer(string dealer) {
        for (int i = 0; i < playersSeats.Length; i++) {
            playersSeats[i].dealerIndicator.SetActive(GameStatics.CompareUsernames(playersSeats[i].username.Value, dealer));
        }
    }

    /// <summary>
    /// With a small blind of 5 and a big blind of 10, the seats show SB 5 and BB 10 and 15 goes to
    /// pot.UpdatePots; the total text then shows the pot's currentPotAmount. Blinds mark the hand
    /// as running.
    /// </summary>
    void OnBlindInfo(SFSHandlers.BlindInfoData data) {
        ShowBlind(data.smallBlindPlayer, data.smallBlind, true);
        ShowBlind(data.bigBlindPlayer, data.bigBlind, false);
        pot.UpdatePots(data.smallBlind + data.bigBlind);
        pot.UpdateChipsStack();
        totalPotText.text = pot.currentPotAmount.ToFormattedString();
        gameRunning = true;
    }

    /// <summary>
    /// Sets one blind indicator and clears the other on that seat; unknown names are skipped. Both
    /// bet values passed are the blind amount.
    /// </summary>
    void ShowBlind(string player, double amount, bool small) {
        var seat = GetSeatFromName(player);
        if (seat == null) return;
        seat.smallBlindIndicator.SetActive(small);
        seat.bigBlindIndicator.SetActive(!small);
        seat.ShowBet(true, small ? "SB" : "BB", amount, amount);
    }

    /// <summary>
    /// playersAmount is indexed with the name's index; unknown names are skipped.
    /// </summary>
    void OnUpdateAmount(SFSHandlers.UpdateAmountOfUserData data) {
        for (int i = 0; i < data.playerNames.Length; i++) {
            var seat = GetSeatFromName(data.playerNames[i]);
            if (seat != null) seat.UpdateAmount(data.playersAmount[i]);
        }
    }

    /// <summary>
    /// Every seat's turn display is turned off except the one whose name matches; the panel opens
    /// only when that is the own seat.
    /// </summary>
    void OnTurnStatus(SFSHandlers.TurnStatusData data) {
        for (int i = 0; i < playersSeats.Length; i++) {
            if (GameStatics.CompareUsernames(playersSeats[i].username.Value, data.whoseTurn)) {
                playersSeats[i].ShowTurn(true, data.counter, data.bettingTimer);
            } else {
                playersSeats[i].ShowTurn(false);
            }
        }
        if (mySeat != null && GameStatics.CompareUsernames(mySeat.username.Value, data.whoseTurn)) {
            mySeat.turnPanel.Show(data);
        }
    }

    /// <summary>
    /// Each seat gets the discard status with its own turn flag; only on the own seat's turn is
    /// turnPanel.ShowDiscard called, which lets MyTurnPanel.Discard send the chosen cards.
    /// </summary>
    void OnDiscardTurnStatus(SFSHandlers.DiscardTurnStatusData data) {
        for (int i = 0; i < playersSeats.Length; i++) {
            bool turn = GameStatics.CompareUsernames(playersSeats[i].username.Value, data.whoseTurn);
            playersSeats[i].ShowDiscardTurnStatus(turn, data.discardingTimer, data.counter);
            // Compared by reference with mySeat, so an observer, whose mySeat is null, never opens
            // the panel.
            if (turn && playersSeats[i] == mySeat) {
                mySeat.UpdateCardsSelection(true);
                mySeat.turnPanel.ShowDiscard();
            }
        }
    }

    /// <summary>
    /// Unknown players are ignored. A fold marks the seat folded; any other bet shows the new
    /// amount and the sum of placedBetAmt and it, so with 20 placed and 30 bet the seat gets 30 and
    /// 50.
    /// </summary>
    void OnPlayerBet(SFSHandlers.PlayerBetData data) {
        var seat = GetSeatFromName(data.betPlayer);
        if (seat == null) return;
        seat.ShowTurn(false);
        if (data.betType.ToLower().Contains("fold")) {
            seat.SetAsFolded(true);
        } else {
            seat.ShowBet(true, data.betType, data.betAmount, seat.placedBetAmt.Value + data.betAmount);
        }
        // The total text takes the server's pot total, not the local pot.
        totalPotText.text = data.totalPotAmt.ToFormattedString();
    }

    /// <summary>
    /// Moves every seat's chip stack to the centre, then passes the raw message to the pot, whose
    /// currentPotAmount then feeds the total text.
    /// </summary>
    void OnBettingRoundOver(SFSObject dataObj) {
        for (int i = 0; i < playersSeats.Length; i++) {
            playersSeats[i].ChipsStacksToCentre();
        }
        pot.UpdatePots(dataObj);
        pot.UpdateChipsStack();
        totalPotText.text = pot.currentPotAmount.ToFormattedString();
    }

    /// <summary>
    /// Replaces each named seat's cards: old ones are cleared, then cards[i] is split into numbers
    /// and a card is added for each.
    /// </summary>
    void OnPlayerCards(SFSHandlers.PlayerCardsData data) {
        for (int i = 0; i < data.playersName.Length; i++) {
            var seat = GetSeatFromName(data.playersName[i]);
            if (seat == null) continue;
            seat.ClearOldCards();
            seat.playerCards.cards.Clear();
            var numbers = data.cards[i].SplitToIntArray(-1);
            for (int j = 0; j < numbers.Length; j++) {
                var card = seat.AddNewCard(numbers[j]);
                // MyTurnPanel.Discard reads this number to send the chosen cards.
                card.number = numbers[j];
                // Cards lie face down; the own ones are peeked at by pressing the card area, shown ones lie open.
                card.Flip(!data.afterShowdownCards && !data.beforeWinner, false);
                seat.playerCards.cards.Add(card);
            }
            // Only set when the combination array has an entry for i; otherwise the previous
            // ranking stays.
            if (data.cardCombination.HasItem(i)) seat.handRanking.Value = data.cardCombination[i];
            seat.FitCards();
            seat.UpdateCoveredCards();
        }
    }

    /// <summary>
    /// Stops every turn display and calls SetAsWinner with each seat's active state and false, then
    /// marks the winners of each pot.
    /// </summary>
    void OnWinner(SFSHandlers.WinnerData data) {
        for (int i = 0; i < playersSeats.Length; i++) {
            playersSeats[i].ShowTurn(false);
            playersSeats[i].SetAsWinner(playersSeats[i].gameObject.activeSelf, false);
        }
        // Only pots that exist both locally and in the message are paired; extra pots on either
        // side are skipped. Winner j of pot i gets playersWinAmount entry j through GetSafe, added
        // to the seat's win amount, so a player winning two pots sums both: 40 + 15 = 55.
        for (int i = 0; i < data.potWinners.Length && i < pot.pots.Count; i++) {
            pot.pots[i].winnerPlayers = data.potWinners[i].SplitToStringArray();
            pot.pots[i].playersWinAmount = data.awardedPotAmounts[i].SplitToDoubleArray();
            for (int j = 0; j < pot.pots[i].winnerPlayers.Length; j++) {
                var seat = GetSeatFromName(pot.pots[i].winnerPlayers[j]);
                if (seat != null) {
                    seat.SetAsWinner(true);
                    seat.winAmount.Value += pot.pots[i].playersWinAmount.GetSafe(j);
                }
            }
        }
        // The pot payout is animated, then the hand is marked over; OnGameRestarted clears
        // endOfGameReached again.
        pot.AnimatePotDistribution(this);
        timer.endOfGameReached = true;
        gameRunning = false;
    }
}
