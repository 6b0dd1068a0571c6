/*
 * Unpacks one table from a "KoreanTableAdded" or "KoreanTableUpdated" notice, the single-table
 * counterpart of LocalGameTablesData. Each field is read with a scalar getter under a singular
 * key. Money values arrive as strings and are converted by ParseToDouble, with 0d passed as its
 * argument.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class LocalTableUpdateData
    {
        public const string AddedCmd = "KoreanTableAdded";
        public const string UpdatedCmd = "KoreanTableUpdated";

        public string tableName;
        /// <summary>
        /// Despite the plural name, this field holds one display name, read from the key
        /// "tableDisplayName".
        /// </summary>
        public string displayTableNames;
        public string gameType;
        public string gameLimitType;
        public string tableType;
        public string moneyType;
        public string channelName;
        public double minBuyIn;
        public double maxBuyIn;
        public string speed;
        public double anteOrBlind;
        public int minPlayer;
        public int maxPlayer;
        public int totalJoinPlayers;
        public int forceBet;
        public string rule;
        public int cardType;
        public double avgPots;
        public bool lockedStatus;
        public int currentStage;
        public string dealer;
        public string smallBlindPlayer;
        public string bigBlindPlayer;
        public string playerName;
        public string playerLevel;
        public string playerType;
        public string playerAmount;
        public string playerFlagUrl;

        public LocalTableUpdateData(SFSObject dataObject)
        {
            // tableName is read first, but unlike in the list reader no later read depends on it.
            tableName = dataObject.GetUtfStringSafe("tableName");
            displayTableNames = dataObject.GetUtfStringSafe("tableDisplayName");
            gameType = dataObject.GetUtfStringSafe("gameType");
            gameLimitType = dataObject.GetUtfStringSafe("gameLimitType");
            tableType = dataObject.GetUtfStringSafe("tableType");
            moneyType = dataObject.GetUtfStringSafe("moneyType");
            channelName = dataObject.GetUtfStringSafe("channelName");
            // Each numeric string goes through ParseToDouble(0d), whereas the list reader calls
            // the array form with no argument.
            minBuyIn = dataObject.GetUtfStringSafe("minBuyIn").ParseToDouble(0d);
            maxBuyIn = dataObject.GetUtfStringSafe("maxBuyIn").ParseToDouble(0d);
            speed = dataObject.GetUtfStringSafe("speed");
            anteOrBlind = dataObject.GetUtfStringSafe("anteOrBlind").ParseToDouble(0d);
            // minPlayer and maxPlayer are plain int reads with no parsing, unlike the buy-in and
            // pot values.
            minPlayer = dataObject.GetIntSafe("minPlayer");
            maxPlayer = dataObject.GetIntSafe("maxPlayer");
            totalJoinPlayers = dataObject.GetIntSafe("totalJoinPlayers");
            // Reads "forcedBet", the same key the list reader uses for its forceBet array.
            forceBet = dataObject.GetIntSafe("forcedBet");
            rule = dataObject.GetUtfStringSafe("rule");
            cardType = dataObject.GetIntSafe("cardType");
            // The key here is "avgPot", while the list reads "avgPots"; keep the singular key when
            // matching payloads for this notice.
            avgPots = dataObject.GetUtfStringSafe("avgPot").ParseToDouble(0d);
            lockedStatus = dataObject.GetBoolSafe("lockedStatus");
            currentStage = dataObject.GetIntSafe("currentStage");
            dealer = dataObject.GetUtfStringSafe("dealer");
            smallBlindPlayer = dataObject.GetUtfStringSafe("smallBlindPlayer");
            bigBlindPlayer = dataObject.GetUtfStringSafe("bigBlindPlayer");
            playerName = dataObject.GetUtfStringSafe("playerName");
            playerLevel = dataObject.GetUtfStringSafe("playerLevel");
            playerType = dataObject.GetUtfStringSafe("playerType");
            playerAmount = dataObject.GetUtfStringSafe("playerAmount");
            playerFlagUrl = dataObject.GetUtfStringSafe("playerFlagUrl");
        }
    }
}
