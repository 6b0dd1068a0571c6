/*
 * Keeps the lobby's list of game rooms in step with server extension messages while enabled. A
 * full room-list reply rebuilds every item and ends the "g_rooms" loading process that OnEnable
 * starts. A new-room message appends one item. A room-destroyed message removes the first item
 * whose sfsRoomName matches. A new-game-start message refreshes that item's session end time.
 * Because the updates find rooms by sfsRoomName, that name serves as each item's key.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace QuavoRix
{
	/// <summary>
	/// Game lobby game list handling class.
	/// </summary>
	public class GamesListCollection : UICollectionBase {
		public ServerConnection serverConnection;

		/// <summary>
		/// The g_rooms loading process stays until the QuavorixGameRooms reply arrives and removes
		/// it.
		/// </summary>
		void OnEnable() {
			serverConnection.ServerMessageReceived += SFS_ExtensionResponseReceived;

			if (LoadingIndicator.StaticInstance != null) {
				LoadingIndicator.StaticInstance.AddProccessSingle ("g_rooms", "HIDDEN");
			}
		}

		void OnDisable() {
			serverConnection.ServerMessageReceived -= SFS_ExtensionResponseReceived;
		}

		void SFS_ExtensionResponseReceived(string cmd, string room, SFSObject dataObject)
		{
			if (cmd.Equals ("QuavorixGameRooms")) {
				if (LoadingIndicator.StaticInstance != null) {
					LoadingIndicator.StaticInstance.RemoveProccess("g_rooms");
				}

				var data = new QuavorixGameRoomsExtData (dataObject);
				var items = new List<UICollectionItemDataBase> ();

				// The reply holds parallel arrays indexed together. roomName's length sets the
				// count, so every other array must be at least as long. Both resultType and
				// gameType come from the same gameType entry.
				for (int i = 0; i < data.roomName.Length; i++) {
					items.Add (new GamesListItemData () {
						sfsRoomName = data.roomName [i],
						displayName = data.roomDisplayName [i],
						resultType = (GameResultType)data.gameType [i],
						sessionEndTime = data.sessionEndTime [i],
						sessionLength = data.sessionTime [i],
						image = string.Empty,
						isLocked = data.locked [i],
						gameType = data.gameType [i],
						moneyType = data.moneyType [i],
						buyIn = data.buyIn [i],
						maxPlayers = data.maxPlayers[i],
						logo = data.gameLogo[i]
					});
				}

				// The whole rebuilt list goes to the base class in one call, not item by item.
				UpdateList (items);
			} else if (cmd.Equals ("NewQuavorixRoom")) {
				var data = new NewQuavorixRoomExtData (dataObject);

				AddItem (new GamesListItemData () {
					sfsRoomName = data.roomName,
					displayName = data.roomDisplayName,
					resultType = (GameResultType)data.gameType,
					sessionEndTime = data.sessionEndTime,
					sessionLength = data.sessionTime,
					image = string.Empty,
					isLocked = data.locked,
					gameType = data.gameType,
					moneyType = data.moneyType,
					buyIn = data.buyIn,
					maxPlayers = data.maxPlayers,
					logo = data.gameLogo
				});
			} else if (cmd.Equals ("PowRoomDestroyed")) {
				var data = new PowRoomDestroyedExtData (dataObject);

				// This is a linear scan that stops at the first match, so at most one item is
				// removed. An unknown room name changes nothing. Removing inside the loop is
				// harmless only because break follows at once.
				for (int i = 0; i < GetItemsCount (); i++) {
					var item = GetItem<GamesListItemData> (i);

					if (item.sfsRoomName.Equals (data.roomName)) {
						RemoveItem (i);
						break;
					}
				}
			}else if (cmd.Equals("NewGameStart")) {
				var data = new NewGameStartExtData(dataObject);

				for (int i = 0; i < GetItemsCount (); i++) {
					var item = GetItem<GamesListItemData> (i);

					if (item.sfsRoomName.Equals (data.gameRoomName)) {
						// Only the end time changes. The item is redrawn at its own stored index.
						item.sessionEndTime = data.sessionEndTime;

						UpdateItem (item, item.index);
						break;
					}
				}
			}
		}
	}
}
