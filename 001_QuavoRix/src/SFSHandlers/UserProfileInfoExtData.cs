/*
 * Decodes the UserProfileInfo reply into profile, nationality and balance fields in its
 * constructor. Both money balances arrive as text and are converted to doubles, while the two
 * reserve balances stay as the text the server sent.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class UserProfileInfoExtData //received
    {
        public const string Cmd = "UserProfileInfo";
        public string userName;
        public int userAvatarId;
        public string userAvatar;
        public string userAvatarThumb;
        public string emailId;
        public string dob;
        public int nationalityId;
        public string userNationality;
        public string nationalFlagImg;
        public double realMoney;
        public double gameMoney;
        public string mobile;
        public string realReserve;
        public string gameReserve;
        public bool agentsUser;
        public UserProfileInfoExtData(SFSObject dataObject)
        {
            userName = dataObject.GetUtfStringSafe("userName");
            userAvatarId = dataObject.GetIntSafe("userAvatarId");
            emailId = dataObject.GetUtfStringSafe("emailId");
            dob = dataObject.GetUtfStringSafe("dob");
            userAvatar = dataObject.GetUtfStringSafe("userAvatar");
            userAvatarThumb = dataObject.GetUtfStringSafe("userAvatarThumb");
            nationalityId = dataObject.GetIntSafe("nationalityId");
            userNationality = dataObject.GetUtfStringSafe("userNationality");
            // The flag image key is nationalFlagImg here, the same key that UserHistoryData stores
            // as userNationalityFlag.
            nationalFlagImg = dataObject.GetUtfStringSafe("nationalFlagImg");
            // ParseToDouble turns the text into the double field; realReserve and gameReserve
            // below get no such conversion.
            realMoney = dataObject.GetUtfStringSafe("realMoney").ParseToDouble();
            gameMoney = dataObject.GetUtfStringSafe("gameMoney").ParseToDouble();
            mobile = dataObject.GetUtfStringSafe("mobile");
            realReserve = dataObject.GetUtfStringSafe("realReserve");
            gameReserve = dataObject.GetUtfStringSafe("gameReserve");
            // The key here is agentsUser, while AgentUserUpdateData reads agentUser.
            agentsUser = dataObject.GetBoolSafe("agentsUser");
        }
    }
}
