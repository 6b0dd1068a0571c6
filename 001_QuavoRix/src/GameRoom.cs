/*
 * Runs a single poker table in its own app process, joining the table's server room and leaving it
 * again. InitializeGame fetches the pending table request, and StartGame then advances one stage
 * per call: connect, then log in or join the zone, then join the room. StartGame is passed as its
 * own success callback, so each completed stage re-enters it. Messages arrive either through the
 * optional serverConnection or through the static SFS client, and they are filtered by
 * sfsRoomName. Leaving the table always ends in Application.Quit, and displayQuitPopup decides
 * whether OnApplicationQuit intercepts that quit with a prompt.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

public class GameRoom : MonoBehaviour {
    public static event System.Action OnWindowClose;

    /// <summary>
    /// Optional per-room connection. Wherever it is null, every connect, join, send and leave call
    /// falls back to the static SFS client.
    /// </summary>
    public ServerConnection serverConnection;
    /// <summary>
    /// Set true only inside a room-join success callback and reset to false at each StartGame step.
    /// GoToScene leaves the room and unregisters it only while this is true.
    /// </summary>
    public bool roomJoined = false;
    public LocalTCPClient localTcpClient;

    public GameTable table;
    public GameRoom_Rebuy rebuy;
    public TournamentTable tournament;

    public Image myAvatar;
    public Image myAvatar2;

    public TableRequestData tableRequestData;
    /// <summary>
    /// Copied from tableRequestData.roomName in StartGame(data). The message handlers, SwitchTable,
    /// Rebuy and GoToScene all use it to pick out this table's room.
    /// </summary>
    public string sfsRoomName;

    public UIPrompt quitPrompt;
    /// <summary>
    /// While true, the next quit attempt is cancelled and replaced by the leave-table prompt. Every
    /// deliberate quit clears it first so that Application.Quit goes through.
    /// </summary>
    private bool displayQuitPopup = true;

    [Space]
    public GameObject loadingScreen;
    [Space]
    public GameObject levelUpScreen;
    public Text XpText;
    public Text CashBonusValText;
    public Text ChipsBonusValText;
    public Text GoldBonusValText;
    public Text TicketBonusValText;

    /// <summary>
    /// Subscribes to both message sources, because either may carry this room's extension
    /// responses. OnDisable removes the same handlers.
    /// </summary>
    void OnEnable() {
        SFS.ExtensionResponseReceived += OnExtensionResponseReceived;
        if (myAvatar != null) { new Download.Image(UserStatics.avatarUrl, myAvatar); }
        if (myAvatar2 != null) { new Download.Image(UserStatics.avatar2Url, myAvatar2); }
        print(UserStatics.avatar2Url);
        if (serverConnection != null) {
            serverConnection.ServerMessageReceived += OnExtensionResponseReceived;
        }
        if (localTcpClient != null) {
            localTcpClient.MessageReceived += LocalTCPClient_MessageReceived;
        }
    }

    void OnDisable() {
        SFS.ExtensionResponseReceived -= OnExtensionResponseReceived;
        if (serverConnection != null) {
            serverConnection.ServerMessageReceived -= OnExtensionResponseReceived;
        }
        if (localTcpClient != null) {
            localTcpClient.MessageReceived -= LocalTCPClient_MessageReceived;
        }
    }

    void Start() {
        Logs.Add.Info("Start");
        InitializeGame();
    }

    /// <summary>
    /// An empty room name is accepted as applying to this room; any other name must equal
    /// sfsRoomName. Responses for other tables are dropped.
    /// </summary>
    void OnExtensionResponseReceived(string _extName, string _roomName, SFSObject _dataObject) {
        if (_roomName.IsNullOrEmpty() || _roomName.Equals(sfsRoomName)) {
            OnExtensionResponseReceived(_extName, _dataObject);
        }
    }

    /// <summary>
    /// LevelIncrease is the only command acted on here; all others are ignored.
    /// </summary>
    void OnExtensionResponseReceived(string _extName, SFSObject _dataObject) {
        switch (_extName) {
            case "LevelIncrease":
            OnLevelIncrease(_dataObject);
            break;
        }
    }

    /// <summary>
    /// Matches "close" or "c" after lower-casing, so "CLOSE" and "C" also quit the app without
    /// showing the prompt.
    /// </summary>
    void LocalTCPClient_MessageReceived(string obj) {
        obj = obj.ToLower();
        if (obj.Equals("close") || obj.Equals("c")) {
            LocalTcpClient_ConnectionStateChanged(false);
        }
    }

    void LocalTcpClient_ConnectionStateChanged(bool obj) {
        if (!obj) {
            // Cleared before quitting so that OnApplicationQuit does not cancel this quit.
            displayQuitPopup = false;
            Application.Quit();
        }
    }

    /// <summary>
    /// Checks that the table has a free seat and that the balance covers the buy-in before opening
    /// the room. For example, with maxPlayer 6 and six non-empty names in playersName, the
    /// table-full popup is shown. Money types other than "real_money" and "virtual_money" skip the
    /// balance check.
    /// </summary>
    public static void RequestGameStart(TableRequestData reqData, TablesCollection.TableData tableData) {
        int Playing = 0;
        for (int i = 0; i < tableData.playersName.Length; i++) { if (!string.IsNullOrEmpty(tableData.playersName[i])) { Playing += 1; } }

        if (Playing >= tableData.maxPlayer) {
            Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString("this_table_full_please_wait_someone_to_leave", "This table is full, please wait for someone to leave"), Localization.CommonStrings.ok, Popup.Dismiss);
        } else {
            // Because && binds tighter than ||, each money type is compared only with its own
            // balance: available cash for real money, chips for virtual money.
            if (tableData.moneyType.Equals("real_money") && Cashier.availableCashBalance < tableData.minBuyIn
                || tableData.moneyType.Equals("virtual_money") && Cashier.chipBalance < tableData.minBuyIn) {
                Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString("your_balance_not_enough_please_recharge", "Your balance is not enough. Please recharge"), Localization.CommonStrings.ok, Popup.Dismiss);
            } else {
                RequestGameStart(reqData);
            }
        }
    }

    /// <summary>
    /// Opens the room without any seat or balance checks.
    /// </summary>
    public static void RequestGameStart(TableRequestData reqData) {
        GameRoomsManager.OpenGameRoom(reqData);
    }

    /// <summary>
    /// Connects the local TCP client, then waits for GameRoomsManager to hand back the last pending
    /// table request. Once it arrives, it disconnects the local client and starts the game with
    /// that request.
    /// </summary>
    public void InitializeGame() {
        Logs.Add.Info("InitializeGame");
        if (localTcpClient != null) {
            localTcpClient.Connect();
        }

        GameRoomsManager.GetLastPendinRequest(tRD => {
            if (localTcpClient != null) {
                // quitOnDisconnect is switched off only around this disconnect and is then
                // restored to true.
                localTcpClient.quitOnDisconnect = false;
                localTcpClient.Disconnect();
                localTcpClient.quitOnDisconnect = true;
            }

            StartGame(tRD);
        });
    }

    void LocalTcpClient_TableRequestDataReceived(string obj) {
        try {
            var trd = JsonUtility.FromJson<TableRequestData>(obj);
            if (trd != null) {
                //Stop waiting for request data
                StopCoroutine("TableReqDataWait");

                localTcpClient.MessageReceived -= LocalTcpClient_TableRequestDataReceived;
                localTcpClient.Disconnect();

                StartGame(trd);
            }
        } catch {}
    }

    IEnumerator TableReqDataWait() {
        yield return new WaitForSeconds(1f);
        Logs.Add.Info("InitializeGame Timeout");
        Exit();
    }

    /// <summary>
    /// Must run before the parameterless StartGame, which reads tableRequestData. Besides storing
    /// the request, it also sets the room filter and the tournament mode.
    /// </summary>
    public void StartGame(TableRequestData data) {
        tableRequestData = data;
        sfsRoomName = tableRequestData.roomName;
        tournament.SetAsTournamentTable(tableRequestData.isTournamentTable);
        StartGame();
    }

    /// <summary>
    /// Ignores its argument and reruns the current stage, so it fits callbacks that pass a string.
    /// </summary>
    public void StartGame(string s) {
        StartGame();
    }

    /// <summary>
    /// Each call performs only the first stage not yet done, and the stage it issues calls back
    /// into StartGame on success. For example, a disconnected client goes through three calls:
    /// Connect, then JoinZone or Login, then JoinRoom or SwitchRoom. The "sGame" loading entry is
    /// removed on each call and re-added with the current stage's label.
    /// </summary>
    public void StartGame() {
        var sb = new StringBuilder();
        sb.Append("StartGame");
        sb.Append("\n"); sb.Append(tableRequestData.roomName);
        sb.Append("\n"); sb.Append(tableRequestData.isPrivateTable);
        sb.Append("\n"); sb.Append(tableRequestData.isTournamentTable);
        sb.Append("\n"); sb.Append(tableRequestData.roomZone);

        Logs.Add.Info(sb.ToString());

        roomJoined = false;
        LoadingIndicator.StaticInstance.RemoveProccess("sGame");

        // Without a room name there is nothing to join, so the player is sent back out through
        // Exit.
        if (tableRequestData == null || string.IsNullOrEmpty(tableRequestData.roomName)) {
            Exit();
            return;
        }

        // The serverConnection state, when present, replaces the static SFS state.
        var isConnected = SFS.connectedToServer;
        if (serverConnection != null) {
            isConnected = serverConnection.connected;
        }

        if (!isConnected) {
            if (serverConnection != null) {
                if (localTcpClient != null) {
                    print(tableRequestData.isTournamentTable);
                    if (tableRequestData.isTournamentTable) {
                        WindowsUtility.GetRegistry("", 61303);
                    } else {
                        WindowsUtility.GetRegistry("", 61301);
                    }
                }

                if (localTcpClient != null) { print(localTcpClient.port); }
                serverConnection.username = UserStatics.username;
                serverConnection.Connect(StartGame, FailedToStartTheGame);
            } else {
                SFS.Connect(StartGame, FailedToStartTheGame);
            }
            LoadingIndicator.StaticInstance.AddProccess("sGame", "connecting...");
        } else {
            var loggedIn = SFS.loggedIn;
            if (serverConnection != null) {
                // A non-empty current zone counts as logged in.
                loggedIn = !serverConnection.currentZone.IsNullOrEmpty();
            }
            if (!loggedIn) {
                if (serverConnection != null) {
                    serverConnection.JoinZone(tableRequestData.roomZone, string.Empty, string.Empty, StartGame, FailedToStartTheGame);
                } else {
                    SFS.Login(UserStatics.username, string.Empty, tableRequestData.roomZone, StartGame, FailedToStartTheGame);
                }

                LoadingIndicator.StaticInstance.AddProccess("sGame", "logging in...");
            } else {
                if (serverConnection != null) {
                    // The success callback marks the room as joined and starts the table's
                    // WaitForInfo coroutine. It also registers the room with GameRoomsManager, and
                    // any exception from that registration is swallowed.
                    serverConnection.JoinRoom(tableRequestData.roomName, (s) => {
                        roomJoined = true;
                        LoadingIndicator.StaticInstance.RemoveProccess("sGame");
                        table.StartCoroutine("WaitForInfo");
                        try {
                            GameRoomsManager.AddOpenedGameRoom(tableRequestData.roomName);
                        } catch { }
                    }, FailedToStartTheGame);
                } else {
                    // The SFS path switches zone first and then room. Unlike the serverConnection
                    // path, it does not register the room with GameRoomsManager.
                    SFS.SwitchZone(tableRequestData.roomZone, () => {
                        SFS.SwitchRoom(tableRequestData.roomName, () => {
                            roomJoined = true;
                            LoadingIndicator.StaticInstance.RemoveProccess("sGame");
                            table.StartCoroutine("WaitForInfo");
                        }, FailedToStartTheGame);
                    }, FailedToStartTheGame);
                }

                LoadingIndicator.StaticInstance.AddProccess("sGame", "joining table...");
            }
        }
    }

    void FailedToStartTheGame() {
        FailedToStartTheGame(string.Empty);
    }

    /// <summary>
    /// Clears the loading entry and shows a prompt whose only action is Exit, so every failure
    /// returns the player to the lobby or the tournament.
    /// </summary>
    void FailedToStartTheGame(string error) {
        Debug.Log("FailedToStartTheGame " + error);
        LoadingIndicator.StaticInstance.RemoveProccess("sGame");
        quitPrompt.Activate(Localization.CommonStrings.errorTitle, Localization.GetString("failed_to_join_table", "Failed to join the table"), Localization.CommonStrings.exit, Exit);
    }

    public void ShowLoadingScreen() { loadingScreen.SetActive(true); }
    public void HideLoadingScreen() { loadingScreen.SetActive(false); }

    /// <summary>
    /// Asks the server for a different room that matches this game, money type and the user's saved
    /// table preferences. The reply is handled by OnGetRoomNameToJoin.
    /// </summary>
    public void SwitchTable() {
        // A table name containing "PR" is treated as private, and the popup's only button exits
        // the table.
        if (table.gameInfo.tableName.Contains("PR")) {
            Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString("currently_playing_private_table", "You are currently playing on a private table"), Localization.CommonStrings.exit, Exit);
            return;
        }

        var sfso = new SFSObject();
        sfso.PutUtfString("gameName", table.gameInfo.gameName);
        sfso.PutUtfString("moneyType", table.gameInfo.moneyType);
        sfso.PutInt("userId", UserStatics.id);
        sfso.PutInt("serverId", UserStatics.TablePrefs.serverId);
        sfso.PutInt("stadiumId", UserStatics.TablePrefs.stadiumId);
        sfso.PutInt("cardType", UserStatics.TablePrefs.cardType);
        sfso.PutInt("stakeId", UserStatics.TablePrefs.stakeId);
        sfso.PutInt("gameTypeId", UserStatics.TablePrefs.gameTypeId);
        sfso.PutInt("potTypeId", UserStatics.TablePrefs.potTypeId);
        sfso.PutInt("maxPlayerId", UserStatics.TablePrefs.maxPlayerId);
        sfso.PutInt("gameSpeedId", UserStatics.TablePrefs.gameSpeedId);

        if (serverConnection != null) {
            serverConnection.SendMessageToServerAwaited("GetRoomNameToJoin", sfsRoomName, sfso, OnGetRoomNameToJoin, OnGetRoomNameToJoinFail);
        } else {
            SFS.CallExtension("GetRoomNameToJoin", sfso, OnGetRoomNameToJoin, OnGetRoomNameToJoinFail);
        }
        Debug.Log("Request GetRoomNameToJoin\n" + sfso.GetDump());
    }

    /// <summary>
    /// An empty reply, or one naming the current room, goes down the failure path with the generic
    /// error message. Otherwise, a new request carrying only the room name is opened.
    /// </summary>
    void OnGetRoomNameToJoin(SFSObject dataObject) {
        var data = new SFSHandlers.GetGameRoomNameToJoinData(dataObject);
        if (string.IsNullOrEmpty(data.tableName) || data.tableName.Equals(sfsRoomName)) {
            OnGetRoomNameToJoinFail(Localization.CommonStrings.errorMessage);
            return;
        }
        RequestGameStart(new TableRequestData() {
            roomName = data.tableName,
        });
    }

    void OnGetRoomNameToJoinFail(string error) {
        // The server error string is used as a localization key, with the generic error message as
        // the fallback.
        Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
    }


    /// <summary>
    /// Fills the level-up screen. Each bonus row is shown only when its amount is above zero, but
    /// its text is written either way.
    /// </summary>
    void OnLevelIncrease(SFSObject dataObj) {
        var UserLevelText = dataObj.GetUtfString("userLevel");
        var cash = dataObj.GetInt("cashItem");
        var chips = dataObj.GetInt("chipItem");
        var gold = dataObj.GetInt("goldItem");
        var ticket = dataObj.GetInt("ticketItem");

        XpText.text = UserLevelText;

        CashBonusValText.transform.parent.gameObject.SetActive(cash > 0);
        CashBonusValText.text = cash.ToString();

        ChipsBonusValText.transform.parent.gameObject.SetActive(chips > 0);
        ChipsBonusValText.text = chips.ToString();

        GoldBonusValText.transform.parent.gameObject.SetActive(gold > 0);
        GoldBonusValText.text = gold.ToString();

        TicketBonusValText.transform.parent.gameObject.SetActive(ticket > 0);
        TicketBonusValText.text = ticket.ToString();

        levelUpScreen.SetActive(true);
    }

    void OnRoomDestroyed(string roomName) {
        if (sfsRoomName.Equals(roomName)) {
            Debug.Log("OnRoomDestroyed");
            Exit(false);
        }
    }

    public void GoToLogin() {
        GoToScene(GameStatics.loginScene);
    }

    public void GoToSignUp() {
        GoToScene(GameStatics.signupScene);
    }

    public void GoToLobby(bool leaveRoom = true) {
        GoToScene(GameStatics.lobbyScene, leaveRoom);
    }

    /// <summary>
    /// Steps run in this order: show the loading screen, unregister the opened room, leave the room
    /// if asked and joined, and log out and disconnect when using SFS. The app then quits without a
    /// prompt. Passing leaveRoom false skips only the leave step.
    /// </summary>
    public void GoToScene(string sceneName, bool leaveRoom = true) {
        ShowLoadingScreen();

        #region Send socket disconnect.
        if (roomJoined) {
            try {
                GameRoomsManager.RemoveOpenedGameRoom(sfsRoomName);
            } catch { }
        }

        if (serverConnection != null) {
            if (leaveRoom && roomJoined) {
                serverConnection.LeaveRoom(sfsRoomName);
            }
        } else {
            if (leaveRoom && roomJoined) {
                SFS.LeaveRoom(() => { }, null);
            }
        }

        if (serverConnection == null) {
            SFS.Logout(null, null);
            SFS.Disconnect(null, null);
        }
        #endregion

        // For the lobby scene no request is recorded; any other target scene is passed through
        // CrossAppSceneRequests under "lobby" before quitting.
        if (!sceneName.Equals(GameStatics.lobbyScene)) {
            CrossAppSceneRequests.Request("lobby", sceneName);
        }
        displayQuitPopup = false;
        Application.Quit();
    }

    public void OnApplicationQuit() {
        // Cancels the quit and shows the prompt once. The flag is cleared so that Yes, which leads
        // to Exit, can quit, while No re-arms it through DontExit.
        if (!quitPrompt.active && displayQuitPopup) {
            Application.CancelQuit();
            displayQuitPopup = false;
            PromptExit();
        }
    }

    public void PromptExit() {
        quitPrompt.Activate(Localization.CommonStrings.exit, Localization.GetString("leave_table", "Leave Table") + "?", Localization.CommonStrings.yes, () => { Exit(); }, Localization.CommonStrings.no, () => { DontExit(); });
    }

    public void Exit() {
        Exit(true);
    }

    /// <summary>
    /// Tournament tables are left through the tournament component; all other tables go to the
    /// lobby. leaveRoom false, as used when the room is already gone, skips the server leave.
    /// </summary>
    public void Exit(bool leaveRoom) {
        Debug.Log("Exit");
        if (tournament.isActive) {
            tournament.LeaveTournamentTable(leaveRoom);
        } else {
            GoToLobby(leaveRoom);
        }
    }

    void DontExit() {
        // Re-arms the prompt so the next quit attempt asks again.
        displayQuitPopup = true;
        Popup.Dismiss();
    }
}
