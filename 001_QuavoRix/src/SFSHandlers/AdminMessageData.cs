/*
 * Reads one integer, sent under the key "count", into countChange for the AdminMessage command.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class AdminMessageData
    {
        public const string Cmd = "AdminMessage";

        public int countChange;

        public AdminMessageData(SFSObject dataObject)
        {
            countChange = dataObject.GetIntSafe("count");
        }
    }
}
