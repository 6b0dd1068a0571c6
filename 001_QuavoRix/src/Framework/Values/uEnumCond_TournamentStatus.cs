/// <summary>
/// uEnumCond for GameStatics.TournamentStatus, the condition type of uEnum_TournamentStatus.
/// </summary>
[System.Serializable]
public class uEnumCond_TournamentStatus : uEnumCond<GameStatics.TournamentStatus>
{

}
