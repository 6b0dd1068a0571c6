/*
 * Keeps a running list of winners from server messages addressed to the Lobby room; messages for
 * other rooms are ignored. PreviousWinnerInfo appends one item per winner. WinnerInfo merges
 * consecutive entries for the same username into the last item it added by summing their win
 * amounts. After each Lobby message the list is trimmed from the end.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace QuavoRix {
	public class RealtimeWinnersCollection : UICollectionBase {
		public ServerConnection serverConnection;

		public void OnEnable() {
			serverConnection.ServerMessageReceived += ServerConnection_ServerMessageReceived;
		}

		public void OnDisable() {
			serverConnection.ServerMessageReceived -= ServerConnection_ServerMessageReceived;
		}

		void ServerConnection_ServerMessageReceived (string cmd, string room, SFSObject dataObj) {
			if (!room.Equals ("Lobby")) {
				return;
			}

			if (cmd.Equals ("PreviousWinnerInfo")) {
				var data = new PreviousWinnerInfoExtData (dataObj);
				BetListItemData newItem = null;

				for (int i = 0; i < data.winnerName.Length; i++) {
					newItem = BetListItemData.FromRawData (data.winnerName [i], data.wonBetType [i], 0, data.wonBetAmt [i]);
					newItem.nationalityFlag = data.winnerNatFlag [i];
					AddItem (newItem);
				}
			}

			if (cmd.Equals ("WinnerInfo")) {
				var data = new WinnerInfoExtData (dataObj);
				BetListItemData lastItem = null;

				// For example, names A, A, B with amounts 10, 5, 7 give items A=15 and B=7. A
				// repeated name that is not adjacent starts a new item. lastItem starts null in
				// each message, so merging never spans messages.
				for (int i = 0; i < data.winnerName.Length; i++) {
					if (lastItem == null || !lastItem.username.Equals (data.winnerName [i])) {
						lastItem = BetListItemData.FromRawData (data.winnerName [i], data.wonBetType [i], 0, data.wonBetAmt [i]);
						lastItem.nationalityFlag = data.winnerNationalityFlag [i];
						AddItem (lastItem);
					} else {
						lastItem.winAmount += data.wonBetAmt [i];
						UpdateItem (lastItem, GetItem (GetItemsCount () - 1).index);
					}
				}
			}

			// Removes from the end down to index 51, keeping at most 51 items (indices 0 to 50).
			for (int i = list.Count - 1; i > 50; i--) {
				RemoveItem (i);
			}
		}
	}
}
