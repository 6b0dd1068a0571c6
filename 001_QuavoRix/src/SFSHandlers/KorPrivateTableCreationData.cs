/*
 * Reads the reply to a private table creation request, which is a status, a table name and a
 * message. The static GetOutObject builds that request by packing eleven arguments into an
 * SFSObject.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class KorPrivateTableCreationData
    {
        public const string Cmd = "KorPrivateTableCreation";

        public bool status;
        public string tableName;
        public string message;

        public KorPrivateTableCreationData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            tableName = dataObject.GetUtfStringSafe("tableName");
            message = dataObject.GetUtfStringSafe("message");
        }

        /// <summary>
        /// Several wire keys differ from the parameter names: maxPlayerCount goes out as
        /// "maxPlayer", forcedBetPlayerCount as "forcedBet" and AOBAmt as "aOBAmt".
        /// </summary>
        public static SFSObject GetOutObject(int gameId, int studCardType, int betRuleId, int titleId, int channelId, string AOBAmt,
                                                        int maxPlayerCount, int forcedBetPlayerCount, int speedId, string password, string moneyType)
        {
            SFSObject dataObject = new SFSObject();
		
            dataObject.PutInt("gameId", gameId);
            dataObject.PutInt("studCardType", studCardType);
            dataObject.PutInt("betRuleId", betRuleId);
            dataObject.PutInt("titleId", titleId);
            dataObject.PutInt("channelId", channelId);
            // AOBAmt is sent as a UTF string, not a number, so callers must format it before
            // passing it in.
            dataObject.PutUtfString("aOBAmt", AOBAmt);
            dataObject.PutInt("maxPlayer", maxPlayerCount);
            dataObject.PutInt("forcedBet", forcedBetPlayerCount);
            dataObject.PutInt("speedId", speedId);
            dataObject.PutUtfString("password", password);
            dataObject.PutUtfString("moneyType", moneyType);

            return dataObject;
        }
    }
}
