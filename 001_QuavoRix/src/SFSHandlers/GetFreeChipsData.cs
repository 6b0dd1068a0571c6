/*
 * Reads a GetFreeChips reply, the chips refilled (parsed from a string) and the attempts left, and
 * builds the outgoing request object that carries a game key and a money type.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class GetFreeChipsData
    {
        public const string Cmd = "GetFreeChips";
        public double refilledChips;
        public int remainingAttempts;

        public GetFreeChipsData(SFSObject dataObject)
        {
            refilledChips = dataObject.GetUtfStringSafe("refilledChips").ParseToDouble(0);
            remainingAttempts = dataObject.GetIntSafe("remainingAttempts");
        }

        /// <summary>
        /// GameTable.GameInfo holds a gameKey and a moneyType that can be passed here.
        /// </summary>
        public static SFSObject OutObj(string gameKey, string moneyType)
        {
            SFSObject dataObject = new SFSObject();
            dataObject.PutUtfString("gameKey", gameKey);
            dataObject.PutUtfString("moneyType", moneyType);
            return dataObject;
        }
    }
}
