/*
 * Shows how many players are in the current game session's room. Each RoomPlayersUpdated for that
 * room sets userObserver to the length of the name list; updates for other rooms are ignored.
 */
using UnityEngine;

namespace QuavoRix {
  public class NetworkObserver : MonoBehaviour {
    [SerializeField] ServerConnection serverConnection;
    [SerializeField] GameSession gameSession;

    public uNumber userObserver;

    private void OnEnable() {
      serverConnection.RoomPlayersUpdated += RoomPlayersUpdated;
    }

    private void OnDisable() {
      serverConnection.RoomPlayersUpdated -= RoomPlayersUpdated;
    }

    private void RoomPlayersUpdated(string arg1, string[] arg2) {
      if(gameSession.roomName == arg1) {
        userObserver.Value = arg2.Length;
      }
    }
  }
}
