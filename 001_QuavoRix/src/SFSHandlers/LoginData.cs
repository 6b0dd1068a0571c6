/*
 * Decodes the server's login reply into fields and builds the outgoing sign-in and sign-up request
 * objects. Sign-in sends an empty object. Sign-up packs the account details, splits the password
 * across a two-element string array through Pass, and adds the local IP address and a fixed client
 * type.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class LoginData // received
    {
        public bool isFirstLogin;
        public int userId;
        public string userName;
        public string lastJoinedTable;
        public string authToken;
        public LoginData(SFSObject dataObject)
        {
            isFirstLogin = dataObject.GetBoolSafe("isFirstLogin");
            // userId uses the library's plain GetInt, unlike the Safe helpers used for the other
            // keys.
            userId = dataObject.GetInt("userId");
            userName = dataObject.GetUtfStringSafe("userName");
            lastJoinedTable = dataObject.GetUtfStringSafe("lastJoinedTable");
            authToken = dataObject.GetUtfStringSafe("authToken");
        }

        public static SFSObject GetSignInObject()
        {
            return new SFSObject();
        }

        public static SFSObject GetSignUpObject(string username, string email, string password, int avatarId, string inviteCode, string deviceType)
        {
            SFSObject dataObject = new SFSObject();
            // A null or empty username or email is sent as an empty string, so both keys are
            // present in every sign-up object; inviteCode and deviceType get no such check.
            if (!string.IsNullOrEmpty(username))
            {
                dataObject.PutUtfString("username", username);
            }
            else
            {
                dataObject.PutUtfString("username", string.Empty);
            }
            if (!string.IsNullOrEmpty(email))
            {
                dataObject.PutUtfString("emailId", email);
            }
            else
            {
                dataObject.PutUtfString("emailId", string.Empty);
            }
            // password gets no null check because Pass reads its Length directly. Example:
            // "abcdefg" has length 7, splits at 3, and becomes "abc" and "defg".
            dataObject.PutUtfStringArray("passList", Pass(password));
            dataObject.PutUtfString("inviteCode", inviteCode);
            dataObject.PutUtfString("deviceType", deviceType);
            dataObject.PutUtfString("browserType", "Unity");
            dataObject.PutUtfString("ipAddress", CustomUtility.GetIPAddress());
            dataObject.PutInt("avtarId", avatarId);
            dataObject.PutByte("actionType", 0);
            return dataObject;
        }

        /// <summary>
        /// Split point is Length / 2 with integer division. The second half takes the rest, so an
        /// odd length puts the extra character there.
        /// </summary>
        static string[] Pass(string p)
        {
            return new string[] { p.Substring(0, p.Length / 2), p.Substring(p.Length / 2) };
        }
    }
}
