/*
 * Holds one bet history row: the stage id shown, bet codes with their summed bet and win amounts
 * in parallel lists, and the row totals.
 */
using System.Collections.Generic;

namespace QuavoRix
{
    public class BettingRecordItemData : UICollectionItemDataBase
    {
        public string stageId;
        public List<string> betCodes = new List<string>();
        public List<double>
            betAmounts = new List<double>(), 
            winAmounts = new List<double>();
        public double totalBetAmt;
        public double totalWinAmt;

        public override string GetDumpString()
        {
            return string.Format("{0} {1} : {2} {3}", index, stageId, totalBetAmt, totalWinAmt);
        }
    }
}
