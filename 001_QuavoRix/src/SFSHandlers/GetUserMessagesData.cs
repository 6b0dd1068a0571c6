/*
 * Reads a user's message list as parallel arrays sized by messageId, plus a status flag and
 * message text.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class GetUserMessagesData
    {
        public const string Cmd = "GetUserMessages";

        public string message;
        public int[] messageId;
        public string[] messageText;
        public string[] msgDateTime;
        public bool[] readStatus;
        public string[] senderAvatar;
        public string[] senderName;
        public bool status;

        public GetUserMessagesData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            message = dataObject.GetUtfStringSafe("message");
            // Read before the others because its Length is passed to each later read.
            messageId = dataObject.GetIntArraySafe("messageId");
            senderName = dataObject.GetUtfStringArraySafe("senderName", messageId.Length);
            senderAvatar = dataObject.GetUtfStringArraySafe("senderAvatar", messageId.Length);
            messageText = dataObject.GetUtfStringArraySafe("messageText", messageId.Length);
            msgDateTime = dataObject.GetUtfStringArraySafe("msgDateTime", messageId.Length);
            // readStatus arrives as booleans here, while GetMessagesData reads its readStatus as
            // ints.
            readStatus = dataObject.GetBoolArraySafe("readStatus", messageId.Length);
        }
    }
}
