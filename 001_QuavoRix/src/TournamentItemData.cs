/// <summary>
/// One tournament row built from the list reply; enrolledPlayers holds the raw text whose parts
/// fill enrolledPlayersCount and maxPlayersCount. GetDumpString returns an empty string.
/// </summary>
public class TournamentItemData : UICollectionItemDataBase {

    public int id;
    public string tournamentName;
    public string startTime;
    public string regEndTimeTime;
    public string gameType;
    public string status;
    public string moneyType;
    public string limit;
    public string enrolledPlayers;
    public int enrolledPlayersCount;
    public int maxPlayersCount;
    public double buyIn;
    public double prizePool;
    public string thumbnail;
    public string banner;
    
    public override string GetDumpString() {
        return string.Empty;
    }
}
