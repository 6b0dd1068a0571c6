/*
 * Tests of the login, loading and redirect scenes against a scripted game server and web service.
 * LogIn starts the login scene, queues the pass_encrypt answer, types alice and secret, and clicks
 * login. Callers pass their own lines (a UserLogin reply, a setting) ahead of these steps so they
 * are in place before the click. Assertions read GameServer.Requests, Web.Requests, the SFS state,
 * the active scene, Toast and Popup.
 */
using System.IO;
using System.Linq;
using Facebook.Unity;
using Sfs2X.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Client;

[Collection("Engine")]
public class LoginTests
{
    const string PassEncrypt = "web /index.php/Web_service/pass_encrypt {\"status\":\"true\",\"message\":\"c2VjcmV0\"}";
    /// <summary>
    /// Supplies the id 42 and the name alice that the login tests check.
    /// </summary>
    const string Alice = "reply UserLogin {\"loginStatus\":true,\"message\":\"\",\"userId\":42,\"userName\":\"alice\",\"lastJoinedTable\":\"T1\"}";

    static void LogIn(params string[] before)
    {
        Start(GameStatics.loginScene);
        Run(before.Concat(new[] { PassEncrypt, "wait 1", "set LoginManager.UserNameField alice", "set LoginManager.PasswordField secret",
            "click LoginManager.loginButton", "wait 1" }).ToArray());
    }

    [Fact]
    public void GuestAutoLoginThenGuestButtonReachesTheLobbyRoom()
    {
        // Right after the scene starts, without any click, the client logs in to the
        // Tp_Zn_Registration zone.
        Start(GameStatics.loginScene);
        Run("wait 1");
        Assert.True(SFS.loggedIn);
        Assert.Equal("Tp_Zn_Registration", SFS.currentZone);
        // The guest button then puts the user in the Lobby room.
        Run("click LoginManager.guestLoginButton", "wait 1");
        Assert.True(UserStatics.isGuest);
        Assert.True(LobbyMain.loggedIn);
        Assert.Equal("Lobby", SFS.currentRoomName);
    }

    [Fact]
    public void PasswordLoginSendsTheEncryptedPasswordAndOpensTheLobby()
    {
        LogIn(Alice);
        var req = GameServer.Requests.Single(r => r.Cmd == "UserLogin");
        // The typed password is not sent; the web service's answer is.
        Assert.Equal("c2VjcmV0", req.Params.GetUtfString("password"));
        Assert.Equal(42, UserStatics.id);
        Assert.Equal("alice", SFS.loggedInUsername);
        Assert.Equal(GameStatics.lobbyScene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EmptyUserNameOrPasswordGivesAToast()
    {
        Start(GameStatics.loginScene);
        // The check fails before anything is sent, so no request is recorded at all.
        Run("wait 1", "set LoginManager.UserNameField alice", "click LoginManager.loginButton", "wait 1");
        Assert.Equal("Enter password", Toast.lastMessage);
        Assert.Empty(GameServer.Requests);
    }

    [Fact]
    public void RememberMeFillsTheFieldsWhenTheLoginSceneOpensAgainAndOffKeepsNoPassword()
    {
        // rememberMe is set before the click so that the saved fields are written at login.
        LogIn(Alice, "set LoginManager.rememberMe true");
        // Reloading the login scene must fill the fields from what was saved.
        Run("load " + GameStatics.loginScene, "wait 1");
        var login = Object.FindObjectOfType<LoginManager>();
        Assert.Equal("alice", login.UserNameField.text);
        Assert.Equal("secret", login.PasswordField.text);
        Run("set LoginManager.rememberMe false", "click LoginManager.loginButton", "wait 1");
        Assert.Equal(GameStatics.lobbyScene, SceneManager.GetActiveScene().name);
        // A login with rememberMe off removes the saved password key.
        Assert.False(PlayerPrefs.HasKey("SavedPassword"));
    }

    [Fact]
    public void ForgotPasswordCallsTheWebServiceWithTheEmail()
    {
        Start(GameStatics.loginScene);
        Run("web /index.php/Webservice_controller/forgot_pass {\"result\":\"true\",\"message\":\"\"}", "wait 1",
            "set LoginManager.forgotPassEmailField a@b.cd", "call LoginManager.OnForgotPasswordBtnClick", "wait 1");
        // The email goes as a query parameter on a GET.
        Assert.Contains("GET /index.php/Webservice_controller/forgot_pass?email=a@b.cd", Web.Requests);
        Assert.Equal(Localization.CommonStrings.successTitle, Object.FindObjectOfType<Popup>().title.text);
    }

    [Fact]
    public void FacebookLoginSendsSocialMediaLogin()
    {
        // The Facebook user is set for this test only and cleared in finally, even if the run
        // throws.
        FB.StandInUser = "{\"id\":\"1001\",\"email\":\"bob@x.io\",\"first_name\":\"Bob\",\"last_name\":\"S\",\"picture\":\"p\"}";
        try
        {
            Start(GameStatics.loginScene);
            Run("reply SocialMediaLogin {\"loginStatus\":true,\"message\":\"\",\"userId\":7,\"userName\":\"bob\",\"lastJoinedTable\":\"\"}",
                "wait 1", "click LoginManager.facebookLoginButton", "wait 1");
        }
        finally { FB.StandInUser = null; }
        var req = GameServer.Requests.Single(r => r.Cmd == "SocialMediaLogin");
        // The Facebook id is sent as the user name. The logged-in name then comes from the reply's
        // userName, bob.
        Assert.Equal("1001", req.Params.GetUtfString("userName"));
        Assert.Equal("facebook", req.Params.GetUtfString("registerfrom"));
        Assert.Equal("bob", SFS.loggedInUsername);
    }

    [Fact]
    public void SignUpOpensTheSignUpScene()
    {
        Start(GameStatics.loginScene);
        Run("wait 1", "click LoginManager.signupButton", "wait 0.1");
        Assert.Equal(GameStatics.signupScene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitAsksFirst()
    {
        Start(GameStatics.loginScene);
        // button2 declines the quit and button1 confirms it.
        Run("wait 1", "click LoginManager.quitButton", "click Popup.button2");
        Assert.False(EngineLoop.quitRequested);
        Run("click LoginManager.quitButton", "click Popup.button1");
        Assert.True(EngineLoop.quitRequested);
    }

    [Fact]
    public void RedirectWithoutSceneArgumentQuits()
    {
        // With no scene argument the Redirect scene asks to quit on its own start, before any
        // script runs.
        Start("Redirect");
        Assert.True(EngineLoop.quitRequested);
    }

    [Fact]
    public void UpdateCheckOffersTheNewerVersionAndDownloadsIt()
    {
        Start(GameStatics.loadingScene);
        Run("web /index.php/Web_service/get_version {\"result\":true,\"apk_version\":\"1.1\"}", "web /apk/QuavoRix.apk APK",
            "wait 1", "click Popup.button1");
        // The download manager downloads in the background, in real time.
        for (int i = 0; i < 100 && Object.FindObjectOfType<Popup>() == null; i++) { System.Threading.Thread.Sleep(20); Run("wait 1"); }
        Assert.Equal("Download Complete!", Object.FindObjectOfType<Popup>().title.text);
        Assert.Equal("APK", File.ReadAllText(Path.Combine(Application.persistentDataPath, "QuavoRix.apk")));
    }

    [Fact]
    public void UpdateCheckComparesTheVersionsPartByPart()
    {
        Start(GameStatics.loadingScene);
        // Compared part by part, 1 equals 1 and 10 exceeds 2, so 1.10 is newer than 1.2.3,
        // although as text "1.10" sorts before "1.2.3". The finally clears the variable even if
        // the run throws.
        try { Run("env UNITY_APP_VERSION 1.2.3", "web /index.php/Web_service/get_version {\"result\":true,\"apk_version\":\"1.10\"}", "wait 1"); }
        finally { Run("env UNITY_APP_VERSION"); }
        Assert.Equal("Update Available!", Object.FindObjectOfType<Popup>().title.text);
    }

    [Fact]
    public void UpdateCheckWithoutAnAnswerOffersRetry()
    {
        Start(GameStatics.loadingScene);
        // No get_version answer is queued, so the check fails into the retry popup.
        Run("wait 1");
        Assert.Equal("Oops!", Object.FindObjectOfType<Popup>().title.text);
        // The answer is queued before button1 so that the retry finds it.
        Run("web /index.php/Web_service/get_version {\"result\":true,\"apk_version\":\"1.1\"}", "click Popup.button1");
        Assert.Equal("Update Available!", Object.FindObjectOfType<Popup>().title.text);
    }

    [Fact]
    public void UnansweredLoginTimesOutIntoTheErrorPopup()
    {
        // No UserLogin reply is queued, so the login request is left unanswered.
        LogIn();
        Assert.True(Object.FindObjectOfType<LoginManager>().loadingScreen.activeSelf);
        // By ten seconds the wait has given up, hidden the loading screen and shown the error
        // popup.
        Run("wait 10");
        Assert.False(Object.FindObjectOfType<LoginManager>().loadingScreen.activeSelf);
        Assert.Equal(Localization.CommonStrings.errorTitle, Object.FindObjectOfType<Popup>().title.text);
    }

    [Fact]
    public void LostConnectionIsReported()
    {
        string reason = null;
        System.Action<string> lost = r => reason = r;
        Start(GameStatics.loginScene);
        Run("wait 1");
        // The handler is attached only after the run, so it sees only the drop. It is detached in
        // finally.
        SFS.ConnectionToServerLost += lost;
        try { Run("drop", "wait 0.5"); }
        finally { SFS.ConnectionToServerLost -= lost; }
        Assert.Equal("unknown", reason);
        Assert.False(SFS.connectedToServer || SFS.loggedIn);
    }
}
