/*
 * Keeps the player's friend list in static observable state and exchanges friend requests with the
 * server. GetFriends and the status-change methods send over the server room's connection if it
 * exists, otherwise the game room's, otherwise the global SFS extension channel. GetFriends
 * replies arrive through handlers that an enabled instance subscribes in OnEnable, so an active
 * FriendsCollection component must exist for the results to be applied. OnGetFriends turns the
 * parallel reply arrays into FriendData records, counts pending requests and replaces the list,
 * and FriendItem rows are then filled through PopuplateItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;
using GameStructs;

public class FriendsCollection : MonoBehaviour, ICounterProvider
{

    /// <summary>
    /// Static, so every instance and view reads one shared list. updatingCollection is true from
    /// GetFriends until a reply is handled, and pendingFriends holds the count of incoming
    /// requests.
    /// </summary>
    public static ObservableList<FriendData> collection = new ObservableList<FriendData>();
    public static ObservableVariable<bool> updatingCollection = new ObservableVariable<bool>();
    public static ObservableVariable<int> pendingFriends = new ObservableVariable<int>();
    public IObservableVariable<int> count { get { return pendingFriends; } }

    public static GameRoom gameRoom;
    public static ServerRoomInstance serverRoom;

    // The room connections OnEnable subscribed to; OnDisable unsubscribes these, whatever the rooms are then.
    ServerConnection gameRoomConnection, serverRoomConnection;

	/// <summary>
	/// Subscribes to the global channel and to whichever room connections exist at this moment; a
	/// room set after enabling is not heard until the component is enabled again.
	/// </summary>
	void OnEnable ()
    {
        SFS.ExtensionResponseReceived += OnExtensionResponseReceived;

        if (gameRoom != null && gameRoom.serverConnection != null)
        {
            gameRoomConnection = gameRoom.serverConnection;
            gameRoom.serverConnection.ServerMessageReceived += OnExtensionResponseReceived;
        }

        if(serverRoom != null && serverRoom.serverConnection != null)
        {
            serverRoomConnection = serverRoom.serverConnection;
            serverRoom.serverConnection.ServerMessageReceived += OnExtensionResponseReceived;
        }
    }

    void Start ()
    {
        
    }

    void OnDisable()
    {
        SFS.ExtensionResponseReceived -= OnExtensionResponseReceived;

        if (gameRoomConnection != null)
        {
            gameRoomConnection.ServerMessageReceived -= OnExtensionResponseReceived;
        }

        if (serverRoomConnection != null)
        {
            serverRoomConnection.ServerMessageReceived -= OnExtensionResponseReceived;
        }
    }

    /// <summary>
    /// Drops a reply tagged with a room name that differs from the name of a room that is set;
    /// replies with no room name always pass. When both rooms are set under different names, any
    /// tagged reply fails one of the checks and is dropped.
    /// </summary>
    void OnExtensionResponseReceived(string cmd, string roomName, SFSObject dataObject)
    {
        if (!string.IsNullOrEmpty(roomName))
        {
            if (gameRoom != null && !gameRoom.sfsRoomName.Equals(roomName)) return;
            if (serverRoom != null && !serverRoom.roomName.Equals(roomName)) return;
        }

        OnExtensionResponseReceived(cmd, dataObject);
    }

    /// <summary>
    /// Only GetFriends is handled here; UpdateFriendRequestStatus results go to the callbacks
    /// passed with that request instead.
    /// </summary>
    void OnExtensionResponseReceived(string cmd, SFSObject dataObject)
    {
        switch (cmd)
        {

            case "GetFriends":
                OnGetFriends(dataObject);
                break;

        }
    }

	public static void GetFriends()
    {

        // Cleared only when OnGetFriends runs, so if no reply comes it stays true.
        updatingCollection.Value = true;

        if (serverRoom != null && serverRoom.serverConnection != null)
        {
            serverRoom.serverConnection.SendMessageToServer("GetFriends", serverRoom.roomName, SFSHandlers.GetFriendsData.OutObject());
        }
        else if (gameRoom != null && gameRoom.serverConnection != null)
        {

            gameRoom.serverConnection.SendMessageToServer("GetFriends", gameRoom.sfsRoomName, SFSHandlers.GetFriendsData.OutObject());
        }
        else
        {
            SFS.SendExtensionRequest("GetFriends",SFSHandlers.GetFriendsData.OutObject());
        }

    }

    void OnGetFriends(SFSObject dataObject)
    {
        // This local count shadows the static field, which is why the class-qualified name is used
        // when storing it below.
        int pendingFriends = 0;

        updatingCollection.Value = false;

        var getFriendsData = new SFSHandlers.GetFriendsData(dataObject);
        List<FriendData> tempFriends = new List<FriendData>();

        // The reply is a set of parallel arrays indexed alike; friendId's length sets the count
        // and each other array is read at the same index.
        for (int i = 0; i < getFriendsData.friendId.Length; i++)
        {
            
            // Entries flagged invalid are skipped entirely, so they neither appear in the list nor
            // count as pending. For example, three entries, one invalid and one of the other two
            // RequestPending, give two records and a pending count of 1.
            if (!getFriendsData.reqValidityStatus[i])
                continue;
            
            tempFriends.Add(new FriendData
            {

                userId = getFriendsData.friendId[i],
                username = getFriendsData.friendName[i],
                avatarUrl = getFriendsData.friendAvatar[i],
                level = getFriendsData.friendLevel[i],
                isActive = !string.IsNullOrEmpty(getFriendsData.friendCurrentGame[i]),
                currentGame = getFriendsData.friendCurrentGame[i],
                isOnline = getFriendsData.friendOnlineStatus[i],
                sinceDate = getFriendsData.sinceDate[i],
                requestId = getFriendsData.requestId[i],
                requestStatus = getFriendsData.requestStatus[i],
                country = getFriendsData.friendNationality[i],
                countryFlagUrl = getFriendsData.friendNationalityFlag[i]

            });

            if(getFriendsData.requestStatus[i] == (int)FriendRelation.RequestPending) {
                pendingFriends++;
            }
            
        }

        FriendsCollection.pendingFriends.Value = pendingFriends;

        // The list is replaced after the counter is updated; updatingCollection was already
        // cleared at the start.
        collection.UpdateList(tempFriends);
    }

    /// <summary>
    /// Each wrapper only picks the target relation: a request sends RequestPending, Add sends
    /// Friends and Block sends BlockedHere, while Remove and Unblock both send NotFriends.
    /// </summary>
    public static void SendFriendRequest(string friendName, Action<SFSObject> onSuccess, Action<string> onFail)
    {
        UpdateFriendRequestStatus(friendName, FriendRelation.RequestPending, onSuccess, onFail);
    }

    public static void AddFriend(string friendName, Action<SFSObject> onSuccess, Action<string> onFail)
    {
        UpdateFriendRequestStatus(friendName, FriendRelation.Friends, onSuccess, onFail);
    }

    public static void RemoveFriend(string friendName, Action<SFSObject> onSuccess, Action<string> onFail)
    {
        UpdateFriendRequestStatus(friendName, FriendRelation.NotFriends, onSuccess, onFail);
    }

    public static void BlockFriend(string friendName, Action<SFSObject> onSuccess, Action<string> onFail)
    {
        UpdateFriendRequestStatus(friendName, FriendRelation.BlockedHere, onSuccess, onFail);
    }

    public static void UnblockFriend(string friendName, Action<SFSObject> onSuccess, Action<string> onFail)
    {
        UpdateFriendRequestStatus(friendName, FriendRelation.NotFriends, onSuccess, onFail);
    }

    /// <summary>
    /// Sends the player's own id, the friend's name and the target status as reStatus, choosing the
    /// connection in the same order as GetFriends. onSuccess or onFail is called by the awaited
    /// send or the extension call, not by OnExtensionResponseReceived.
    /// </summary>
    static void UpdateFriendRequestStatus(string friendName, FriendRelation status, Action<SFSObject> onSuccess, Action<string> onFail)
    {
        var requestObject = new SFSObject();
        requestObject.PutInt("userId", UserStatics.id);
        requestObject.PutUtfString("friendName", friendName);
        requestObject.PutInt("reStatus", (int)status);

        if (serverRoom != null && serverRoom.serverConnection != null)
        {
            serverRoom.serverConnection.SendMessageToServerAwaited("UpdateFriendRequestStatus", serverRoom.roomName, requestObject, onSuccess, onFail);
        }
        else if (gameRoom != null && gameRoom.serverConnection != null)
        {
            gameRoom.serverConnection.SendMessageToServerAwaited("UpdateFriendRequestStatus", gameRoom.sfsRoomName, requestObject, onSuccess, onFail);
        }
        else
        {
            SFS.CallExtension("UpdateFriendRequestStatus", requestObject, onSuccess, onFail);
        }
    }

	/// <summary>
	/// Looks the record up by its position in the shared list, then fills the row; a null record
	/// shows the row's empty state.
	/// </summary>
	public static void PopuplateItem(FriendItem item, int indexInCollection)
    {
        var data = collection.GetItem(indexInCollection);
        PopuplateItem(item, data);
    }

    public static void PopuplateItem(FriendItem item, FriendData data)
    {
        item.Populate(data);
    }
}
