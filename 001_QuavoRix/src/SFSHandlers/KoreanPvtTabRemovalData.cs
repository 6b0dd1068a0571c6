/*
 * Reads the single pvtTabId of a removal notice, the key that the tab list and new-tab readers
 * also use.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class KoreanPvtTabRemovalData
    {
        public const string Cmd = "KoreanPvtTabRemovalData";
        public int pvtTabId;

        public KoreanPvtTabRemovalData(SFSObject dataObject)
        {
            pvtTabId = dataObject.GetIntSafe("pvtTabId");
        }
    }
}
