/*
 * Reads the jackpot total plus two arrays of percentages and hand rankings.
 */
namespace SFSHandlers
{
    public class JackpotUpdateData
    {
        public const string Cmd = "JackpotUpdate";

        public double[] jackpotPercentage;

        public string[] jackpotHandRanking;

        public double jackpotAmount;

        #region Handlers

        public JackpotUpdateData(Sfs2X.Entities.Data.SFSObject dataObj)
        {
            // Both arrays are read with no length argument, so nothing here ties their lengths
            // together.
            jackpotPercentage = dataObj.GetDoubleArraySafe("jackpotPercentage");
            jackpotHandRanking = dataObj.GetUtfStringArraySafe("jackpotHandRanking");
            jackpotAmount = dataObj.GetDoubleSafe("jackpotAmount");
        }

        #endregion Handlers
    }
}
