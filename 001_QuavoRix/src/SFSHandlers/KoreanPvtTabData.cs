/*
 * Unpacks the KoreanPvt tab list into five arrays of tab and game details. Each is read with 0 as
 * its size argument rather than sized by pvtTabId.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class KoreanPvtTabData
    {
        public const string Cmd = "KoreanPvtTabData";

        public int[] pvtTabId;
        public string[] pvtTabName;
        /// <summary>
        /// Keys here match those that NewKoreanPvtTabData reads for a single tab.
        /// </summary>
        public int[] pvtGameId;
        public int[] pvtGameGroupId;
        public string[] pvtGameName;


        public KoreanPvtTabData(SFSObject dataObject)
        {
            pvtTabId = dataObject.GetIntArraySafe("pvtTabId", 0);
            pvtTabName = dataObject.GetUtfStringArraySafe("pvtTabName", 0);
            pvtGameId = dataObject.GetIntArraySafe("pvtGameId", 0);
            pvtGameGroupId = dataObject.GetIntArraySafe("pvtGameGroupId", 0);
            pvtGameName = dataObject.GetUtfStringArraySafe("pvtGameName", 0);
        }
    }
}
