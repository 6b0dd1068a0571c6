/*
 * Supplies the QuavoRix room settings to the ServerRoomManager base. Adds static helpers that
 * launch a room through the scene's instance or check whether the player's balance covers a room's
 * buy-in.
 */
using UnityEngine;

namespace QuavoRix
{
    public class GameRoomManager : ServerRoomManager
    {
        public override string gameRoomZone => "Tp_Zn_Quavorix";
        public override string loginSceneName => GameStatics.loginScene;
        public override string lobbySceneName => "QuavoRixLobby";
        public override string roomSceneName => "QuavoRixGameRoom";
        public override string exeName => "QuavoRixRoom";
        public override string key => "PBPC";

        private static GameRoomManager _ins;
        private static GameRoomManager ins
        {
            get
            {
                if (_ins == null)
                {
                    // The instance is found in the scene on first use and then cached. Unity's
                    // null check also treats a destroyed instance as null, so a replaced manager
                    // is looked up again. With none in the scene, ins stays null.
                    _ins = FindObjectOfType<GameRoomManager>();
                }
                return _ins;
            }
        }

        [System.Serializable]
        public class LaunchRequestData
        {
            public string sfsRoomName;
            public string sfsZone;
            public bool locked;

            public string ToJson()
            {
                return JsonUtility.ToJson(this);
            }

            public static LaunchRequestData FromJson(string json)
            {
                return JsonUtility.FromJson<LaunchRequestData>(json);
            }
        }

        /// <summary>
        /// The zone literal used here duplicates gameRoomZone, so the two need changing together.
        /// </summary>
        public static void Launch(LaunchRequestData lrd)
        {
            // The zone is always the QuavoRix zone, and locked maps to password protection.
            Launch(new ServerRoomLaunchRequest
            {
                roomName = lrd.sfsRoomName,
                zoneName = "Tp_Zn_Quavorix",
                isPasswordProtected = lrd.locked
            });
        }

        public static void Launch( ServerRoomLaunchRequest lrd)
        {
            ins.LaunchRoom(lrd);
        }

        public static bool CanJoin(double roomBuyIn, string roomMoneyType, out string e)
        {
            bool canjoin = false;
            e= string.Empty;
            // Cash money types are checked against the available cash balance, and all others
            // against the chip balance. A buy-in equal to the balance is allowed, and e stays
            // empty unless joining is refused.
            if (GameStatics.MoneyType.IsCashType(roomMoneyType))
            {
                canjoin = roomBuyIn <= Cashier.availableCashBalance;
            }
            else
            {
                canjoin = roomBuyIn <= Cashier.chipBalance;
            }

            if (!canjoin)
            {
                e = Localization.GetString("can_not_join_game_do_not_enough_chips_to_play", "Your balance is not enough to join the game");
            }

            return canjoin;
        }
    }
}
