using Sfs2X.Entities;

/// <summary>
/// The signed-in user. id and username are the Values of Id and Username, so both forms are one value.
/// </summary>
public static class UserStatics
{
    public static readonly ObservableVariable<int> Id = new ObservableVariable<int>();
    public static readonly ObservableVariable<string> Username = new ObservableVariable<string> { Value = string.Empty };

    public static int id { get { return Id.Value; } set { Id.Value = value; } }
    public static string username { get { return Username.Value; } set { Username.Value = value; } }

    public static bool isGuest = true;
    public static bool isAgentsUser;
    public static string email = string.Empty;
    public static string fullName = string.Empty;
    public static string avatar = string.Empty;
    public static string avatar2 = string.Empty;
    public static int avatarid;
    public static string dob = string.Empty;
    public static int nationalityId;
    public static string nationality = string.Empty;
    public static string mobile = string.Empty;
    public static int agentId;
    public static string currencySign = "$";
    public static string lastTableOfLastSession = string.Empty;
    public static User sfsProfile;

    public static string avatarUrl { get { return GameStatics.BaseURLAvatar + avatar; } }
    public static string avatar2Url { get { return GameStatics.BaseURLAvatar + avatar2; } }

    // The table options last chosen in the lobby; the table asks the server for a seat with them.
    public static class TablePrefs
    {
        public static string gameName = string.Empty;
        public static int serverId, stadiumId, cardType, stakeId, gameTypeId, potTypeId, maxPlayerId, gameSpeedId;
        public static int preferredServerId, preferredStadiumId;
    }

    public static void ResetData()
    {
        id = 0;
        username = string.Empty;
        isGuest = true;
        isAgentsUser = false;
        email = fullName = avatar = avatar2 = dob = nationality = mobile = lastTableOfLastSession = string.Empty;
        avatarid = nationalityId = agentId = 0;
        sfsProfile = null;
    }
}
