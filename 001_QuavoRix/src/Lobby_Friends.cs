/*
 * Shows the lobby's friends list, split into all, online, pending and blocked tabs, plus a
 * username search. Rows are rebuilt from FriendsCollection when that collection reports an update
 * or a tab toggle turns on. After each rebuild, the search hides the rows that don't match and the
 * status line is set from the rows still active. Row buttons raise static FriendItem events, which
 * this class turns into FriendsCollection requests while a hidden loading process is shown. A
 * separate updating flag on the collection drives a second loader.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Sfs2X.Util;
using Sfs2X.Entities.Data;
using GameStructs;

public class Lobby_Friends : MonoBehaviour {

	public LoadingIndicator loadingIndicator;
	public Panel friendsPanel;
	public UIList friendsList;
	public uString listStatus;
	public Toggle allFrListToggle;
	public Toggle onlineFrListToggle;
	public Toggle pendingFrListToggle;
	public Toggle blockedFrListToggle;
	public InputField searchField;

	/// <summary>
	/// Every subscription here must be removed in OnDisable with the same handler, because static
	/// events keep a reference to this instance and would keep calling it while it is disabled.
	/// </summary>
	private void OnEnable ()
	{
		FriendsCollection.collection.Updated += PopulateFriendsList;
		FriendsCollection.updatingCollection.Updated += UpdateLoader;

		friendsPanel.Activated += OnFriendsSectionOpened;

		// These FriendItem events are static, so one handler here serves the buttons of every row
		// in the list.
		FriendItem.onAddFriendClicked += FriendItem_onAddFriendClicked;
		FriendItem.onBlockFriendClicked += FriendItem_onBlockFriendClicked;
		FriendItem.onRemoveFriendClicked += FriendItem_onRemoveFriendClicked;
		FriendItem.onUnblockFriendClicked += FriendItem_onUnblockFriendClicked;
		FriendItem.onAcceptfriendClicked += FriendItem_onAcceptfriendClicked;
		FriendItem.onRejectfriendClicked += FriendItem_onRejectfriendClicked;

		allFrListToggle.onValueChanged.AddListener (OnFrListToggleChanged);
		onlineFrListToggle.onValueChanged.AddListener (OnFrListToggleChanged);
		pendingFrListToggle.onValueChanged.AddListener (OnFrListToggleChanged);
		blockedFrListToggle.onValueChanged.AddListener (OnFrListToggleChanged);

		searchField.onValueChanged.AddListener(OnSearchFieldValChange);
	}

	private void OnDisable ()
	{
		FriendsCollection.collection.Updated -= PopulateFriendsList;
		FriendsCollection.updatingCollection.Updated -= UpdateLoader;

		friendsPanel.Activated -= OnFriendsSectionOpened;

		FriendItem.onAddFriendClicked -= FriendItem_onAddFriendClicked;
		FriendItem.onBlockFriendClicked -= FriendItem_onBlockFriendClicked;
		FriendItem.onRemoveFriendClicked -= FriendItem_onRemoveFriendClicked;
		FriendItem.onUnblockFriendClicked -= FriendItem_onUnblockFriendClicked;
		FriendItem.onAcceptfriendClicked -= FriendItem_onAcceptfriendClicked;
		FriendItem.onRejectfriendClicked -= FriendItem_onRejectfriendClicked;

		allFrListToggle.onValueChanged.RemoveListener (OnFrListToggleChanged);
		onlineFrListToggle.onValueChanged.RemoveListener (OnFrListToggleChanged);
		pendingFrListToggle.onValueChanged.RemoveListener (OnFrListToggleChanged);
		blockedFrListToggle.onValueChanged.RemoveListener (OnFrListToggleChanged);

		searchField.onValueChanged.RemoveListener(OnSearchFieldValChange);
	}

	/// <summary>
	/// Opening the section refreshes only the status text and loader, not the rows; rows are
	/// rebuilt only on a collection update or a tab turning on.
	/// </summary>
	public void OnFriendsSectionOpened ()
	{
		UpdateListStatusText ();
		UpdateLoader ();
	}

	/// <summary>
	/// Only a toggle turning on triggers a rebuild; the event for a toggle turning off is ignored.
	/// </summary>
	void OnFrListToggleChanged (bool isOn)
	{
		if (isOn)
			PopulateFriendsList ();
	}

	/// <summary>
	/// Called on each change of the collection's updating flag and when the section opens, so the
	/// loader matches the flag's current value.
	/// </summary>
	void UpdateLoader ()
	{
		if (FriendsCollection.updatingCollection.Value)
			this.loadingIndicator.AddProccessSingle ("gFriends", "HIDDEN");
		else
			this.loadingIndicator.RemoveProccess ("gFriends");
	}

	/// <summary>
	/// Clears and recreates every row, so rows hidden by an earlier search come back and are
	/// filtered again at the end.
	/// </summary>
	void PopulateFriendsList ()
	{
		friendsList.ClearItems ();

		for (int i = 0; i < FriendsCollection.collection.GetItemsCount (); i++) 
		{
			FriendData item = FriendsCollection.collection.GetItem (i);
			// NotFriends and BlockedThere entries are excluded under every tab.
			if (item.relation == FriendRelation.NotFriends || item.relation == FriendRelation.BlockedThere) {
				continue;
			}

			// Tabs are tested in the order online, pending, blocked, all, and the first one that
			// is on decides the filter. For example, with online on, an offline Friends entry and
			// a RequestSent entry are both skipped. If no toggle is on, every remaining entry
			// passes.
			if (onlineFrListToggle.isOn) {
				if (item.relation != FriendRelation.Friends || !item.isOnline) {
					continue;
				}
			} else if (pendingFrListToggle.isOn) {
				if (item.relation != FriendRelation.RequestSent && item.relation != FriendRelation.RequestRecieved) {
					continue;
				}
			} else if (blockedFrListToggle.isOn) {
				// Because BlockedThere was already excluded above, only BlockedHere entries pass
				// this branch.
				if (item.relation != FriendRelation.BlockedHere && item.relation != FriendRelation.BlockedThere) {
					continue;
				}
			} else if (allFrListToggle.isOn) {
				if (item.relation != FriendRelation.Friends) {
					continue;
				}
			}

			FriendItem newItem = friendsList.AddNewItem ().GetComponent<FriendItem> ();
			FriendsCollection.PopuplateItem (newItem, item);
			// The mode string chooses which buttons the row shows; if no toggle is on,
			// UpdateButtons is not called and the row keeps its default buttons.
			if (allFrListToggle.isOn)
				newItem.UpdateButtons ("all");
			else if (onlineFrListToggle.isOn)
				newItem.UpdateButtons ("online");
			else if (pendingFrListToggle.isOn)
				newItem.UpdateButtons ("pending");
			else if (blockedFrListToggle.isOn)
				newItem.UpdateButtons ("blocked");
		}

		// Must run after the rows are added: the search text hides the rows it does not match, and
		// the status only counts active rows.
		FilterList ();
	}

	/// <summary>
	/// Inactive rows count as absent, so a search that hides every row also shows the empty-list
	/// message for the current tab.
	/// </summary>
	void UpdateListStatusText ()
	{
		bool isListEmpty = true;

		for (int i = 0; i < friendsList.items.Count; i++) {
			if(friendsList.items[i].gameObject.activeSelf)
				isListEmpty = false;
		}

		if (isListEmpty) 
		{
			if (pendingFrListToggle.isOn)
				listStatus.Value = Localization.GetString ("you_do_not_have_pending_requests", "You don't have any pending requests");
			else if (blockedFrListToggle.isOn)
				listStatus.Value = Localization.GetString ("no_blocked_people_to_display", "No blocked people to display");
			else
				listStatus.Value = Localization.GetString ("no_friends_to_display", "No friends to display");
		} 
		else
		{
			listStatus.Value = string.Empty;
		}
	}

	void OnSearchFieldValChange(string s){
		FilterList ();
	}

	private void FilterList()
	{
		for (int i = 0; i < friendsList.items.Count; i++) {
			// The match is a case-sensitive substring test on the username: an empty search shows
			// every row, and "an" matches "Dana" but not "ANNA". Rows are hidden, not removed.
			friendsList.items[i].gameObject.SetActive (friendsList.items[i].GetComponent<FriendItem> ().username.Value.Contains (searchField.text));
		}

		UpdateListStatusText ();
	}

	/// <summary>
	/// Each row action shows the "uFriend" process and sends the matching FriendsCollection request
	/// for the row's username. Both callbacks below clear that process.
	/// </summary>
	void FriendItem_onAcceptfriendClicked (FriendItem f)
	{
		this.loadingIndicator.AddProccess("uFriend", "HIDDEN");
		FriendsCollection.AddFriend (f.username.Value, this.OnUpdateFriendRequestStatus, this.OnUpdateFriendRequestStatusFail);
	}
	/// <summary>
	/// Rejecting a request sends the same RemoveFriend call as removing a friend.
	/// </summary>
	void FriendItem_onRejectfriendClicked (FriendItem f)
	{
		this.loadingIndicator.AddProccess("uFriend", "HIDDEN");
		FriendsCollection.RemoveFriend (f.username.Value, this.OnUpdateFriendRequestStatus, this.OnUpdateFriendRequestStatusFail);
	}

	void FriendItem_onAddFriendClicked (FriendItem f)
	{
		this.loadingIndicator.AddProccess("uFriend", "HIDDEN");
		FriendsCollection.SendFriendRequest (f.username.Value, this.OnUpdateFriendRequestStatus, this.OnUpdateFriendRequestStatusFail);
	}

	void FriendItem_onRemoveFriendClicked (FriendItem f)
	{
		this.loadingIndicator.AddProccess("uFriend", "HIDDEN");
		FriendsCollection.RemoveFriend (f.username.Value, this.OnUpdateFriendRequestStatus, this.OnUpdateFriendRequestStatusFail);
	}

	void FriendItem_onBlockFriendClicked (FriendItem f)
	{
		this.loadingIndicator.AddProccess("uFriend", "HIDDEN");
		FriendsCollection.BlockFriend (f.username.Value, this.OnUpdateFriendRequestStatus, this.OnUpdateFriendRequestStatusFail);
	}

	void FriendItem_onUnblockFriendClicked (FriendItem f)
	{
		this.loadingIndicator.AddProccess("uFriend", "HIDDEN");
		FriendsCollection.UnblockFriend (f.username.Value, this.OnUpdateFriendRequestStatus, this.OnUpdateFriendRequestStatusFail);
	}

	/// <summary>
	/// The list is not rebuilt here; rows change only when the collection raises Updated.
	/// </summary>
	void OnUpdateFriendRequestStatus (SFSObject dataObject)
	{
		this.loadingIndicator.RemoveProccess("uFriend");
		Toast.Show (Localization.CommonStrings.successTitle);
	}

	/// <summary>
	/// The error text is not shown; the toast carries only the generic error title.
	/// </summary>
	void OnUpdateFriendRequestStatusFail (string error)
	{
		this.loadingIndicator.RemoveProccess("uFriend");
		Toast.Show (Localization.CommonStrings.errorTitle);
	}
}
