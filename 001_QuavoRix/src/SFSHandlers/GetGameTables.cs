/*
 * Unpacks lobby table data in two shapes. GetGameTablesData reads a full table list into parallel
 * arrays. It takes gameTableId's length as the size argument for every other array, then derives
 * smallBlind and bigBlind by splitting the stakes strings, since no key is read for either.
 * TableUpdateData reads one table for the "TableAdded" and "TableUpdated" commands under singular
 * keys and keeps its stake string whole.
 */
using System;
using Sfs2X.Entities.Data;
using System.Xml.Serialization;
using System.Xml.XPath;
using Logs;
using UnityEngine;

namespace SFSHandlers
{
    /// <summary>
    /// The arrays are parallel and match gameTableId by position, so a table is described by the
    /// same index in every array.
    /// </summary>
    public class GetGameTablesData
    {
        public const string Cmd = "GetGameTables";

        public int[] gameTableId;
        public string[] tableName;
        public string[] displayTableNames;
        public string[] gameName;
        public string[] moneyType;
        public string[] stakes;
        /// <summary>
        /// Filled in the constructor from stakes rather than read from the payload; the same holds
        /// for bigBlind.
        /// </summary>
        public string[] smallBlind;
        public string[] bigBlind;
        public string[] limit;
        public string[] speed;
        public double[] minBuyIn;
        public double[] gameAntes;
        public double[] avgPots;
        public int[] totalJoinPlayers;
        public int[] maxPlayer;
        public int[] cardType;
        public string[] serverName;
        public string[] stadiumName;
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
        /// All array reads come first and the blind split comes last, because the split loop walks
        /// stakes and so needs it already read.
        /// </summary>
        public GetGameTablesData(SFSObject dataObject)
        {
            // gameTableIds is read with 0 as its size argument; every read below reuses its
            // Length, so this one count sets the size passed to all of them.
            gameTableId = dataObject.GetIntArraySafe("gameTableIds", 0);
            tableName = dataObject.GetUtfStringArraySafe("tableNames", gameTableId.Length);
            displayTableNames =
                dataObject.GetUtfStringArraySafe("tableDisplayNames", gameTableId.Length);
            gameName = dataObject.GetUtfStringArraySafe("gameNames", gameTableId.Length);
            moneyType = dataObject.GetUtfStringArraySafe("moneyTypes", gameTableId.Length);
            stakes = dataObject.GetUtfStringArraySafe("stakes", gameTableId.Length);
            limit = dataObject.GetUtfStringArraySafe("limits", gameTableId.Length);
            speed = dataObject.GetUtfStringArraySafe("speeds", gameTableId.Length);
            // These three are read directly as double arrays, while LocalGameTablesData parses the
            // same kinds of values from strings.
            minBuyIn = dataObject.GetDoubleArraySafe("minBuyIn", gameTableId.Length);
            gameAntes = dataObject.GetDoubleArraySafe("gameAntes", gameTableId.Length);
            avgPots = dataObject.GetDoubleArraySafe("avgPots", gameTableId.Length);
            totalJoinPlayers =
                dataObject.GetIntArraySafe("totalJoinPlayers", gameTableId.Length);
            maxPlayer = dataObject.GetIntArraySafe("maxPlayers", gameTableId.Length);
            cardType = dataObject.GetIntArraySafe("cardTypes", gameTableId.Length);
            serverName = dataObject.GetUtfStringArraySafe("serverNames", gameTableId.Length);
            stadiumName = dataObject.GetUtfStringArraySafe("stadiumNames", gameTableId.Length);
            lockedStatus = dataObject.GetBoolArraySafe("lockedStatus", gameTableId.Length);
            currentStage = dataObject.GetIntArraySafe("currentStage", gameTableId.Length);
            dealer = dataObject.GetUtfStringArraySafe("dealer", gameTableId.Length);
            smallBlindPlayer = dataObject.GetUtfStringArraySafe("smallBlindPlayer",
                                                                gameTableId.Length);
            bigBlindPlayer = dataObject.GetUtfStringArraySafe("bigBlindPlayer",
                                                              gameTableId.Length);
            playerName = dataObject.GetUtfStringArraySafe("playerName", gameTableId.Length);
            playerLevel = dataObject.GetUtfStringArraySafe("playerLevel", gameTableId.Length);
            playerType = dataObject.GetUtfStringArraySafe("playerType", gameTableId.Length);
            playerAmount = dataObject.GetUtfStringArraySafe("playerAmount", gameTableId.Length);
            playerFlagUrl = dataObject.GetUtfStringArraySafe("playerFlagUrl",
                                                             gameTableId.Length);

            // The blind arrays are sized by stakes.Length, not gameTableId.Length, so they follow
            // however many stake entries were read.
            smallBlind = new string[stakes.Length];
            bigBlind = new string[stakes.Length];
            for (int i = 0; i < stakes.Length; i++)
            {
                // Keeps the text before '/' and cuts it at the first '.', so "10.50/20.00" gives
                // smallBlind "10" and bigBlind "20", while "5/10" passes through as "5" and "10".
                smallBlind[i] = stakes[i].Split('/')[0].Split('.')[0];
                // Each stake must contain '/', because element 1 of the split is read: a stake
                // without it throws IndexOutOfRangeException, and a null entry throws
                // NullReferenceException.
                bigBlind[i] = stakes[i].Split('/')[1].Split('.')[0];
            }
        }
    }

    /// <summary>
    /// Holds one table's values, with constants for both the add and the update command; it is the
    /// single-record counterpart of GetGameTablesData.
    /// </summary>
    public class TableUpdateData
    {
        public const string AddedCmd = "TableAdded";
        public const string UpdatedCmd = "TableUpdated";

        public int gameTableId;
        public string tableName;
        public string tableDisplayName;
        public string serverName;
        public string stadiumName;
        public string gameName;
        public string limit;
        public string moneyType;
        /// <summary>
        /// Kept as the raw stake string; unlike the list reader, nothing here splits it into small
        /// and big blind.
        /// </summary>
        public string stake;
        public double minBuyIn;
        public double gameAnte;
        public double avgPot;
        public string speed;
        public int maxPlayer;
        public int totalJoinPlayers;
        public int cardType;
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

        public TableUpdateData(SFSObject dataObject)
        {
            // Every field is read with a scalar getter under a singular key, e.g. "gameTableId"
            // and "tableName" against the list's "gameTableIds" and "tableNames".
            gameTableId = dataObject.GetIntSafe("gameTableId");
            tableName = dataObject.GetUtfStringSafe("tableName");
            tableDisplayName = dataObject.GetUtfStringSafe("tableDisplayName");
            serverName = dataObject.GetUtfStringSafe("serverName");
            stadiumName = dataObject.GetUtfStringSafe("stadiumName");
            gameName = dataObject.GetUtfStringSafe("gameName");
            limit = dataObject.GetUtfStringSafe("limit");
            moneyType = dataObject.GetUtfStringSafe("moneyType");
            stake = dataObject.GetUtfStringSafe("stake");
            speed = dataObject.GetUtfStringSafe("speed");
            minBuyIn = dataObject.GetDoubleSafe("minBuyIn");
            gameAnte = dataObject.GetDoubleSafe("gameAnte");
            avgPot = dataObject.GetDoubleSafe("avgPot");
            maxPlayer = dataObject.GetIntSafe("maxPlayer");
            totalJoinPlayers = dataObject.GetIntSafe("totalJoinPlayers");
            cardType = dataObject.GetIntSafe("cardType");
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
