/*
 * Reads the list of table invitations as parallel arrays whose length comes from userInviteStatus,
 * and builds the request for that list. The request object is cached in a static field, and every
 * call returns the same instance.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class GetTableInvitationData
    {
        public const string Cmd = "GetTableInvitation";

        public bool status;
        public bool[] userInviteStatus;
        public string[] userName;
        public string[] currentGame;
        public short[] gameLocaleType;
        public int[] inviteStatus;
        public string[] sinceDate;
        public int[] tableId;
        public string[] gameRoom;
        public double[] buyIn;
        public string[] stake;
        public string[] userInviteMsg;
        public string message;

        public GetTableInvitationData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            // Read first, since its Length is the length argument for every later array read.
            userInviteStatus = dataObject.GetBoolArraySafe("userInviteStatus");
            userName = dataObject.GetUtfStringArraySafe("userName", userInviteStatus.Length);
            tableId = dataObject.GetIntArraySafe("tableId", userInviteStatus.Length);
            // The only short array read. buyIn below is the only double array, read directly
            // rather than parsed from text.
            gameLocaleType = dataObject.GetShortArraySafe("gameLocaleType", userInviteStatus.Length);
            inviteStatus = dataObject.GetIntArraySafe("inviteStatus", userInviteStatus.Length);
            sinceDate = dataObject.GetUtfStringArraySafe("sinceDate", userInviteStatus.Length);
            currentGame = dataObject.GetUtfStringArraySafe("currentGame", userInviteStatus.Length);
            gameRoom = dataObject.GetUtfStringArraySafe("gameRoom", userInviteStatus.Length);
            buyIn = dataObject.GetDoubleArraySafe("buyIn", userInviteStatus.Length);
            stake = dataObject.GetUtfStringArraySafe("stake", userInviteStatus.Length);
            userInviteMsg = dataObject.GetUtfStringArraySafe("userInviteMsg", userInviteStatus.Length);
            // message is read last and does not depend on the arrays.
            message = dataObject.GetUtfStringSafe("message");
        }

        /// <summary>
        /// Shared by all callers for the life of the process, so keys one caller puts on it remain
        /// for the next.
        /// </summary>
        static SFSObject _OutObject;

        public static SFSObject OutObject()
        {
            // Built once and then reused; the user id is set on every call, so it follows
            // UserStatics.id.
            if (_OutObject == null)
            {
                _OutObject = new SFSObject();
            }
            _OutObject.PutInt("userId", UserStatics.id);

            return _OutObject;
        }
    }
}
