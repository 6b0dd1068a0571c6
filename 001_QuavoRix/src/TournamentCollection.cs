/*
 * Loads the tournament list from the server into the collection and keeps it current. A list
 * request goes out whenever a room is joined, and four server push commands schedule a reload
 * after a half-second pause. The reply becomes TournamentItemData entries, skipping cancelled
 * tournaments and parsing the enrolled text into counts, which are handed to UpdateList. Events
 * come from the connection component when one is assigned, otherwise from the static SFS events.
 */
using UnityEngine; using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class TournamentCollection : UICollectionBase {

    public ServerConnection serverConnection;
    public LoadingIndicator loadingIndicator;

    private void OnEnable() {
        if (serverConnection != null) { 
            serverConnection.RoomJoined += LoadItems;
            serverConnection.ServerMessageReceived += OnExtensionResponse;
        } else {
            SFS.OnRoomJoined += LoadItems;
            SFS.ExtensionResponseReceived += OnExtensionResponse;
        }
    }

    private void OnDisable() {
        if (serverConnection != null) { 
            serverConnection.RoomJoined -= LoadItems;
            serverConnection.ServerMessageReceived -= OnExtensionResponse;
        } else {
            SFS.OnRoomJoined -= LoadItems;
            SFS.ExtensionResponseReceived -= OnExtensionResponse;
        }
    }

    /// <summary>
    /// The room name is ignored; both event sources end in the same command switch.
    /// </summary>
    private void OnExtensionResponse(string cmd, string room, SFSObject _dataObject) { 
        OnExtensionResponse(cmd, _dataObject);
    }

    private void OnExtensionResponse(string cmd, SFSObject _dataObject) {
        // The payload of these pushes is not read; each one only triggers a full list reload.
        switch (cmd) {
            case "TourPlayerUpdate":
                ReloadList(_dataObject);
                break;
            case "TournamentUpdate":
                ReloadList(_dataObject);
                break;
            case "TournamentCurrentLevelUpdate":
                ReloadList(_dataObject);
                break;
            case "TournamentCancelled":
                ReloadList(_dataObject);
                break;
        }
    }


    public void LoadItems() {
        LoadItems(null);
    }

    public override void LoadItems(object arg) {
        SFSObject outObj = new SFSObject();
        outObj.PutInt("userId", UserStatics.Id.Value);

        if (serverConnection != null)
            serverConnection.SendMessageToServerAwaited("GetTournamentsList", serverConnection.lastJoinedRoom, outObj, OnGetList, OnGetListFail);
        else
            SFS.CallExtension("GetTournamentsList", outObj, OnGetList, OnGetListFail);

        if (loadingIndicator != null)
            loadingIndicator.AddProccess("gTours", "HIDDEN");
    }

    private void OnGetList(SFSObject dataObject) {
        print("OnGetList");
        // The loading entry is removed after a 0.1 s delay, while the list below is built right
        // away.
        new Delayed.Action(delegate () {
		if (loadingIndicator != null) loadingIndicator.RemoveProccess("gTours"); },
                           0.1f);

        SFSHandlers.GetTournamentsListData data = new SFSHandlers.GetTournamentsListData(dataObject);

        if (!data.dbResult || data.tournamentId.Length == 0)
            status.Value = Localization.CommonStrings.noData;
        else
            status.Value = string.Empty;

        List<UICollectionItemDataBase> items = new List<UICollectionItemDataBase>();

        // Reads the reply's arrays in parallel by index; each must have at least as many entries
        // as tournamentId.
        for(int i = 0; i < data.tournamentId.Length; i++) {
            if (GameStatics.GetTournamentStatus(data.tournamentStatus[i]) == GameStatics.TournamentStatus.Cancelled) {
                continue;
            }

            TournamentItemData t = new TournamentItemData {
                id              = data.tournamentId[i],
                tournamentName  = data.tournamentName[i],
                startTime       = data.startTime[i],
                regEndTimeTime  = data.regEndTime[i],
                gameType        = data.gameName[i],
                status          = data.tournamentStatus[i],
                moneyType       = data.moneyType[i],
                limit           = data.bettingType[i],
                enrolledPlayers = data.enrolled[i],
                buyIn           = data.buyIn[i],
                prizePool       = data.prizePool[i],
                thumbnail       = data.tournamentThumbnail[i].Split(',')[0],
                banner          = data.tournamentThumbnail[i].Split(',')[0],
            };
            // Only the first comma-separated part is kept, so "a.png,b.png" becomes "a.png";
            // thumbnail and banner get the same value.
            try {
                t.thumbnail = data.tournamentThumbnail[i].Split(',')[0];
            } catch {}
            try {
                t.banner    = data.tournamentThumbnail[i].Split(',')[0];
            } catch { }
            // enrolled is read as "count/max", so "12/50" gives 12 and 50. TryParse leaves 0 on
            // bad text, and a string without '/' throws at index 1; that exception is caught here,
            // so maxPlayersCount stays 0.
            try {
                int.TryParse(data.enrolled[i].Split('/')[0], out t.enrolledPlayersCount);
            } catch { }
            try {
                int.TryParse(data.enrolled[i].Split('/')[1], out t.maxPlayersCount);
            } catch { }
            items.Add(t);
        }
        // The status above reflects the raw reply, so when every entry is cancelled the status is
        // empty and the list has no items.
        UpdateList(items);
    }

    /// <summary>
    /// On failure the current items stay as they are and only the status text changes.
    /// </summary>
    private void OnGetListFail(string error) {
        if (loadingIndicator != null) loadingIndicator.RemoveProccess("gTours");
        status.Value = Localization.CommonStrings.noData;
    }

    /// <summary>
    /// Restarting the coroutine merges bursts: pushes arriving within 0.5 s of each other lead to a
    /// single request after the last one.
    /// </summary>
    private void ReloadList(SFSObject dataObj) {
        StopCoroutine("ReloadList_c");
        StartCoroutine("ReloadList_c");
    }

    private System.Collections.IEnumerator ReloadList_c() {
        yield return new WaitForSeconds(0.5f);
        LoadItems();
    }

}
