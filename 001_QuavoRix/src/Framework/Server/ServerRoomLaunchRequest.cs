using System;

/// <summary>
/// A room to open in the room scene: its name, its zone and whether it asks for a password.
/// </summary>
[Serializable]
public class ServerRoomLaunchRequest
{
	public string roomName;
	public string zoneName;
	public bool isPasswordProtected;
}
