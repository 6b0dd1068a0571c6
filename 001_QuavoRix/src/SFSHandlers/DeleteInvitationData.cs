/*
 * Builds the outgoing RemoveInvitation request, which sends the invitation id under the key
 * "r_id". No reply payload is read.
 */
using UnityEngine;

using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class DeleteInvitationData
    {
        public const string Cmd = "RemoveInvitation";

        public DeleteInvitationData() { }

        public static SFSObject OutObject(int id)
        {
            var outObject = new SFSObject();
            outObject.PutInt("r_id", id);
            return outObject;
        }
    }
}
