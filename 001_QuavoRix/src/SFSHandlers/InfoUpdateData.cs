/*
 * Reads an InfoUpdate message, which carries only a new card distribution time as an int.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class InfoUpdateData
    {
        public const string Cmd = "InfoUpdate";
        public int cardDistributionTime;

        public InfoUpdateData(SFSObject dataObject)
        {
            cardDistributionTime = dataObject.GetIntSafe("cardDistributionTime");
        }
    }
}
