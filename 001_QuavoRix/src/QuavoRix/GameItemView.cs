/*
 * Shows one room entry and joins it on click. PopulateData copies a GameItemData into the bound UI
 * fields; OpenRoom then stops for guests, checks buy-in and money label with GameRoomManager, and
 * launches the room.
 */
namespace QuavoRix {
    using UnityEngine;
    using UnityEngine.UI;
    using static Extensions;

    public class GameItemView : UICollectionItemViewBase {
        public string sfsRoomName;

        public uNumber gameType;
        public uString displayName;
        public uDateTime sessionEndTime;
        public uNumber buyInVal;
        public uString moneyType;
        public uBool locked;
        public Button joinBtn;

        /// <summary>
        /// Pairing add on enable with remove on disable keeps one listener, so re-enabling never
        /// makes a click launch twice.
        /// </summary>
        private void OnEnable() {
            if (this.joinBtn)
                this.joinBtn.onClick.AddListener (this.OpenRoom);
        }

        private void OnDisable() {
            if (this.joinBtn)
                this.joinBtn.onClick.RemoveListener (this.OpenRoom);
        }

        void OpenRoom() {
            print ("joined room: " + this.sfsRoomName);

            if (!GuestManager.NotGuest ())
                return;

            string errMsg = string.Empty;

            // CanJoin receives the label set in PopulateData, "CASH" or "CHIP", not the raw money
            // type; a refusal shows its reason and launches nothing.
            if (!GameRoomManager.CanJoin(this.buyInVal.Value,
                    this.moneyType.Value, out errMsg)) {
                Toast.Show (errMsg);
                return;
            }

            GameRoomManager.Launch (new GameRoomManager.LaunchRequestData {
                sfsRoomName = this.sfsRoomName,
                    locked = this.locked.Value
            });
        }

        protected override void PopulateData() {
            // The cast throws if the item data is not a GameItemData.
            var data = (GameItemData) this.data;

            this.sfsRoomName = data.roomName;

            this.gameType.Value = data.gameType;
            this.displayName.Value = data.roomDisplayName;
            this.sessionEndTime.stringValue = data.sessionEndTime;
            this.buyInVal.Value = data.buyIn;

            if (GameStatics.MoneyType.IsCashType (data.moneyType))
                this.moneyType.Value = "CASH";
            else
                this.moneyType.Value = "CHIP";

            this.locked.Value = data.locked;
        }
    }
}
