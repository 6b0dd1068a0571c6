/*
 * Reads the status and message reply for DeleteUserMessage and builds its request.
 */
using Sfs2X.Entities.Data;


namespace SFSHandlers
{
    public class DeleteUserMessageData
    {
        public const string Cmd = "DeleteUserMessage";
        public bool status;
        public string message;

        public DeleteUserMessageData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            message = dataObject.GetUtfStringSafe("message");
        }

        public static SFSObject OutObject(int msgId)
        {
            var outObject = new SFSObject();
            // Only the message id goes out; unlike DeleteMessageData, no user id is attached.
            outObject.PutInt("messageId", msgId);
            return outObject;
        }
    }
}
