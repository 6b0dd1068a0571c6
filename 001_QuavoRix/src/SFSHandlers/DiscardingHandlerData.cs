/*
 * Payload readers for the discard phase: a turn notice with timer, counter and round number, the
 * result of one player's discard, and an end-of-round signal. Each constructor reads its keys once
 * into public fields.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class DiscardTurnStatusData
    {
        public const string Cmd = "DiscardTurnStatus";

        public string whoseTurn;
        public int discardingTimer;
        public int counter;
        public int roundNo;

        public DiscardTurnStatusData(SFSObject dataObject)
        {
            whoseTurn = dataObject.GetUtfStringSafe("whoseTurn");
            discardingTimer = dataObject.GetIntSafe("discardingTimer");
            counter = dataObject.GetIntSafe("counter");
            roundNo = dataObject.GetIntSafe("roundNo");
        }
    }

    public class BadugiDiscardedCardsData
    {
        public const string Cmd = "BadugiDiscardedCards";

        public string playerName;
        public int count;
        public int[] replacedCardsIndexes;
        public string[] playersName;
        public string[] cards;

        public BadugiDiscardedCardsData(SFSObject dataObject)
        {
            playerName = dataObject.GetUtfStringSafe("playerName");
            // The count comes from "replacedCardCount" and is read apart from the arrays, so
            // nothing here checks it against replacedCardsIndexes.Length.
            count = dataObject.GetIntSafe("replacedCardCount");
            // The wire key is "discardedCardIndex", not the field name.
            replacedCardsIndexes = dataObject.GetIntArraySafe("discardedCardIndex");
            playersName = dataObject.GetUtfStringArraySafe("playersName");
            cards = dataObject.GetUtfStringArraySafe("cards");
        }
    }

    public class DiscardingRoundOverData
    {
        public const string Cmd = "DiscardingRoundOver";

        /// <summary>
        /// The payload is ignored, so the command name is the only thing this class carries.
        /// </summary>
        public DiscardingRoundOverData(Sfs2X.Entities.Data.SFSObject dataObject)
        {
        }
    }
}
