/*
 * Reads a jackpot win: the names of the winners and the single amount won.
 */
namespace SFSHandlers
{
    public class JackpotHitData
    {
        public const string cmd = "JackpotHit";

        public string[] jackpotWinners;

        public double jackpotAmountWon;

        #region Handlers

        public JackpotHitData(Sfs2X.Entities.Data.SFSObject dataObj)
        {
            jackpotWinners = dataObj.GetUtfStringArraySafe("jackpotWinners");
            // The amount is read directly as a double, not parsed from text.
            jackpotAmountWon = dataObj.GetDoubleSafe("jackpotAmountWon");
        }

        #endregion Handlers
    }
}
