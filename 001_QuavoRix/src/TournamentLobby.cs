/*
 * Watches the server connection for room joins and for the TournamentCommences message. Each room
 * join asks the server for the user's recent tournament table and hands the reply to the
 * notifier's started popup. A commencement message joins the named table directly when
 * handleTournamentStart is set. Events come from serverConnection when it is assigned and from the
 * static SFS events otherwise, and OnDisable makes the same choice, so serverConnection should not
 * change while the component is enabled. JoinTournament is static and reaches its fields through
 * the lazily found instance.
 */
using UnityEngine;
using Logs;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X;

public class TournamentLobby : MonoBehaviour 
{
	public static TournamentLobby instance
	{
		get
		{
			// The instance is looked up with FindObjectOfType on first use and cached, and it
			// stays null if no TournamentLobby exists in the scene.
			if( _instance == null )
			{
				_instance = FindObjectOfType<TournamentLobby>();
			}

			return _instance;
		}
	}
	private static TournamentLobby _instance;

	public ServerConnection serverConnection;
    public TournamentNotifier notifier;
    public LoadingIndicator loadingIndicator;

    public bool loadListOnConnection = false;

	public GlobalPokerRoomsManager roomsManager;

    public bool handleTournamentStart = true;

	void OnEnable()
	{
		if(serverConnection != null)
		{
            serverConnection.RoomJoined += SFS_OnRoomJoined;
            serverConnection.ServerMessageReceived += OnExtensionResponseReceived;
        }
		else
		{
            SFS.ExtensionResponseReceived += OnExtensionResponseReceived;
			SFS.OnRoomJoined += SFS_OnRoomJoined;
		}
	}

    void OnDisable()
	{
		if(serverConnection != null)
		{
            serverConnection.RoomJoined -= SFS_OnRoomJoined;
            serverConnection.ServerMessageReceived -= OnExtensionResponseReceived;
        }
		else
		{
            SFS.ExtensionResponseReceived -= OnExtensionResponseReceived;
			SFS.OnRoomJoined -= SFS_OnRoomJoined;
		}
	}

    /// <summary>
    /// Drops the room name so both event sources share one handler.
    /// </summary>
    void OnExtensionResponseReceived(string _extName, string _roomName, SFSObject _dataObject)
    {
        OnExtensionResponseReceived( _extName,  _dataObject);
    }

    void OnExtensionResponseReceived(string _extName, SFSObject _dataObject)
    {
        switch (_extName)
        {
            // TournamentNotifier also reacts to this message with a popup, so one commencement can
            // both show a popup and join the table.
            case "TournamentCommences":
                if (handleTournamentStart)
                {
                    OnTournamentCommences(_dataObject);
                }
                break;
        }
    }

	void SFS_OnRoomJoined (Room obj)
	{
		GetStartedTournament ();
	}

	void SFS_OnRoomJoined (string obj)
	{
		GetStartedTournament ();
	}

	private void GetStartedTournament ()
    {
        SFSObject obj = new SFSObject();
        obj.PutInt("userId", UserStatics.id);
		if(serverConnection != null)
		{
            serverConnection.SendMessageToServerAwaited("GetRecentTournamentTable", serverConnection.lastJoinedRoom, obj, OnGetStartedTournament, null);
		}
		else
		{
            SFS.CallExtension("GetRecentTournamentTable", obj, OnGetStartedTournament, null);
		}
    }

    void OnGetStartedTournament(SFSObject dataObj)
    {
		if(notifier != null)
		{
        	notifier.ShowStartedPopup(dataObj);
		}
    }
	
	void OnTournamentCommences (SFSObject dataObj)
    {
        string tournamentTable = dataObj.GetUtfStringSafe("tourTableName");
        if (!string.IsNullOrEmpty(tournamentTable))
        {
            JoinTournament(tournamentTable);
        }
    }

    public static void JoinTournament(string tournamentTable)
    {
		// With a rooms manager, the table is launched in the tournament zone; otherwise
		// Lobby_TableOptions.StartGame takes over.
		if (instance.roomsManager != null) {

			ServerRoomLaunchRequest request = new ServerRoomLaunchRequest ();
			request.roomName = tournamentTable;
			request.zoneName = "Tp_Zn_Tournament";
			instance.roomsManager.LaunchRoom (request);

		} else
			Lobby_TableOptions.StartGame(tournamentTable, false, true);
    }

    public void OpenTournamentLobby()
    {
        WindowsUtility.OpenWindow("PokerTournaments");
    }
}
