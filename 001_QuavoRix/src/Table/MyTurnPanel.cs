using UnityEngine;
using Sfs2X.Entities.Data;

/// <summary>
/// The own seat's moves. Show takes the server's TurnStatus for the player; each move sends "PlaceBet" once if
/// the turn allows it, then the turn ends here.
/// </summary>
public class MyTurnPanel : MonoBehaviour {
    public GameTable gameTable;
    public bool hasTurn;
    public bool discardTurn;
    SFSHandlers.TurnStatusData turn;

    public void Show(SFSHandlers.TurnStatusData data) {
        turn = data;
        hasTurn = true;
    }

    public void ShowDiscard() {
        discardTurn = true;
    }

    public void OnIdle() {
        hasTurn = false;
        discardTurn = false;
    }

    public void Fold() { if (hasTurn && !turn.preventFold) PlaceBet("fold", 0); }
    public void Check() { if (hasTurn && turn.checkAllowed) PlaceBet("check", 0); }
    public void Call() { if (hasTurn && !turn.checkAllowed && !turn.isBet) PlaceBet("call", turn.currentBet); }
    public void Bet() { if (hasTurn && turn.isBet) PlaceBet("bet", turn.currentBet); }
    public void Raise() { if (hasTurn && !turn.isBet && turn.raiseAllowed) PlaceBet("raise", turn.minRaiseValue); }
    public void RaiseHalfPot() { RaisePot(0.5); }
    public void RaiseThirdQuarterPot() { RaisePot(0.75); }
    public void RaiseFullPot() { RaisePot(1); }
    public void BringIn() { if (hasTurn && turn.isBringIn) PlaceBet("bringin", turn.bringInValue); }

    /// <summary>A part of the pot, kept within the turn's raise range.</summary>
    void RaisePot(double part) {
        if (!hasTurn || !turn.isBet && !turn.raiseAllowed) return;
        var amount = System.Math.Min(System.Math.Max(gameTable.pot.currentPotAmount * part, turn.minRaiseValue), turn.raiseValue);
        PlaceBet(turn.isBet ? "bet" : "raise", amount);
    }

    void PlaceBet(string betType, double amount) {
        Debug.LogFormat("PlaceBet({0}, {1})", betType, amount);
        gameTable.SendToServer(SFSHandlers.PlaceBetData.Cmd, SFSHandlers.PlaceBetData.GetOutObject(betType, amount, turn.bankruptcyCall, betType));
        hasTurn = false;
    }

    /// <summary>Leaves the seat after this hand.</summary>
    public void Stand() {
        var dataObj = new SFSObject();
        dataObj.PutBool("sitOutNextHand", true);
        gameTable.SendToServer("SitOutNextHand", dataObj);
    }

    /// <summary>Sends the cards selected on the own seat (selectedCardsToDiscard holds a 1 for each).</summary>
    public void Discard() {
        if (!discardTurn) return;
        var seat = gameTable.mySeat;
        var indexes = new System.Collections.Generic.List<int>();
        var cards = new System.Collections.Generic.List<int>();
        for (int i = 0; i < seat.selectedCardsToDiscard.Length && i < seat.playerCards.cards.Count; i++) {
            if (seat.selectedCardsToDiscard[i] == 1) {
                indexes.Add(i);
                cards.Add(seat.playerCards.cards[i].number);
            }
        }
        gameTable.SendToServer(SFSHandlers.DiscardCardsData.Cmd, SFSHandlers.DiscardCardsData.GetOutObject(indexes.Count, indexes.ToArray(), cards.ToArray()));
        discardTurn = false;
    }
}
