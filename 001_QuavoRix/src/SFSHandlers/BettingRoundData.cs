/*
 * Reads a BettingRoundOver message: the round's pot amounts as doubles and, read after them
 * because their count is passed on, the matching strings of pot players.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class BettingRoundData
    {
        public const string Cmd = "BettingRoundOver";
        public double[] roundPots;
        public string[] roundPotsPlayers;

        public BettingRoundData(SFSObject dataObject)
        {
            roundPots = dataObject.GetDoubleArraySafe("roundPots");
            roundPotsPlayers = dataObject.GetUtfStringArraySafe("roundPotsPlayers", roundPots.Length);
        }
    }
}
