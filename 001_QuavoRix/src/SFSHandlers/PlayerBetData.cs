/*
 * Reads a PlayerBet message: who bet, the bet type and iBet strings, the bet amount and pot total
 * parsed to doubles, and a bankrupt flag.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class PlayerBetData
    {
        public const string Cmd = "PlayerBet";
        public string betPlayer;
        public string betType;
        public string iBet;
        public double betAmount;
        public bool bankrupt;
        public double totalPotAmt;

        public PlayerBetData(SFSObject dataObject)
        {
            betPlayer = dataObject.GetUtfStringSafe("betPlayer");
            // GameTable.OnPlayerBet treats any betType containing "fold", in any case, as a fold.
            betType = dataObject.GetUtfStringSafe("betType");
            iBet = dataObject.GetUtfStringSafe("iBet");
            betAmount = dataObject.GetUtfStringSafe("betAmount").ParseToDouble(0);
            bankrupt = dataObject.GetBoolSafe("bankrupt");
            totalPotAmt = dataObject.GetUtfStringSafe("totalPotAmt").ParseToDouble(0);
        }
    }
}
