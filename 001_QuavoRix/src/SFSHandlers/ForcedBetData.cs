/*
 * Reads a forced-bet update as parallel arrays of player names, bankruptcy flags, bet amounts, bet
 * types and pot amounts.
 */
using UnityEngine;

namespace SFSHandlers
{
    public class ForcedBetData
    {
        public const string Cmd = "ForcedBet";
        public string[] playerNames;
        public bool[] bankruptcyStatus;
        public double[] forcedBetAmts;
        public string[] forcedBetTypes;
        public double[] potAmounts;

        public ForcedBetData(Sfs2X.Entities.Data.SFSObject dataObject)
        {
            playerNames = dataObject.GetUtfStringArraySafe("playerNames");
            bankruptcyStatus = dataObject.GetBoolArraySafe("bankruptcyStatus");
            // Amounts arrive as string arrays and are converted with ParseToDouble. Each array is
            // read on its own, with no shared length.
            forcedBetAmts = dataObject.GetUtfStringArraySafe("forcedBetAmts").ParseToDouble();
            forcedBetTypes = dataObject.GetUtfStringArraySafe("forcedBetTypes");
            potAmounts = dataObject.GetUtfStringArraySafe("potAmounts").ParseToDouble();
        }
    }
}
