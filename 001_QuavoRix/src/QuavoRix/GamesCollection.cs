/*
 * Keeps the game room list in step with the server's push messages for the Lobby room. A full room
 * list adds one item per room and ends the GameData loading process. A new-room message adds one
 * item, and a destroyed-room message removes the matching item. A new-game message updates one
 * room's session end time. Rooms are matched by roomName, and the server connection is closed when
 * the application quits.
 */
namespace QuavoRix
{
    using Sfs2X.Entities.Data;
    
    public class GamesCollection : UICollectionBase
    {
        [UnityEngine.SerializeField]
        private ServerConnection serverConnection = null;

        private void OnEnable()
        {
            serverConnection.ServerMessageReceived += OnServerMessageReceived;
        }

        void OnApplicationQuit() {
            serverConnection.Disconnect();
        }

        void OnDisable()
        {
            serverConnection.ServerMessageReceived -= OnServerMessageReceived;
        }

        void OnServerMessageReceived(string cmd, string room, Sfs2X.Entities.Data.SFSObject obj) {
            // Messages addressed to any other room are ignored.
            if (!room.Equals ("Lobby"))
                return;
            
            if (cmd.Equals (QuavorixGameRoomsExtData.Cmd)) {
                var gameData = new QuavorixGameRoomsExtData(obj);

                // The arrays are parallel and read with the same index; roomName sets the count,
                // so every other array must be at least that long.
                for (int i = 0; i < gameData.roomName.Length; i++) {
                    this.AddItem(new GameItemData {
                        roomName = gameData.roomName [i],
                        roomDisplayName = gameData.roomDisplayName [i],
                        gameLogo = gameData.gameLogo [i],
                        gameType = gameData.gameType [i],
                        moneyType = gameData.moneyType [i],
                        buyIn = gameData.buyIn [i],
                        maxPlayers = gameData.maxPlayers [i],
                        locked = gameData.locked [i],
                        sessionEndTime = gameData.sessionEndTime [i],
                        sessionTime = gameData.sessionTime [i],
                    });
                }

                // Ends the GameData loading step that GamePlayManager starts once the Lobby room
                // is joined.
                LoadingIndicator.StaticInstance.RemoveProccess ("GameData");
            }
            else if (cmd.Equals (NewQuavorixRoomExtData.Cmd)) {
                var gameData = new NewQuavorixRoomExtData (obj);

                this.AddItem (new GameItemData {
                    roomName = gameData.roomName,
                    roomDisplayName = gameData.roomDisplayName,
                    gameLogo = gameData.gameLogo,
                    gameType = gameData.gameType,
                    moneyType = gameData.moneyType,
                    buyIn = gameData.buyIn,
                    maxPlayers = gameData.maxPlayers,
                    locked = gameData.locked,
                    sessionEndTime = gameData.sessionEndTime,
                    sessionTime = gameData.sessionTime
                });
            }
            else if (cmd.Equals (PowRoomDestroyedExtData.Cmd)) {
                var gameData = new PowRoomDestroyedExtData (obj);

                // Find returns null when no item has that roomName, so a destroy message for an
                // unknown room changes nothing.
                var gameRoom = (GameItemData)this.list.Find (x => ((GameItemData)x).roomName ==
                    gameData.roomName);

                if (gameRoom != null)
                    this.RemoveItem (gameRoom);
            }
            else if (cmd.Equals (NewGameStartExtData.Cmd)) {
                var gameData = new NewGameStartExtData (obj);

                var gameRoom = (GameItemData)this.list.Find (x => ((GameItemData)x).roomName ==
                    gameData.gameRoomName);

                if (gameRoom != null) {
                    gameRoom.sessionEndTime = gameData.sessionEndTime;
                    // Only sessionEndTime changes; UpdateItem is given the item's own stored index
                    // so that the displayed entry refreshes.
                    this.UpdateItem (gameRoom, gameRoom.index);
                }
            }
        }
    }
}
