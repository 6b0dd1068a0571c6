/*
 * Keeps the player list of one tournament in step with the server. LoadItems asks for the players
 * of tournamentId. OnExtensionResponseReceived gets messages from both the global SFS event and an
 * optional ServerConnection, and passes matching replies to OnGetPlayersDetails, which merges them
 * into the list by username. A TourPlayerUpdate push does not reload at once: QueuePlayerRefresh
 * waits a second and then reloads, so a burst of updates causes a single reload. tournamentStatus
 * hides ranks before the tournament is live and table names after it ends, both for new data and,
 * through UpdateTournamentStatus, for rows already shown.
 */
using Sfs2X.Entities.Data;
using System.Collections;
using UnityEngine;

/// <summary>
/// One row of the list as received from the server; GetDumpString leaves out avatar and wonAmount.
/// </summary>
public class TournamentPlayerData : UICollectionItemDataBase
{
    public string   username;
    public string   avatar;
    public int      rank;
    public double   amount;
    public double   wonAmount;
    public string   tableSfsRoomName;

    public override string GetDumpString()
    {
        return string.Format("{0}: {1} | {2} | {3} | {4}",
            index,
            username,
            rank,
            amount,
            tableSfsRoomName);
    }
}

public class TournamentPlayersCollection : UICollectionBase
{
    public ServerConnection serverConnection;

    [SerializeField]
    private int                     tournamentId;
    [SerializeField]
    private GameStatics.TournamentStatus tournamentStatus;
    /// <summary>
    /// Set while a delayed refresh is waiting to run.
    /// </summary>
    private Coroutine               cr_queue;

    private void OnEnable()
    {
        SFS.ExtensionResponseReceived += OnExtensionResponseReceived;
        if(serverConnection != null)
        {
            serverConnection.ServerMessageReceived += OnExtensionResponseReceived;
        }
        // A refresh whose wait was stopped by a deactivation is waited for again.
        if (cr_queue != null)
            cr_queue    = StartCoroutine("Queue_c");
    }

    private void OnDisable()
    {
        SFS.ExtensionResponseReceived -= OnExtensionResponseReceived;
        if (serverConnection != null)
        {
            serverConnection.ServerMessageReceived -= OnExtensionResponseReceived;
        }
    }

    /// <summary>
    /// Adapter for the ServerConnection event; the room name is not needed here.
    /// </summary>
    void OnExtensionResponseReceived(string _extName, string _roomName, SFSObject _dataObject)
    {
        OnExtensionResponseReceived(_extName, _dataObject);
    }

    void OnExtensionResponseReceived(string _extName, SFSObject _dataObject)
    {
        switch (_extName)
        {
            case "GetTournamentPlayer":
                // A GetTournamentPlayer reply without an id is stamped with the current one, so
                // the id check below accepts it.
                if (!_dataObject.ContainsKey("tournamentId"))
                {
                    _dataObject.PutInt("tournamentId", tournamentId);
                }
                break;
        }

        // Messages that carry another tournament's id are ignored, so a late reply for an earlier
        // id changes nothing after UpdateTournamentId.
        if(_dataObject.ContainsKey("tournamentId") && tournamentId == SFSExt.GetIntSafe(_dataObject, "tournamentId"))
        {
            switch (_extName)
            {
                case "TourPlayerUpdate":
                    QueuePlayerRefresh();
                    break;
                case "TournamentPlayerRank":
                    OnGetPlayersDetails(_dataObject);
                    break;
                case "GetTournamentPlayer":
                    OnGetPlayersDetails(_dataObject);
                    break;
            }
        }
    }

    public override void LoadItems(object arg)
    {
        // No request is sent until a positive id has been set.
        if(tournamentId <= 0)
        {
            return;
        }

        SFSObject dataObj = new SFSObject();
        dataObj.PutInt("tournamentId", tournamentId);

        if (serverConnection != null)
        {
            // Goes to the connection's last joined room when a connection is set, and is otherwise
            // sent as a plain extension request.
            serverConnection.SendMessageToServer("GetTournamentPlayer", serverConnection.lastJoinedRoom, dataObj);
        }
        else
        {
            SFS.SendExtensionRequest("GetTournamentPlayer", dataObj);
        }
    }

    private void OnGetPlayersDetails(SFSObject dataObj)
    {
        // Loading ends even when dbResult is false, which leaves the list as it was.
        loadingData.Value   = false;
        bool success        = dataObj.GetBool("dbResult");
        if (success)
        {
            string[]        usernames   = dataObj.GetUtfStringArray("userName");
            string[]        avatars     = dataObj.GetUtfStringArray("userAvatar");
            // The other arrays are read at the same index as usernames, so each must be at least
            // as long as usernames.
            double[]        chips       = dataObj.GetDoubleArraySafe("userChips", 0);
            int[]           ranks       = dataObj.GetIntArray("userRank");
            string[]        tableNames  = dataObj.GetUtfStringArray("tableName");
            double[]        wonAmount   = dataObj.GetDoubleArraySafe("wonAmount", usernames != null ? usernames.Length : 0);

            if (usernames != null)
            {
                //remove not existing
                for (int i = GetItemsCount() - 1; i >= 0; i--)
                {
                    TournamentPlayerData _playerData    = GetItem<TournamentPlayerData>(i);
                    if (!usernames.Contains(_playerData.username))
                    {
                        RemoveItem(i);
                    }
                }

                for (int i = 0; i < usernames.Length; i++)
                {
                    bool bFound                             = false;
                    // Rows are matched by username, so a returning player keeps the same row and
                    // only its fields change.
                    TournamentPlayerData     _playerData    = (TournamentPlayerData)list.Find(x => ((TournamentPlayerData)x).username.Equals(usernames[i]));
                    if(_playerData == null)
                    {
                        _playerData                         = new TournamentPlayerData();
                    }
                    else
                    {
                        bFound                              = true;
                    }
                    _playerData.amount                      = chips[i];
                    _playerData.username                    = usernames[i];
                    _playerData.avatar                      = avatars[i];
                    _playerData.rank                        = ranks[i];
                    _playerData.tableSfsRoomName            = tableNames[i];
                    _playerData.wonAmount                   = wonAmount[i];

                    if (tournamentStatus < GameStatics.TournamentStatus.Live)
                    {   //show empty rank in case tournament is not live
                        _playerData.rank                    = 0;
                    }
                    if(tournamentStatus > GameStatics.TournamentStatus.Live)
                    {   //empty table id after tournament is finished
                        _playerData.tableSfsRoomName        = string.Empty;
                    }

                    //update view or create new item
                    if (bFound)
                    {
                        // Updated in place at the row's stored index.
                        UpdateItem(_playerData, _playerData.index);
                    }
                    else
                    {
                        AddItem(_playerData);
                    }
                }
            }
        }
    }

    public void UpdateTournamentId(int tid)
    {
        tournamentId                = tid;
        // The status stays undefined until the caller reports it again; the list is emptied and
        // loading is shown before the new request goes out.
        tournamentStatus            = GameStatics.TournamentStatus.Undefined;
        ClearList();

        loadingData.Value           = true;

        LoadItems(null);
    }

    public void UpdateTournamentStatus(GameStatics.TournamentStatus tStatus)
    {
        tournamentStatus            = tStatus;
        // This only hides data: a rank set to 0 or a table name cleared here comes back only when
        // the next server reply rewrites the row.
        for (int i = 0; i < GetItemsCount(); i++)
        {
            TournamentPlayerData _playerData    = GetItem<TournamentPlayerData>(i);

            if (tStatus < GameStatics.TournamentStatus.Live)
            {   //show empty rank in case tournament is not live
                _playerData.rank                = 0;
            }
            if (tStatus > GameStatics.TournamentStatus.Live)
            {   //empty table id after tournament is finished
                _playerData.tableSfsRoomName    = string.Empty;
            }

            UpdateItem(_playerData, _playerData.index);
        }
    }

    void QueuePlayerRefresh()
    {
        // While a refresh is waiting, further pushes are dropped: updates at 0.0s, 0.3s and 0.8s
        // cause one reload at 1.0s.
        if (cr_queue == null)
            cr_queue    = StartCoroutine("Queue_c");
    }

    IEnumerator Queue_c()
    {
        yield return new WaitForSeconds(1);
        // Cleared before loading, so updates arriving after this point start a new wait.
        cr_queue        = null;

        LoadItems(null);
    }
}
