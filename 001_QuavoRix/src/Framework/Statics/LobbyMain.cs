using System;
using UnityEngine;

/// <summary>
/// The lobby's connection step: on enable it brings the SFS client to the lobby room of the lobby zone,
/// one step per callback (connect, login, room), then sets loggedIn and raises LoggedIn.
/// </summary>
public class LobbyMain : MonoBehaviour
{
    public static string zone = "Tp_Zn_Registration";
    public static string room = "Lobby";
    public static bool loggedIn;
    public static event Action LoggedIn;

    void OnEnable()
    {
        loggedIn = false;
        Login();
    }

    void Login()
    {
        if (!SFS.connectedToServer)
        {
            SFS.Connect(Login, OnFailed);
        }
        else if (!SFS.loggedIn)
        {
            SFS.Login(string.Empty, string.Empty, zone, Login, OnFailed);
        }
        else if (SFS.currentRoom == null || !SFS.currentRoom.Name.Equals(room))
        {
            // SFS_Online calls back before it sets currentRoom, so the join itself ends the step.
            SFS.SwitchRoom(room, Joined, () => OnFailed(string.Empty));
        }
        else
        {
            Joined();
        }
    }

    void Joined()
    {
        loggedIn = true;
        if (LoggedIn != null)
            LoggedIn();
    }

    void OnFailed(string error)
    {
        Logs.Add.Error("Lobby login failed: " + error, gameObject);
        Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString("connection_lost", "Connection Lost"), Localization.CommonStrings.ok, () => UnityEngine.SceneManagement.SceneManager.LoadScene(GameStatics.loginScene));
    }
}
