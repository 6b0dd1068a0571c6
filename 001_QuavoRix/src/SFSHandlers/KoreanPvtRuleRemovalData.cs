/*
 * Reads the single pvtRuleId of a removal notice, the same key that the rule list and new-rule
 * readers use.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class KoreanPvtRuleRemovalData
    {
        public const string Cmd = "KoreanPvtRuleRemovalData";
        public int pvtRuleId;

        public KoreanPvtRuleRemovalData(SFSObject dataObject)
        {
            pvtRuleId = dataObject.GetIntSafe("pvtRuleId");
        }
    }
}
