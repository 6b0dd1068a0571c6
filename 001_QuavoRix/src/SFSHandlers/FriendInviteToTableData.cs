/*
 * Builds the FriendInviteToTable request from the current user's id; the reply constructor reads
 * nothing.
 */
namespace SFSHandlers
{
    public class FriendInviteToTableData
    {
        public const string cmd = "FriendInviteToTable";

        #region Handlers

        public FriendInviteToTableData(Sfs2X.Entities.Data.SFSObject dataObj)
        {
        }

        public static Sfs2X.Entities.Data.SFSObject OutObject(string toUsers)
        {
            var outObject = new Sfs2X.Entities.Data.SFSObject();
            outObject.PutInt("fromUserId", UserStatics.id);
            // The toUsers string is sent unchanged under the key "toUserId".
            outObject.PutUtfString("toUserId", toUsers);
            return outObject;
        }

        #endregion Handlers
    }
}
