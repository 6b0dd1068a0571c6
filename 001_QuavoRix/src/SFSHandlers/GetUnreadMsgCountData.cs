/*
 * Reads the reply that gives the unread message count.
 */
using UnityEngine;


namespace SFSHandlers
{
    public class GetUnreadMsgCountData
    {
        public const string Cmd = "GetUnreadMsgCount";
        public bool status;
        public string message;
        public int unreadMsgCount = 0;

        public GetUnreadMsgCountData(Sfs2X.Entities.Data.SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            message = dataObject.GetUtfStringSafe("message");
            // When status is false the count is not read and keeps its initializer of 0.
            if (status)
                unreadMsgCount = dataObject.GetIntSafe("unreadMsgCount");
        }
    }
}
