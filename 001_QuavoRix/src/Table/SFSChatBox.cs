using UnityEngine;
using UnityEngine.UI;

/// <summary>The table's chat: sends the input's text to the room and adds it to the chat log.</summary>
public class SFSChatBox : MonoBehaviour {
    public GameRoom gameRoom;
    public InputField msgInputField;
    public Text chatText;

    public void SendNewMsg() {
        var msg = msgInputField.text.Trim();
        if (msg.Length == 0) return;
        if (gameRoom.serverConnection != null) {
            gameRoom.serverConnection.SendPublicMessage(gameRoom.sfsRoomName, msg);
        } else {
            SFS.current.SendNewPublicMessageDefinition(msg, gameRoom.sfsRoomName);
        }
        chatText.text += (chatText.text.Length > 0 ? "\n" : "") + UserStatics.username + ": " + msg;
    }
}
