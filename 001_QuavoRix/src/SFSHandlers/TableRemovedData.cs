/*
 * Reads a "TableRemoved" notice carrying a table id, a name and a short gameTableType. The last is
 * fetched with the library's plain GetShort rather than a Safe reader.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class TableRemovedData
    {
        public const string Cmd = "TableRemoved";

        public int gameTableId;
        public string tableName;
        public short gameTableType;

        public TableRemovedData(SFSObject dataObject)
        {
            gameTableId = dataObject.GetIntSafe("gameTableId");
            tableName = dataObject.GetUtfStringSafe("tableName");
            gameTableType = dataObject.GetShort("gameTableType");
        }
    }
}
