/// <summary>
/// uEnum over GameStatics.TournamentStatus with uEnumCond_TournamentStatus conditions; no added
/// members.
/// </summary>
[System.Serializable]
public class uEnum_TournamentStatus : uEnum<GameStatics.TournamentStatus, uEnumCond_TournamentStatus>
{

}
