/*
 * Maps server replies and pushes about player statistics, balances, cashier operations, avatars,
 * agents and shop items onto public fields, with one class per command name held in Cmd. Most
 * constructors read their keys from the incoming SFSObject, so a handler builds the class from the
 * message and then reads its fields. Several classes also build the SFSObject for an outgoing
 * request; the builders that fill fromUserName, fromUserId or userId read UserStatics, so the
 * signed-in user must be recorded there before they are called. The two item-list classes read one
 * id array first and pass its length to every other array read.
 */
using Sfs2X.Entities.Data;
using System;

namespace SFSHandlers
{
    /// <summary>
    /// Any use of this class draws a compiler warning. It decodes the same command name as
    /// UserHistoryExtendedData but reads the per-game statistics, such as games played and won,
    /// wins by format, best hand and date, as single values instead of arrays.
    /// </summary>
    [Obsolete("Use UserHistoryExtendedData instad of this")]
    public class UserHistoryData //received
    {
        public const string Cmd = "UserHistory";
        public bool status;
        public int userId;
        public double cash;
        public double chips;
        public string combination;
        public double currentLevelEndPoint;
        public double currentLevelStartPoint;
        public double gameMoney;
        public double goldBalance;
        public double currentTicketCount;
        public double gameWinPercentage;
        public int gold;
        public int isBlock;
        public string level;
        public double maxAmtWon;
        public string message;
        public int multiTableWin;
        public string nextLevel;
        public double nextLevelPoint;
        public double realMoney;
        public int requestStatus;
        public int sitAndGoWin;
        public int ticket;
        public int totalGamesPlayed;
        public int totalGamesWon;
        public int totalTournamentWon;
        public string userAvatar;
        public double userCurrentPoints;
        public string userNationality;
        public string userNationalityFlag;
        public string lastLogin;
        public int stagePoints;
        public int levelUpPoints;
        public int handRankingPoints;
        public int winningPoints;
        public int signupPoints;
        public int loginPoints;
        public string date;
        public string bestWinningCard;
        public double bestHandPotAmt;
        public UserHistoryData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            userId = dataObject.GetIntSafe("userId");
            realMoney = dataObject.GetDoubleSafe("realMoney");
            gameMoney = dataObject.GetDoubleSafe("gameMoney");
            goldBalance = dataObject.GetDoubleSafe("goldBalance");
            // currentTicketCount is a double field filled from an int read, so the value is
            // widened; for example, a count of 3 becomes 3.0.
            currentTicketCount = dataObject.GetIntSafe("currentTicketCount");
            totalGamesPlayed = dataObject.GetIntSafe("totalGamesPlayed");
            totalGamesWon = dataObject.GetIntSafe("totalGamesWon");
            maxAmtWon = dataObject.GetDoubleSafe("maxAmtWon");
            totalTournamentWon = dataObject.GetIntSafe("totalTournamentWon");
            sitAndGoWin = dataObject.GetIntSafe("sitAndGoWin");
            multiTableWin = dataObject.GetIntSafe("multiTableWin");
            // The level names are read as text and the point thresholds below as doubles; each is
            // stored as sent, and no progress is worked out here.
            level = dataObject.GetUtfStringSafe("level");
            nextLevel = dataObject.GetUtfStringSafe("nextLevel");
            bestWinningCard = dataObject.GetUtfStringSafe("bestWinningCard");
            userAvatar = dataObject.GetUtfStringSafe("userAvatar");
            requestStatus = dataObject.GetIntSafe("requestStatus");
            isBlock = dataObject.GetIntSafe("isBlock");
            combination = dataObject.GetUtfStringSafe("combination");
            date = dataObject.GetUtfStringSafe("date");
            gameWinPercentage = dataObject.GetDoubleSafe("gameWinPercentage");
            cash = dataObject.GetDoubleSafe("cash");
            chips = dataObject.GetDoubleSafe("chips");
            gold = dataObject.GetIntSafe("gold");
            ticket = dataObject.GetIntSafe("ticket");
            nextLevelPoint = dataObject.GetDoubleSafe("nextLevelPoint");
            currentLevelStartPoint = dataObject.GetDoubleSafe("currentLevelStartPoint");
            currentLevelEndPoint = dataObject.GetDoubleSafe("currentLevelEndPoint");
            userCurrentPoints = dataObject.GetDoubleSafe("userCurrentPoints");
            userNationality = dataObject.GetUtfStringSafe("userNationality");
            // The flag image comes from the key nationalFlagImg, not from a key that matches the
            // field name.
            userNationalityFlag = dataObject.GetUtfStringSafe("nationalFlagImg");
            bestHandPotAmt = dataObject.GetDoubleSafe("bestHandPotAmt");
            lastLogin = dataObject.GetUtfStringSafe("lastLogin");
            // The six point counters, signup through winning, are read as ints and are separate
            // from the double userCurrentPoints.
            signupPoints = dataObject.GetIntSafe("signupPoints");
            loginPoints = dataObject.GetIntSafe("loginPoints");
            stagePoints = dataObject.GetIntSafe("stagePoints");
            levelUpPoints = dataObject.GetIntSafe("levelUpPoints");
            handRankingPoints = dataObject.GetIntSafe("handRankingPoints");
            winningPoints = dataObject.GetIntSafe("winningPoints");
            message = dataObject.GetUtfStringSafe("message");
        }
        /// <summary>
        /// Builds the request for another player's history. fromUserName comes from
        /// UserStatics.username, so it reflects whoever is signed in when this is called. gameType
        /// defaults to 0 and is sent as a short next to the int gameId. Example:
        /// OutObject("player2", 7) sends toUserName "player2", gameId 7 and gameType 0.
        /// </summary>
        public static SFSObject OutObject(string username, int gameId, short gameType = 0)
        {
            SFSObject dataObject = new SFSObject();
            dataObject.PutUtfString("fromUserName", UserStatics.username);
            dataObject.PutUtfString("toUserName", username);
            dataObject.PutInt("gameId", gameId);
            dataObject.PutShort("gameType", gameType);

            return dataObject;
        }
    }

    /// <summary>
    /// Reads the same command as UserHistoryData but keeps each per-game statistic as an array.
    /// Amounts, percentages, dates and cards are strings, and counts are ints. The class also adds
    /// gameLocaleType and gameType arrays. No shared length is passed to these array reads, unlike
    /// in the shop item lists.
    /// </summary>
    public class UserHistoryExtendedData //received
    {
        public const string Cmd = "UserHistory";
        public bool status;
        public int userId;
        public double cash;
        public double chips;
        public string[] combination;
        public double currentLevelEndPoint;
        public double currentLevelStartPoint;
        public double gameMoney;
        public double goldBalance;
        public double currentTicketCount;
        public string[] gameWinPercentage;
        public int gold;
        public int isBlock;
        public string level;
        public string[] maxAmtWon;
        public string message;
        public int[] multiTableWin;
        public string nextLevel;
        public double nextLevelPoint;
        public double realMoney;
        public int requestStatus;
        public int[] sitAndGoWin;
        public int ticket;
        public int[] totalGamesPlayed;
        public int[] totalGamesWon;
        public int[] totalTournamentWon;
        public string userAvatar;
        public double userCurrentPoints;
        public string userNationality;
        public string userNationalityFlag;
        public string lastLogin;
        public int stagePoints;
        public int levelUpPoints;
        public int handRankingPoints;
        public int winningPoints;
        public int signupPoints;
        public int loginPoints;
        public string[] date;
        public string[] bestWinningCard;
        public string[] bestHandPotAmt;

        public string[] gameLocaleType;
        public string[] gameType;
        public UserHistoryExtendedData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            userId = dataObject.GetIntSafe("userId");
            realMoney = dataObject.GetDoubleSafe("realMoney");
            gameMoney = dataObject.GetDoubleSafe("gameMoney");
            goldBalance = dataObject.GetDoubleSafe("goldBalance");
            currentTicketCount = dataObject.GetIntSafe("currentTicketCount");
            totalGamesPlayed = dataObject.GetIntArraySafe("totalGamesPlayed");
            totalGamesWon = dataObject.GetIntArraySafe("totalGamesWon");
            // maxAmtWon, gameWinPercentage, bestWinningCard and bestHandPotAmt hold one string per
            // entry here, where UserHistoryData reads doubles or a single string, so callers must
            // parse the amounts themselves.
            maxAmtWon = dataObject.GetUtfStringArraySafe("maxAmtWon");
            totalTournamentWon = dataObject.GetIntArraySafe("totalTournamentWon");
            sitAndGoWin = dataObject.GetIntArraySafe("sitAndGoWin");
            multiTableWin = dataObject.GetIntArraySafe("multiTableWin");
            level = dataObject.GetUtfStringSafe("level");
            nextLevel = dataObject.GetUtfStringSafe("nextLevel");
            bestWinningCard = dataObject.GetUtfStringArraySafe("bestWinningCard");
            userAvatar = dataObject.GetUtfStringSafe("userAvatar");
            requestStatus = dataObject.GetIntSafe("requestStatus");
            isBlock = dataObject.GetIntSafe("isBlock");
            combination = dataObject.GetUtfStringArraySafe("combination");
            date = dataObject.GetUtfStringArraySafe("date");
            gameWinPercentage = dataObject.GetUtfStringArraySafe("gameWinPercentage");
            cash = dataObject.GetDoubleSafe("cash");
            chips = dataObject.GetDoubleSafe("chips");
            gold = dataObject.GetIntSafe("gold");
            ticket = dataObject.GetIntSafe("ticket");
            nextLevelPoint = dataObject.GetDoubleSafe("nextLevelPoint");
            currentLevelStartPoint = dataObject.GetDoubleSafe("currentLevelStartPoint");
            currentLevelEndPoint = dataObject.GetDoubleSafe("currentLevelEndPoint");
            userCurrentPoints = dataObject.GetDoubleSafe("userCurrentPoints");
            userNationality = dataObject.GetUtfStringSafe("userNationality");
            userNationalityFlag = dataObject.GetUtfStringSafe("nationalFlagImg");
            bestHandPotAmt = dataObject.GetUtfStringArraySafe("bestHandPotAmt");
            lastLogin = dataObject.GetUtfStringSafe("lastLogin");
            signupPoints = dataObject.GetIntSafe("signupPoints");
            loginPoints = dataObject.GetIntSafe("loginPoints");
            stagePoints = dataObject.GetIntSafe("stagePoints");
            levelUpPoints = dataObject.GetIntSafe("levelUpPoints");
            handRankingPoints = dataObject.GetIntSafe("handRankingPoints");
            winningPoints = dataObject.GetIntSafe("winningPoints");

            // gameLocaleType comes from the lowercase key gamelocale, while gameType reads a key
            // of the same name.
            gameLocaleType = dataObject.GetUtfStringArraySafe("gamelocale");
            gameType = dataObject.GetUtfStringArraySafe("gameType");
            message = dataObject.GetUtfStringSafe("message");
        }

        /// <summary>
        /// Unlike UserHistoryData.OutObject, this request carries only the two user names, with no
        /// gameId or gameType; fromUserName again comes from UserStatics.username.
        /// </summary>
        public static SFSObject OutObject(string username)
        {
            SFSObject dataObject = new SFSObject();
            dataObject.PutUtfString("fromUserName", UserStatics.username);
            dataObject.PutUtfString("toUserName", username);

            return dataObject;
        }
    }

    /// <summary>
    /// Carries only the command name; its constructor takes no message and sets nothing.
    /// </summary>
    public class UserCashierInfoData //received
    {
        public const string Cmd = "UserCashierInfo";
        public UserCashierInfoData()
        {
        }
    }

    public class BalanceUpdateData //received
    {
        public const string Cmd = "BalanceUpdate";
        public double updateAmt;
        public string updateMoneyType;
        public int updateType;
        public BalanceUpdateData(SFSObject dataObject)
        {
            // updateType and updateMoneyType use the library's plain GetInt and GetUtfString,
            // while updateAmt goes through the Safe helper.
            updateType = dataObject.GetInt("updateType");
            updateMoneyType = dataObject.GetUtfString("updateMoneyType");
            updateAmt = dataObject.GetDoubleSafe("updateAmt");
        }
    }

    /// <summary>
    /// A separate command from BalanceUpdate with the same three fields, plus the current balance
    /// as text and a timestamp. Here updateType and updateMoneyType use the Safe helpers, and only
    /// timeStamp uses the plain GetLong.
    /// </summary>
    public class BalUpdateData //received
    {
        public const string Cmd = "BalUpdate";
        public double updateAmt;
        public string updateMoneyType;
        public int updateType;
        public string currBal;
        public long timeStamp;

        public BalUpdateData(SFSObject dataObject)
        {
            updateType = dataObject.GetIntSafe("updateType");
            updateMoneyType = dataObject.GetUtfStringSafe("updateMoneyType");
            updateAmt = dataObject.GetDoubleSafe("updateAmt");
            currBal = dataObject.GetUtfStringSafe("currBal");
            timeStamp = dataObject.GetLong("timeStamp");
        }
    }

    /// <summary>
    /// Extends the BalUpdate shape with transferType and a reserve balance; timeStamp again uses
    /// plain GetLong.
    /// </summary>
    public class BalanceTransferUpdateData //received
    {
        public const string Cmd = "BalTranUpdate";
        public int transferType;
        public double updateAmt;
        public string updateMoneyType;
        public int updateType;
        public string currBal;
        public string currReserveBal;
        public long timeStamp;

        public BalanceTransferUpdateData(SFSObject dataObject)
        {
            updateType = dataObject.GetIntSafe("updateType");
            transferType = dataObject.GetIntSafe("transferType");
            updateMoneyType = dataObject.GetUtfStringSafe("updateMoneyType");
            updateAmt = dataObject.GetDoubleSafe("updateAmt");
            currBal = dataObject.GetUtfStringSafe("currBal");
            // currBal and currReserveBal stay as the server's text, and nothing here parses them
            // into numbers.
            currReserveBal = dataObject.GetUtfStringSafe("currReserveBal");
            timeStamp = dataObject.GetLong("timeStamp");
        }
    }

    /// <summary>
    /// The reply to a balance transfer holds only status and message; GetOutObj builds the matching
    /// request.
    /// </summary>
    public class TransferBalanceData //received
    {
        public const string Cmd = "TransferBalance";
        public bool status;
        public string message;
        public TransferBalanceData(SFSObject dataObj)
        {
            status = dataObj.GetBoolSafe("status");
            message = dataObj.GetUtfStringSafe("message");
        }
        /// <summary>
        /// transferAmt is sent as the caller's string unchanged, so the caller decides its number
        /// format, and transferType goes out as a short.
        /// </summary>
        public static SFSObject GetOutObj(string transferAmt, string moneyType, short transferType)
        {
            SFSObject dataObj = new SFSObject();
            dataObj.PutUtfString("transferAmt", transferAmt);
            dataObj.PutUtfString("moneyType", moneyType);
            dataObj.PutShort("transferType", transferType);
            return dataObj;
        }
    }

    /// <summary>
    /// The three commission rates are read as floats and commBase as text; no rate is combined or
    /// checked here.
    /// </summary>
    public class GetCommissionData //received
    {
        public const string Cmd = "GetCommission";
        public string commBase;
        public float exchangeComm;
        public string message;
        public float remittanceComm;
        public bool status;
        public float taxComm;
        public GetCommissionData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            commBase = dataObject.GetUtfStringSafe("commBase");
            taxComm = dataObject.GetFloatSafe("taxComm");
            exchangeComm = dataObject.GetFloatSafe("exchangeComm");
            remittanceComm = dataObject.GetFloatSafe("remittanceComm");
            message = dataObject.GetUtfStringSafe("message");
        }
    }

    /// <summary>
    /// Lists avatars as parallel arrays of imageId, title, imageName, imageThumb, isPaid, freeChips
    /// and isActive. Unlike the shop lists, no count taken from imageId is passed to the other
    /// reads.
    /// </summary>
    public class GetAllAvatarsData //received
    {
        public const string Cmd = "GetAllAvtars";
        public double[] freeChips;
        public int[] imageId;
        public string[] imageName;
        public string[] imageThumb;
        public int[] isActive;
        public int[] isPaid;
        public string message;
        public bool status;
        public string[] title;

        public GetAllAvatarsData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            imageId = dataObject.GetIntArraySafe("imageId");
            title = dataObject.GetUtfStringArraySafe("title");
            imageName = dataObject.GetUtfStringArraySafe("imageName");
            imageThumb = dataObject.GetUtfStringArraySafe("imageThumb");
            isPaid = dataObject.GetIntArraySafe("isPaid");
            freeChips = dataObject.GetDoubleArraySafe("freeChips");
            // freeChips is the only double array here; isPaid and isActive are int arrays rather
            // than bools.
            isActive = dataObject.GetIntArraySafe("isActive");
            message = dataObject.GetUtfStringSafe("message");
        }

        /// <summary>
        /// The request carries only the signed-in user's id, taken from UserStatics.id.
        /// </summary>
        public static SFSObject OutObject()
        {
            SFSObject obj = new SFSObject();
            obj.PutInt("userId", UserStatics.id);
            return obj;
        }
    }

    /// <summary>
    /// Each agent's id, name and bank details arrive as separate arrays, and each array is read on
    /// its own with no shared count.
    /// </summary>
    public class GetAgentInfoData //received
    {
        public const string Cmd = "GetAgentInfo";
        public int[] agentId;
        public string[] agentName;
        public string[] bankAcName;
        public string[] bankAcNo;
        public string[] bankAddress;
        public string[] bankCountry;
        public string[] bankName;
        public string[] bankSwiftBIC;
        public string message;
        public bool status;
        public GetAgentInfoData(SFSObject getAgentInfoObj)
        {
            status = getAgentInfoObj.GetBoolSafe("status");
            agentId = getAgentInfoObj.GetIntArraySafe("agentId");
            agentName = getAgentInfoObj.GetUtfStringArraySafe("agentName");
            bankName = getAgentInfoObj.GetUtfStringArraySafe("bankName");
            bankAcName = getAgentInfoObj.GetUtfStringArraySafe("bankAcName");
            bankAcNo = getAgentInfoObj.GetUtfStringArraySafe("bankAcNo");
            bankSwiftBIC = getAgentInfoObj.GetUtfStringArraySafe("bankSwiftBIC");
            bankAddress = getAgentInfoObj.GetUtfStringArraySafe("bankAddress");
            bankCountry = getAgentInfoObj.GetUtfStringArraySafe("bankCountry");
            message = getAgentInfoObj.GetUtfStringSafe("message");
        }
    }

    /// <summary>
    /// The reply to this command carries only reqId.
    /// </summary>
    public class DepositAmountExtData //received
    {
        public const string Cmd = "DepositAmount";
        public int reqId;
        public DepositAmountExtData(SFSObject dataObject)
        {
            reqId = dataObject.GetIntSafe("reqId");
        }

        /// <summary>
        /// amount goes out as text from double.ToString() in the invariant culture, not as a double.
        /// userName falls back to the signed-in user when null or empty.
        /// </summary>
        public static SFSObject OutObject(int fromId, int toId, double amount, string username)
        {
            SFSObject dataObject = new SFSObject();
            dataObject.PutInt("fromUserId", fromId);
            dataObject.PutInt("toUserId", toId);
            // Example: 1234.5 is sent as "1234.5" whatever the device culture; a culture that uses
            // a decimal comma would otherwise give "1234,5".
            dataObject.PutUtfString("amount", amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            dataObject.PutUtfString("userName", string.IsNullOrEmpty(username) ? UserStatics.username : username);

            return dataObject;
        }
    }
    public class PayoutExtData //received
    {
        public const string Cmd = "Payout";
        public int reqId;
        public PayoutExtData(SFSObject dataObject)
        {
            reqId = dataObject.GetIntSafe("reqId");
        }

        /// <summary>
        /// Unlike DepositAmountExtData.OutObject, the amount goes out as a double, the sender is
        /// always UserStatics.id, and moneyType is fixed to real_money; the bank fields are passed
        /// through as given.
        /// </summary>
        public static SFSObject OutObject(double amount, string accName, string bankName, string accNo, string bic)
        {
            SFSObject dataObject = new SFSObject();
            dataObject.PutInt("fromUserId", UserStatics.id);
            dataObject.PutDouble("requestAmount", amount);
            dataObject.PutUtfString("acName", accName);
            dataObject.PutUtfString("bankName", bankName);
            dataObject.PutUtfString("acNo", accNo);
            dataObject.PutUtfString("bankSwiftBIC", bic);
            dataObject.PutUtfString("moneyType", "real_money");

            return dataObject;
        }
    }

    /// <summary>
    /// Holds only the agentUser flag from the push.
    /// </summary>
    public class AgentUserUpdateData //received
    {
        public const string Cmd = "AgentUserUpdate";
        public bool agentUser;
        public AgentUserUpdateData(SFSObject dataObject)
        {
            agentUser = dataObject.GetBoolSafe("agentUser");
        }
    }

    /// <summary>
    /// Builds the request that sets a new daily lose limit and exposes the command name used to
    /// send it.
    /// </summary>
    public class UpdateDailyLoseLimitData //sent
    {
        public const string Cmd = "UpdateDailyLoseLimit";
        public UpdateDailyLoseLimitData(SFSObject obj)
        {

        }

        /// <summary>
        /// Instance method, so an object must exist before building the request. The new limit goes
        /// out as text from double.ToString() in the invariant culture.
        /// </summary>
        public SFSObject GetOutObj(double newLimit)
        {
            SFSObject obj = new SFSObject();
            // Example: a limit of 250.75 goes out as "250.75" in every culture.
            obj.PutUtfString("loseLimit", newLimit.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return obj;
        }
    }

    /// <summary>
    /// Carries the remaining and the full daily chip lose limit as doubles, plus a long timestamp,
    /// all read through the Safe helpers.
    /// </summary>
    public class LostChipsUpdateData //received
    {
        public const string Cmd = "LostChipsUpdate";
        public double remainingChipLoseLimit;
        public double dailyChipLoseLimit;
        public long timeStamp;
        public LostChipsUpdateData(SFSObject obj)
        {
            remainingChipLoseLimit = obj.GetDoubleSafe("remainingChipLoseLimit");
            dailyChipLoseLimit = obj.GetDoubleSafe("dailyChipLoseLimit");
            timeStamp = obj.GetLongSafe("timeStamp");
        }
    }

    /// <summary>
    /// Holds the shop catalogue as parallel arrays, one entry per position in itemId.
    /// </summary>
    public class GetShopItemsData //received
    {
        public const string Cmd = "GetShopItems";
        public bool status;
        public string message;
        public bool[] itemStatus;
        public int[] itemId;
        public string[] itemName;
        public string[] itemType;
        public string[] itemImage;
        public string[] thumbImage;
        public double[] itemPrice;
        public double[] discount;
        public string[] bonusType;
        public double[] bonusValue;

        public GetShopItemsData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            // itemId must be read first, because its Length is passed to every later array read.
            // For example, three ids pass 3 to the reads of itemName, itemPrice, discount and the
            // rest.
            itemId = dataObject.GetIntArraySafe("itemId");
            itemName = dataObject.GetUtfStringArraySafe("itemName", itemId.Length);
            itemType = dataObject.GetUtfStringArraySafe("itemType", itemId.Length);
            itemImage = dataObject.GetUtfStringArraySafe("itemImage", itemId.Length);
            thumbImage = dataObject.GetUtfStringArraySafe("thumbImage", itemId.Length);
            itemPrice = dataObject.GetDoubleArraySafe("itemPrice", itemId.Length);
            bonusType = dataObject.GetUtfStringArraySafe("bonusType", itemId.Length);
            bonusValue = dataObject.GetDoubleArraySafe("bonusValue", itemId.Length);
            discount = dataObject.GetDoubleArraySafe("discount", itemId.Length);
            message = dataObject.GetUtfStringSafe("message");
        }
    }

    /// <summary>
    /// Holds one shop item as single values that match the per-item arrays of GetShopItemsData,
    /// plus the isAdded flag.
    /// </summary>
    public class AddUpdateShopItemData //received
    {
        public const string Cmd = "AddUpdateShopItem";
        public bool isAdded;
        public string bonusType;
        public double bonusValue;
        public double discount;
        public int itemId;
        public string itemImage;
        public string itemName;
        public double itemPrice;
        public string itemType;
        public string thumbImage;

        public AddUpdateShopItemData(SFSObject dataObject)
        {
            // isAdded arrives as text and is true only for the exact string "true"; string.Equals
            // compares case by case, so "True" or "1" gives false.
            isAdded = dataObject.GetUtfStringSafe("isAdded").Equals("true");
            itemId = dataObject.GetIntSafe("itemId");
            itemName = dataObject.GetUtfStringSafe("itemName");
            itemType = dataObject.GetUtfStringSafe("itemType");
            itemImage = dataObject.GetUtfStringSafe("itemImage");
            thumbImage = dataObject.GetUtfStringSafe("thumbImage");
            itemPrice = dataObject.GetDoubleSafe("itemPrice");
            discount = dataObject.GetDoubleSafe("discount");
            bonusValue = dataObject.GetDoubleSafe("bonusValue");
            bonusType = dataObject.GetUtfStringSafe("bonusType");
        }
    }

    /// <summary>
    /// Holds only the itemId sent with this command.
    /// </summary>
    public class RemoveShopItemData //received
    {
        public const string Cmd = "RemoveShopItem";
        public int itemId;
        public RemoveShopItemData(SFSObject dataObject)
        {
            itemId = dataObject.GetIntSafe("itemId");
        }
    }
    /// <summary>
    /// Holds an item list as parallel arrays, with entries matched by position in itemsId.
    /// </summary>
    public class GetMyItemsData //received
    {
        public const string Cmd = "GetMyItems";
        public bool status;
        /// <summary>
        /// itemsId is filled from the key itemId, so the field name differs from the key.
        /// </summary>
        public int[] itemsId;
        public int[] purchaseId;
        public string[] itemName;
        public string[] itemType;
        public string[] itemImage;
        public string[] thumbImage;
        public string[] itemPurchaseDate;
        public bool[] itemConsumeStatus;
        public string[] itemAddMethod;
        public string[] itemExpiryDate;
        public GetMyItemsData(SFSObject dataObject)
        {
            // status uses the plain GetBool here, while the other classes read status through
            // GetBoolSafe.
            status = dataObject.GetBool("status");
            // As in GetShopItemsData, the id array is read first, and its Length is passed to each
            // of the nine array reads that follow, from purchaseId through itemExpiryDate.
            itemsId = dataObject.GetIntArraySafe("itemId");
            purchaseId = dataObject.GetIntArraySafe("purchaseId", itemsId.Length);
            itemName = dataObject.GetUtfStringArraySafe("itemName", itemsId.Length);
            itemType = dataObject.GetUtfStringArraySafe("itemType", itemsId.Length);
            itemImage = dataObject.GetUtfStringArraySafe("itemImage", itemsId.Length);
            thumbImage = dataObject.GetUtfStringArraySafe("thumbImage", itemsId.Length);
            itemPurchaseDate = dataObject.GetUtfStringArraySafe("itemPurchaseDate", itemsId.Length);
            itemConsumeStatus = dataObject.GetBoolArraySafe("itemConsumeStatus", itemsId.Length);
            itemAddMethod = dataObject.GetUtfStringArraySafe("itemAddMethod", itemsId.Length);
            itemExpiryDate = dataObject.GetUtfStringArraySafe("itemExpiryDate", itemsId.Length);
        }
    }
}
