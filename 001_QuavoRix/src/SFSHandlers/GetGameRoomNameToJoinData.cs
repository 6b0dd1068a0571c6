/*
 * Reads a status flag and one table name from a reply whose command string is "GetGameTables", the
 * same text that GetGameTablesData declares.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class GetGameRoomNameToJoinData
    {
        public const string Cmd = "GetGameTables";

        public bool status;
        public string tableName;

        public GetGameRoomNameToJoinData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            tableName = dataObject.GetUtfStringSafe("tableName");
        }
    }
}
