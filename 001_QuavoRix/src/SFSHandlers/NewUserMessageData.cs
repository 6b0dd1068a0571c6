/*
 * Reads a single pushed user message into scalar fields.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class NewUserMessageData
    {
        public const string Cmd = "NewUserMessage";

        public int messageId;
        public string senderName;
        public string messageText;
        public string msgDateTime;
        public string senderAvatar;
        public bool readStatus;

        public NewUserMessageData(SFSObject dataObject)
        {
            // The keys match those GetUserMessagesData reads as arrays, so one pushed message
            // carries the same fields as one row of that list, with readStatus also a bool.
            messageId = dataObject.GetIntSafe("messageId");
            readStatus = dataObject.GetBoolSafe("readStatus");
            senderName = dataObject.GetUtfStringSafe("senderName");
            msgDateTime = dataObject.GetUtfStringSafe("msgDateTime");
            senderAvatar = dataObject.GetUtfStringSafe("senderAvatar");
            messageText = dataObject.GetUtfStringSafe("messageText");
        }
    }
}
