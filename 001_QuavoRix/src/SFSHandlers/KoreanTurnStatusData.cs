/*
 * Reads one betting-turn notice: whose turn it is, the timer and counter, which bets are allowed,
 * and the bet amounts.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class KoreanTurnStatusData
    {
        public const string Cmd = "KoreanTurnStatus";
        public int counter;
        public int bettingTimer;
        public string whoseTurn;
        public bool bankruptcyCall;
        public bool isBet;
        public bool allInAllowed;
        public bool checkAllowed;
        public double currentBet;
        public double anteAmt;
        public double doubleAmt;
        public double halfBet;
        public double fullBet;
        public short allowedBetType;

        public KoreanTurnStatusData(SFSObject dataObject)
        {
            counter = dataObject.GetIntSafe("counter");
            bettingTimer = dataObject.GetIntSafe("bettingTimer");
            whoseTurn = dataObject.GetUtfStringSafe("whoseTurn");
            // The one short value in the payload, read with GetShortSafe rather than as an int.
            allowedBetType = dataObject.GetShortSafe("allowedBetType");
            bankruptcyCall = dataObject.GetBoolSafe("bankruptcyCall");
            isBet = dataObject.GetBoolSafe("isBet");
            allInAllowed = dataObject.GetBoolSafe("allInAllowed");
            checkAllowed = dataObject.GetBoolSafe("checkAllowed");

            // Amounts arrive as strings and go through ParseToDouble with 0 as its argument, while
            // the flags and counters above arrive as native types.
            currentBet = dataObject.GetUtfStringSafe("currentBet").ParseToDouble(0);
            anteAmt = dataObject.GetUtfStringSafe("anteAmt").ParseToDouble(0);
            doubleAmt = dataObject.GetUtfStringSafe("doubleAmt").ParseToDouble(0);
            halfBet = dataObject.GetUtfStringSafe("halfBet").ParseToDouble(0);
            fullBet = dataObject.GetUtfStringSafe("fullBet").ParseToDouble(0);
        }
    }
}
