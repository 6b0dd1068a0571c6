/// <summary>
/// Opens poker tables of the new table system (tournament tables) from the tournaments window.
/// </summary>
public class GlobalPokerRoomsManager : ServerRoomManager
{
	public override string gameRoomZone => "Tp_Zn_Tournament";
	public override string loginSceneName => GameStatics.loginScene;
	public override string lobbySceneName => "PokerTournaments";
	public override string roomSceneName => "PokerTable";
	public override string exeName => "PokerRoom";
	public override string key => "PBPC";
}
