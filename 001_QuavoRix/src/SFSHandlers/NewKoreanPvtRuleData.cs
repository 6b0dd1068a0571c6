/*
 * Reads one newly added KoreanPvt rule using the same keys that KoreanPvtRuleData reads as arrays.
 * Each field here matches one slot of that list. Ids and the five RR limits are ints, while the
 * game name and bet limit are strings.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class NewKoreanPvtRuleData
    {
        public const string Cmd = "NewKoreanPvtRuleData";

        public int pvtRuleId;
        public int pvtRuleGameId;
        public int pvtRuleGameGroupId;
        public string pvtRuleGameName;
        public int pvtRuleFirstRRLimit;
        public int pvtRuleSecondRRLimit;
        public int pvtRuleThirdRRLimit;
        public int pvtRuleFourthRRLimit;
        public int pvtRuleFifthRRLimit;
        /// <summary>
        /// The bet limit stays a string, as it does in the list reader, so any numeric use has to
        /// parse it first.
        /// </summary>
        public string pvtRuleBetLimit;

        public NewKoreanPvtRuleData(SFSObject dataObject)
        {
            pvtRuleId = dataObject.GetIntSafe("pvtRuleId");
            pvtRuleGameId = dataObject.GetIntSafe("pvtRuleGameId");
            pvtRuleGameGroupId = dataObject.GetIntSafe("pvtRuleGameGroupId");
            pvtRuleGameName = dataObject.GetUtfStringSafe("pvtRuleGameName");
            pvtRuleFirstRRLimit = dataObject.GetIntSafe("pvtRuleFirstRRLimit");
            pvtRuleSecondRRLimit = dataObject.GetIntSafe("pvtRuleSecondRRLimit");
            pvtRuleThirdRRLimit = dataObject.GetIntSafe("pvtRuleThirdRRLimit");
            pvtRuleFourthRRLimit = dataObject.GetIntSafe("pvtRuleFourthRRLimit");
            pvtRuleFifthRRLimit = dataObject.GetIntSafe("pvtRuleFifthRRLimit");
            pvtRuleBetLimit = dataObject.GetUtfStringSafe("pvtRuleBetLimit");
        }
    }

}
