/*
 * Reads a TurnStatus message: whose turn it is, the timers, which moves are allowed, and the
 * bring-in, current bet and raise bounds parsed from strings to doubles. GameTable shows the turn
 * on the seat whose username matches whoseTurn and hands the whole object to the own seat's turn
 * panel.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class TurnStatusData
    {
        public const string Cmd = "TurnStatus";
        public int counter;
        public int bettingTimer;
        public string whoseTurn;
        public bool bankruptcyCall;
        public bool raiseAllowed;
        public bool checkAllowed;
        public bool isBet;
        public bool twoBetAllowed;
        public bool isBringIn;
        public bool preventFold;
        public double bringInValue;
        /// <summary>
        /// MyTurnPanel calls and bets currentBet, raises by minRaiseValue, and keeps pot-part
        /// raises between minRaiseValue and raiseValue: with a pot of 100, half pot is 50, and with
        /// min 60 and max 80 it sends 60.
        /// </summary>
        public double currentBet;
        public double minRaiseValue;
        public double raiseValue;

        public TurnStatusData(SFSObject dataObject)
        {
            counter = dataObject.GetIntSafe("counter");
            bettingTimer = dataObject.GetIntSafe("bettingTimer");
            whoseTurn = dataObject.GetUtfStringSafe("whoseTurn");
            bankruptcyCall = dataObject.GetBoolSafe("bankruptcyCall");
            raiseAllowed = dataObject.GetBoolSafe("raiseAllowed");
            checkAllowed = dataObject.GetBoolSafe("checkAllowed");
            isBet = dataObject.GetBoolSafe("isBet");
            twoBetAllowed = dataObject.GetBoolSafe("twoBetAllowed");
            isBringIn = dataObject.GetBoolSafe("isBringIn");
            preventFold = dataObject.GetBoolSafe("preventFold");
            bringInValue = dataObject.GetUtfStringSafe("bringInValue").ParseToDouble(0);
            currentBet = dataObject.GetUtfStringSafe("currentBet").ParseToDouble(0);
            minRaiseValue = dataObject.GetUtfStringSafe("minRaiseValue").ParseToDouble(0);
            raiseValue = dataObject.GetUtfStringSafe("raiseValue").ParseToDouble(0);
        }
    }
}
