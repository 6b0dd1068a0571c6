/*
 * Turns a friends-list reply into one status flag, one message and a set of parallel arrays with
 * one slot per request. It also builds the outgoing request for that list. The constructor reads
 * requestId first and passes its length to every later array read, so that one count is the size
 * handed to all of them. OutObject is static and needs no instance; it packs only UserStatics.id
 * under "userId".
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class GetFriendsData
    {
        public const string Cmd = "GetFriends";

        public bool status;
        public bool[] reqValidityStatus;
        public int[] requestId;
        public int[] friendId;
        public string[] friendName;
        public string[] friendAvatar;
        public string[] friendLevel;
        public bool[] friendOnlineStatus;
        public string[] friendNationality;
        public string[] friendNationalityFlag;
        public bool[] blockedStatus;
        public int[] requestStatus;
        public string[] sinceDate;
        public string[] friendCurrentGame;
        public string[] gameRooms;
        public string[] gameTypes;
        public string[] gameLocaleTypes;
        public string[] requestMsg;
        public string[] logoutTime;
        public string message;

        /// <summary>
        /// status and message are scalars read with single-value getters; every other field is an
        /// array lined up by position with requestId.
        /// </summary>
        public GetFriendsData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            requestId = dataObject.GetIntArraySafe("requestId", 0);
            // reqValidityStatus is declared before requestId but must be read after it, because
            // its size argument is requestId.Length.
            reqValidityStatus = dataObject.GetBoolArraySafe("reqValidityStatus", requestId.Length);
            // From here on each read passes requestId.Length, so every array is requested at the
            // same length as requestId.
            friendId = dataObject.GetIntArraySafe("friendId", requestId.Length);
            friendName = dataObject.GetUtfStringArraySafe("friendName",
                                                          requestId.Length);
            friendAvatar = dataObject.GetUtfStringArraySafe("friendAvatar",
                                                            requestId.Length);
            friendLevel = dataObject.GetUtfStringArraySafe("friendLevel", requestId.Length);
            friendOnlineStatus = dataObject.GetBoolArraySafe("friendOnlineStatus",
                                                             requestId.Length);
            friendNationality = dataObject.GetUtfStringArraySafe("friendNationality",
                                                                 requestId.Length);
            // The wire key "nationalFlagImg" differs from the field name, so search by key rather
            // than by field when matching payload contents.
            friendNationalityFlag = dataObject.GetUtfStringArraySafe(
                "nationalFlagImg", requestId.Length);
            blockedStatus = dataObject.GetBoolArraySafe("blockedStatus", requestId.Length);
            requestStatus = dataObject.GetIntArraySafe("requestStatus", requestId.Length);
            sinceDate = dataObject.GetUtfStringArraySafe("sinceDate",
                                                         requestId.Length);
            friendCurrentGame = dataObject.GetUtfStringArraySafe("friendCurrentGame",
                                                                 requestId.Length);
            // These three keys are singular ("gameRoom", "gameType", "gameLocaleType") while the
            // fields they fill are plural.
            gameRooms = dataObject.GetUtfStringArraySafe("gameRoom", requestId.Length);
            gameTypes = dataObject.GetUtfStringArraySafe("gameType", requestId.Length);
            gameLocaleTypes = dataObject.GetUtfStringArraySafe("gameLocaleType",
                                                               requestId.Length);
            requestMsg = dataObject.GetUtfStringArraySafe("requestMsg",
                                                          requestId.Length);
            logoutTime = dataObject.GetUtfStringArraySafe("logoutTime", requestId.Length);
            message = dataObject.GetUtfStringSafe("message");
        }

        #region Static methods

        /// <summary>
        /// The request payload holds a single entry: the value of UserStatics.id under "userId".
        /// </summary>
        public static SFSObject OutObject()
        {
            SFSObject dataObject = new SFSObject();
            dataObject.PutInt("userId", UserStatics.id);
            return dataObject;
        }

        #endregion
    }
}
