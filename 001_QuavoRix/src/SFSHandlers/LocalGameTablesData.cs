/*
 * Unpacks the "KoreanGameTables" list into parallel arrays with one slot per table. tableNames is
 * the leading array, and its length is passed to every later read. Buy-ins, anteOrBlind and
 * average pots arrive as string arrays and are turned into double arrays by ParseToDouble; the
 * other counts are read as ints. Unlike GetGameTablesData, there is no table id array and no stake
 * split.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class LocalGameTablesData
    {
        public const string Cmd = "KoreanGameTables";

        //Lobby tables
        public string[] tableName;
        public string[] displayTableNames;
        public string[] gameTypes;
        public string[] gameLimitTypes;
        public string[] tableType;
        public string[] moneyType;
        public string[] channelName;
        public double[] minBuyIn;
        public double[] maxBuyIn;
        public string[] speed;
        public double[] anteOrBlind;
        public int[] minPlayer;
        public int[] maxPlayer;
        public int[] totalJoinPlayers;
        public int[] forceBet;
        public string[] rule;
        public int[] cardType;
        public double[] avgPots;
        public bool[] lockedStatus;
        public int[] currentStage;
        public string[] dealer;
        public string[] smallBlindPlayer;
        public string[] bigBlindPlayer;
        public string[] playerName;
        public string[] playerLevel;
        public string[] playerType;
        public string[] playerAmount;
        public string[] playerFlagUrl;

        /// <summary>
        /// tableName must be read first, because each following call uses tableName.Length as its
        /// size argument.
        /// </summary>
        public LocalGameTablesData(SFSObject dataObject)
        {
            //Lobby Tables
            tableName = dataObject.GetUtfStringArraySafe("tableNames", 0);
            displayTableNames = dataObject.GetUtfStringArraySafe("tableDisplayNames", tableName.Length);
            gameTypes = dataObject.GetUtfStringArraySafe("gameTypes", tableName.Length);
            // Several keys are singular while the fields are plural ("gameLimitType", "rule",
            // "cardType"), and the field forceBet reads the key "forcedBet".
            gameLimitTypes = dataObject.GetUtfStringArraySafe("gameLimitType", tableName.Length);
            tableType = dataObject.GetUtfStringArraySafe("tableTypes", tableName.Length);
            moneyType = dataObject.GetUtfStringArraySafe("moneyTypes", tableName.Length);
            channelName = dataObject.GetUtfStringArraySafe("channelNames", tableName.Length);
            // Read as strings and then converted with ParseToDouble, so these keys carry text in
            // the payload; anteOrBlind and avgPots follow the same path.
            minBuyIn = dataObject.GetUtfStringArraySafe("minBuyIn", tableName.Length).ParseToDouble();
            maxBuyIn = dataObject.GetUtfStringArraySafe("maxBuyIn", tableName.Length).ParseToDouble();
            speed = dataObject.GetUtfStringArraySafe("speeds", tableName.Length);
            anteOrBlind = dataObject.GetUtfStringArraySafe("anteOrBlind", tableName.Length).ParseToDouble();
            // minPlayers has no counterpart in GetGameTablesData, which reads only maxPlayers.
            minPlayer = dataObject.GetIntArraySafe("minPlayers", tableName.Length);
            maxPlayer = dataObject.GetIntArraySafe("maxPlayers", tableName.Length);
            totalJoinPlayers = dataObject.GetIntArraySafe("totalJoinPlayers", tableName.Length);
            // "forcedBet" is the same key that KorPrivateTableCreationData sends when it builds a
            // creation request.
            forceBet = dataObject.GetIntArraySafe("forcedBet", tableName.Length);
            rule = dataObject.GetUtfStringArraySafe("rule", tableName.Length);
            cardType = dataObject.GetIntArraySafe("cardType", tableName.Length);
            avgPots = dataObject.GetUtfStringArraySafe("avgPots", tableName.Length).ParseToDouble();
            lockedStatus = dataObject.GetBoolArraySafe("lockedStatus", tableName.Length);
            currentStage = dataObject.GetIntArraySafe("currentStage", tableName.Length);
            dealer = dataObject.GetUtfStringArraySafe("dealer", tableName.Length);
            smallBlindPlayer = dataObject.GetUtfStringArraySafe("smallBlindPlayer", tableName.Length);
            bigBlindPlayer = dataObject.GetUtfStringArraySafe("bigBlindPlayer", tableName.Length);
            playerName = dataObject.GetUtfStringArraySafe("playerName", tableName.Length);
            playerLevel = dataObject.GetUtfStringArraySafe("playerLevel", tableName.Length);
            playerType = dataObject.GetUtfStringArraySafe("playerType", tableName.Length);
            playerAmount = dataObject.GetUtfStringArraySafe("playerAmount", tableName.Length);
            playerFlagUrl = dataObject.GetUtfStringArraySafe("playerFlagUrl", tableName.Length);
        }
    }
}
