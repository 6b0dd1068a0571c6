/// <summary>
/// Scenes that a window can be opened on by number (the s_&lt;n&gt; argument). None has no scene.
/// </summary>
public static class GameScenes
{
    public enum Identifier
    {
        None,
        Login,
        Lobby,
        SignUp,
        Loading,
        PokerTournaments,
        QuavoRixLobby,
        QuavoRixGameRoom
    }

    public static string GetSceneName(Identifier id)
    {
        switch (id)
        {
            case Identifier.Login: return GameStatics.loginScene;
            case Identifier.Lobby: return GameStatics.lobbyScene;
            case Identifier.SignUp: return GameStatics.signupScene;
            case Identifier.Loading: return GameStatics.loadingScene;
            case Identifier.PokerTournaments: return "PokerTournaments";
            case Identifier.QuavoRixLobby: return "QuavoRixLobby";
            case Identifier.QuavoRixGameRoom: return "QuavoRixGameRoom";
            default: return string.Empty;
        }
    }
}
