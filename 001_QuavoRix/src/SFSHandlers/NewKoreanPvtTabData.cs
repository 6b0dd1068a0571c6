/*
 * Reads one newly added KoreanPvt tab with the same five keys that KoreanPvtTabData reads as
 * arrays, one value per key instead of one array.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class NewKoreanPvtTabData
    {
        public const string Cmd = "NewKoreanPvtTabData";

        public int pvtTabId;
        public string pvtTabName;
        public int pvtGameId;
        public int pvtGameGroupId;
        public string pvtGameName;


        public NewKoreanPvtTabData(SFSObject dataObject)
        {
            pvtTabId = dataObject.GetIntSafe("pvtTabId");
            pvtTabName = dataObject.GetUtfStringSafe("pvtTabName");
            pvtGameId = dataObject.GetIntSafe("pvtGameId");
            pvtGameGroupId = dataObject.GetIntSafe("pvtGameGroupId");
            pvtGameName = dataObject.GetUtfStringSafe("pvtGameName");
        }
    }
}
