/*
 * Reads the status and message reply for SendUserMessage and builds the request.
 */
using Sfs2X.Entities.Data;


namespace SFSHandlers
{
    public class SendUserMessageData
    {
        public const string Cmd = "SendUserMessage";

        public bool status;
        public string message;

        public SendUserMessageData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            message = dataObject.GetUtfStringSafe("message");
        }

        public static SFSObject OutObject(string receiver, string msg)
        {
            var outObject = new SFSObject();
            // Sender id and avatar come from UserStatics at call time, and the receiver is named
            // by string, not by id.
            outObject.PutInt("senderId", UserStatics.id);
            outObject.PutUtfString("senderAvatar", UserStatics.avatar);
            outObject.PutUtfString("receiverName", receiver);
            outObject.PutUtfString("message", msg);
            return outObject;
        }
    }
}
