/*
 * Listens for server messages only while enabled and returns at once for any room other than
 * "Lobby". OpenRequestPopup activates the request popup object.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace QuavoRix {
  public class RequestPopupHandler : MonoBehaviour {
    [SerializeField] ServerConnection serverConnection;
    public GameObject requestPopup, requsetSuccessPopup;
    public uString successMsg;
    public UIInputField requestInputField;

    private void OnEnable() {
      serverConnection.ServerMessageReceived += OnServerMessageReceived;
    }

    private void OnDisable() {
      serverConnection.ServerMessageReceived -= OnServerMessageReceived;
    }
    void OnServerMessageReceived(string cmd, string room, SFSObject obj) {
      if(!room.Equals("Lobby")) return;

      if(cmd.Equals(string.Empty)) {
      }
    }

    public void OpenRequestPopup() {
      requestPopup.SetActive(true);
    }

    public void SendRequestToServer() {
    }

  }
}
