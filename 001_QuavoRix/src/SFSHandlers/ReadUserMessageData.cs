/*
 * Reads the status and message reply for ReadUserMessage and builds its request.
 */
using Sfs2X.Entities.Data;


namespace SFSHandlers
{
    public class ReadUserMessageData
    {
        public const string Cmd = "ReadUserMessage";
        public bool status;
        public string message;

        public ReadUserMessageData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            message = dataObject.GetUtfStringSafe("message");
        }

        public static SFSObject OutObject(int msgId)
        {
            var outObject = new SFSObject();
            // Only the message id is sent; unlike MarkReadMsg, no user id is attached.
            outObject.PutInt("messageId", msgId);
            return outObject;
        }
    }
}
