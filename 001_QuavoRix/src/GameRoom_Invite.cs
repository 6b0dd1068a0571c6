/*
 * Drives the panel for inviting friends to the current table. On enable it points the shared
 * FriendsCollection at this panel's rooms and listens for its updates. Opening the panel asks for
 * the friend list, and each update rebuilds the items and reapplies the search filter. Inviting
 * joins the selected usernames and sends them through whichever connection is available.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

using Sfs2X.Entities.Data;

public class GameRoom_Invite : MonoBehaviour {
    public GameRoom gameRoom;
    public ServerRoomInstance serverRoom;
    public UIList friendsList;
    public Button inviteBtn;
    public GameObject loadingIndicator;
    public InputField searchField;

    void OnEnable() {
        // FriendsCollection holds these as static fields, so the most recently enabled invite
        // panel decides which room they point to.
        FriendsCollection.gameRoom = gameRoom;
        FriendsCollection.serverRoom = serverRoom;
        FriendsCollection.collection.Updated += PopulateFriendsList;
        inviteBtn.onClick.AddListener(InviteFriends);
        searchField.onValueChanged.AddListener(OnSearchInputChanged);
    }
    void OnDisable() {
        FriendsCollection.collection.Updated -= PopulateFriendsList;
        inviteBtn.onClick.RemoveListener(InviteFriends);
        searchField.onValueChanged.RemoveListener(OnSearchInputChanged);
    }


    public void OnIvitePanelOpen() {
        // Guests never request a friend list, so their list stays as it is.
        if (UserStatics.isGuest) { return; }
        FriendsCollection.GetFriends();
    }

    void PopulateFriendsList() {
        Debug.LogFormat("PopulateFriendsList {0}", FriendsCollection.collection.GetItemsCount());
        // The list is rebuilt from scratch, and the current search text is applied afterwards, so
        // an active search survives an update.
        friendsList.ClearItems();

        for (int i = 0; i < FriendsCollection.collection.GetItemsCount(); i++) {
            var item = friendsList.AddNewItem().GetComponent<FriendItem>();
            FriendsCollection.PopuplateItem(item, i);
        }
        FilterFriends();
    }

    void OnSearchInputChanged(string s) {
        FilterFriends();
    }

    void FilterFriends() {
        for (var i = 0; i < friendsList.items.Count; i++) {
            // An item is hidden only when the search text is non-empty and is not part of the
            // username. The check is case-sensitive, so "bo" hides "Bob" but keeps "abbot".
            var deactivate = !string.IsNullOrEmpty(searchField.text) && !friendsList.items[i].GetComponent<FriendItem>().username.Value.Contains(searchField.text);
            friendsList.items[i].gameObject.SetActive(!deactivate);
        }
    }

    public void InviteFriends() {
        // Selected names are joined with a trailing comma, for example "ann,bob,".
        var toUsers = new StringBuilder();
        for (int i = 0; i < friendsList.items.Count; i++) {
            var fi = friendsList.items[i].GetComponent<FriendItem>();
            if (fi.selectionToggle.isOn) {
                toUsers.Append(fi.username.Value);
                toUsers.Append(",");
            }
        }

        if (toUsers.Length > 0) {
            SFSObject dataObject = new SFSObject();
            dataObject.PutInt("fromUserId", UserStatics.id);
            dataObject.PutUtfString("toUsers", toUsers.ToString());
            // The room's own connection is tried first, then the game room's connection, and
            // finally the static SFS client.
            if (serverRoom != null && serverRoom.serverConnection != null) {
                serverRoom.serverConnection.SendMessageToServerAwaited("FriendInviteToTable", serverRoom.roomName, dataObject, OnInviteFriends, OnInviteFriendsFail);
            } else if (gameRoom != null && gameRoom.serverConnection != null) {
                gameRoom.serverConnection.SendMessageToServerAwaited("FriendInviteToTable", gameRoom.sfsRoomName, dataObject, OnInviteFriends, OnInviteFriendsFail);
            } else {
                SFS.CallExtension("FriendInviteToTable", dataObject, OnInviteFriends, OnInviteFriendsFail);
            }
            // Either the success handler or the failure handler hides the indicator again.
            loadingIndicator.SetActive(true);
        } else {
            // Shown when no friend is selected; nothing is sent in that case.
            Toast.Show(Localization.GetStringFormat("selectX", "Select {0}", "friends"));
        }
    }

    void OnInviteFriends(SFSObject dataObject) {
        loadingIndicator.SetActive(false);
        Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("invitation_sent_success", "Invitation sent successfully"),
            Localization.CommonStrings.ok, Popup.Dismiss);
    }

    void OnInviteFriendsFail(string error) {
        loadingIndicator.SetActive(false);
        // The server error is looked up as a localization key and appended under the generic
        // failure text.
        Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString("failed_to_send_invitation", "Failed to send the invitation") + "\n" + Localization.GetString(error),
            Localization.CommonStrings.ok, Popup.Dismiss);
    }
}
