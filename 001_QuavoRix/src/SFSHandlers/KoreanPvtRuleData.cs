/*
 * Unpacks the KoreanPvt rule list into parallel-named arrays of ids, game details, five RR limits
 * and a bet limit. Each array is read with 0 as its size argument, so none takes its size from
 * pvtRuleId. NewKoreanPvtRuleData reads the same keys for one record. KoreanPvtRuleRemovalData
 * carries only the pvtRuleId key.
 */
using Sfs2X.Entities.Data;


namespace SFSHandlers
{
    public class KoreanPvtRuleData
    {
        public const string Cmd = "KoreanPvtRuleData";

        public int[] pvtRuleId;
        public int[] pvtRuleGameId;
        public int[] pvtRuleGameGroupId;
        public string[] pvtRuleGameName;
        public int[] pvtRuleFirstRRLimit;
        public int[] pvtRuleSecondRRLimit;
        public int[] pvtRuleThirdRRLimit;
        public int[] pvtRuleFourthRRLimit;
        public int[] pvtRuleFifthRRLimit;
        /// <summary>
        /// The bet limit is kept as a string, while the five RR limits are ints.
        /// </summary>
        public string[] pvtRuleBetLimit;

        public KoreanPvtRuleData(SFSObject dataObject)
        {
            pvtRuleId = dataObject.GetIntArraySafe("pvtRuleId", 0);
            pvtRuleGameId = dataObject.GetIntArraySafe("pvtRuleGameId", 0);
            pvtRuleGameGroupId = dataObject.GetIntArraySafe("pvtRuleGameGroupId", 0);
            pvtRuleGameName = dataObject.GetUtfStringArraySafe("pvtRuleGameName", 0);
            pvtRuleFirstRRLimit = dataObject.GetIntArraySafe("pvtRuleFirstRRLimit", 0);
            pvtRuleSecondRRLimit = dataObject.GetIntArraySafe("pvtRuleSecondRRLimit", 0);
            pvtRuleThirdRRLimit = dataObject.GetIntArraySafe("pvtRuleThirdRRLimit", 0);
            pvtRuleFourthRRLimit = dataObject.GetIntArraySafe("pvtRuleFourthRRLimit", 0);
            pvtRuleFifthRRLimit = dataObject.GetIntArraySafe("pvtRuleFifthRRLimit", 0);
            pvtRuleBetLimit = dataObject.GetUtfStringArraySafe("pvtRuleBetLimit", 0);
        }
    }
}
