/*
 * Shows one lobby game row. PopulateData copies a GamesListItemData into bound UI fields. OpenRoom
 * later reads room name, buy-in, money type and lock flag back from those fields rather than from
 * data, so PopulateData must have run first. The join button is wired to OpenRoom only while the
 * row is enabled.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace QuavoRix
{
	public class GamesListItem : UICollectionItemViewBase {
		public uString displayName;
		public uNumber gameType;
		public uNumber buyIn;
		public uDateTime sessionEndTime;
		public uString moneyType;
		public uBool isCashGame;
		public uBool isLocked;
		public uString sfsRoomName;

		public Button joinButton;

		void OnEnable() {
			if (joinButton) {
				joinButton.onClick.AddListener (OpenRoom);
			}
		}

		void OnDisable() {
			if (joinButton) {
				joinButton.onClick.RemoveListener (OpenRoom);
			}
		}

		protected override void PopulateData() {
			var item = (GamesListItemData)data;

			sfsRoomName.Value = item.sfsRoomName;
			displayName.Value = item.displayName;
			buyIn.Value = item.buyIn;
			isLocked.Value = item.isLocked;
			sessionEndTime.stringValue = item.sessionEndTime;
			gameType.Value = item.gameType;
			moneyType.Value = item.moneyType;
			isCashGame.Value = GameStatics.MoneyType.IsCashType (item.moneyType);
		}

		public void OpenRoom() {
			// Guests get no response at all. For other users, a refused CanJoin supplies the
			// message shown in the toast.
			if (GuestManager.NotGuest ()) {
				var message = string.Empty;

				if (GameRoomManager.CanJoin (buyIn.Value, moneyType.Value, out message)) {
					GameRoomManager.Launch (new GameRoomManager.LaunchRequestData() {
						sfsRoomName = sfsRoomName.Value,
						locked = isLocked.Value
					});
				} else {
					Toast.Show (message);
				}
			}
		}
	}
}
