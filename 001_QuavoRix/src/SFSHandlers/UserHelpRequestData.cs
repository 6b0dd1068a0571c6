/*
 * Builds a help request with the current user's id as playerId, plus the given email and text. The
 * reply constructor reads nothing.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class UserHelpRequestData
    {
        public const string Cmd = "UserHelpRequest";

        public UserHelpRequestData(SFSObject dataObject)
        {
        }

        public static SFSObject OutObject(string email, string content)
        {
            var outObject = new SFSObject();
            outObject.PutInt("playerId", UserStatics.id);
            outObject.PutUtfString("email", email);
            outObject.PutUtfString("content", content);
            return outObject;
        }
    }
}
