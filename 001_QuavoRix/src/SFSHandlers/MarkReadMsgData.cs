/*
 * Reads the status and message reply for MarkReadMsg and builds the request, which carries the
 * current user's id and the message row id.
 */
using UnityEngine;
using Sfs2X.Entities.Data;


namespace SFSHandlers
{
    public class MarkReadMsgData
    {
        public const string Cmd = "MarkReadMsg";

        public bool status;
        public string message;

        public MarkReadMsgData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            message = dataObject.GetUtfStringSafe("message");
        }

        public static SFSObject OutObject(int msgRowId)
        {
            var outObject = new SFSObject();
            outObject.PutInt("userId", UserStatics.id);
            // Uses the same keys as the DeleteMessage request; only the command differs.
            outObject.PutInt("messageRowId", msgRowId);
            return outObject;
        }
    }
}
