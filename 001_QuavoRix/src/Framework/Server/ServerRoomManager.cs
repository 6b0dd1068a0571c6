using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens game rooms from a lobby. The room scene is loaded in this process (exeName and key name the separate
/// room window of the Windows build); the request waits in lastRequest until the room scene's ServerRoomInstance
/// takes it.
/// </summary>
public abstract class ServerRoomManager : MonoBehaviour
{
	public static ServerRoomLaunchRequest lastRequest;
	public static string lastLobbySceneName;

	public abstract string gameRoomZone { get; }
	public abstract string loginSceneName { get; }
	public abstract string lobbySceneName { get; }
	public abstract string roomSceneName { get; }
	public abstract string exeName { get; }
	public abstract string key { get; }

	public void LaunchRoom(ServerRoomLaunchRequest req)
	{
		if (string.IsNullOrEmpty(req.zoneName))
		{
			req.zoneName = gameRoomZone;
		}

		lastRequest = req;
		lastLobbySceneName = lobbySceneName;
		SceneManager.LoadScene(roomSceneName);
	}
}
