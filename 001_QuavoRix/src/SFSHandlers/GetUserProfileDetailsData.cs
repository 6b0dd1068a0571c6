/*
 * Turns two server messages into plain fields: a profile-details reply and an avatar-change
 * notice. Each class decodes its fields in the constructor from the SFSObject the server sent and
 * names its command in Cmd. Callers read the public fields after construction; neither class
 * builds an outgoing object.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class GetUserProfileDetailsData //received
    {
        public const string Cmd = "GetUserProfileDetails";
        public bool status;
        public int userId;
        public string userName;
        public string emailId;
        public string dob;
        public int userAvatarId;
        public string userAvatarThumb;
        public string userAvatar;
        public int nationalityId;
        public string nationalityName;
        public string mobile;
        public string message;
        public GetUserProfileDetailsData(SFSObject dataObject)
        {
            // status and message come in the same reply as the profile fields, so a caller can
            // check status before using the rest.
            status = dataObject.GetBoolSafe("status");
            userId = dataObject.GetIntSafe("userId");
            userName = dataObject.GetUtfStringSafe("userName");
            emailId = dataObject.GetUtfStringSafe("emailId");
            dob = dataObject.GetUtfStringSafe("dob");
            userAvatarId = dataObject.GetIntSafe("userAvatarId");
            userAvatarThumb = dataObject.GetUtfStringSafe("userAvatarThumb");
            userAvatar = dataObject.GetUtfStringSafe("userAvatar");
            nationalityId = dataObject.GetIntSafe("nationalityId");
            nationalityName = dataObject.GetUtfStringSafe("nationalityName");
            mobile = dataObject.GetUtfStringSafe("mobile");
            message = dataObject.GetUtfStringSafe("message");
        }
    }

    public class AvatarUpdateData //received
    {
        public const string Cmd = "AvatarUpdate";
        public int updatedAvatarId;
        public string updatedAvatar;
        public string updatedAvatarThumb;
        public long timeStamp;
        public AvatarUpdateData(SFSObject dataObject)
        {
            // The avatar id arrives as text and goes through ParseToInt, while the profile reply
            // above reads userAvatarId directly as an int, so the same kind of id has two
            // different wire types.
            updatedAvatarId = dataObject.GetUtfStringSafe("updatedAvatarId").ParseToInt();
            updatedAvatarThumb = dataObject.GetUtfStringSafe("updatedAvatarThumb");
            updatedAvatar = dataObject.GetUtfStringSafe("updatedAvatar");
            timeStamp = dataObject.GetLongSafe("timeStamp");
        }
    }
}
