/*
 * Pairs a reader for the DeleteMessage reply, which takes the status flag and message text, with a
 * builder for its request.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class DeleteMessageData
    {
        public const string Cmd = "DeleteMessage";
        public bool status;
        public string message;

        public DeleteMessageData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            message = dataObject.GetUtfStringSafe("message");
        }

        public static SFSObject OutObject(int msgRowId)
        {
            var outObject = new SFSObject();
            // The current user's id is read from UserStatics at call time and sent along with the
            // row id.
            outObject.PutInt("userId", UserStatics.id);
            outObject.PutInt("messageRowId", msgRowId);
            return outObject;
        }
    }
}
