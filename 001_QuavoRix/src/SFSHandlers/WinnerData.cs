/*
 * Reads a Winner message: per pot, the winners, awarded amounts and winning combination; each
 * player's bet amount; and the refunds per player, parsed to doubles.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class WinnerData
    {
        public const string Cmd = "Winner";
        public string[] potWinners;
        public string[] awardedPotAmounts;
        public string[] winCombination;
        public string[] winBy;
        public string[] playerNames;
        public string[] playerBetAmounts;
        public string[] refundPlayers;
        public double[] refundAmount;

        public WinnerData(SFSObject dataObject)
        {
            potWinners = dataObject.GetUtfStringArraySafe("potWinners");
            // Each entry is one pot's list in a string; GameTable splits potWinners[i] into names
            // and awardedPotAmounts[i] into doubles and pairs them by index, so winner j gets
            // amount j.
            awardedPotAmounts = dataObject.GetUtfStringArraySafe("awardedPotAmounts", potWinners.Length);
            winCombination = dataObject.GetUtfStringArraySafe("winCombination", potWinners.Length);
            winBy = dataObject.GetUtfStringArraySafe("winBy");
            playerNames = dataObject.GetUtfStringArraySafe("playerNames");
            playerBetAmounts = dataObject.GetUtfStringArraySafe("playerBetAmounts", playerNames.Length);
            refundPlayers = dataObject.GetUtfStringArraySafe("refundPlayers");
            refundAmount = dataObject.GetUtfStringArraySafe("refundAmount", refundPlayers.Length).ParseToDouble();
        }
    }
}
