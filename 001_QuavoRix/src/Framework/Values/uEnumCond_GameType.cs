/// <summary>
/// uEnumCond for GameStatics.GameType: objects shown while uEnum_GameType holds its value.
/// </summary>
[System.Serializable]
public class uEnumCond_GameType : uEnumCond<GameStatics.GameType>
{

}
