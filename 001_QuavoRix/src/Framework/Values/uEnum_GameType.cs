/// <summary>
/// uEnum over GameStatics.GameType with uEnumCond_GameType conditions; adds nothing of its own.
/// </summary>
[System.Serializable]
public class uEnum_GameType : uEnum<GameStatics.GameType, uEnumCond_GameType>
{

}
