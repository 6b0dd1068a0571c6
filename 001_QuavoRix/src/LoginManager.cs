/*
 * Drives the login screen. On enable it clears the saved user ID and user statics, brings the
 * server connection to an anonymous session in the registration zone, fills in remembered
 * credentials and wires the buttons. Password login first posts the password to a web endpoint,
 * then sends the returned string to the server's "UserLogin" extension; FBWrapper login sends
 * profile fields to "SocialMediaLogin". A successful reply fills UserStatics, and the session is
 * logged out and logged in again under the returned username before the lobby scene chosen by
 * redirectTo loads. loadingScreen is shown when a request starts and hidden on each failure path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using UnityEngine.SceneManagement;

public class LoginManager : MonoBehaviour {
  static string zone = "Tp_Zn_Registration";
  public Toggle rememberMe;
  public UIInputField UserNameField;
  public UIInputField PasswordField;
  public Button loginButton;
  public Button facebookLoginButton;
  public Button guestLoginButton;
  public Button signupButton;
  public Button quitButton;
  public RedirectTo redirectTo;
  public GameObject loadingScreen;
  string DeviceType = "WindowsPC";
  string BrowserType = "unity";
  string LobbyScene = "LobbyDesktop";
  string SignUpScene = "RegisterPlayer";
  /// <summary>
  /// Set once an existing named session has been scheduled for logout, so SFSGuestLogin logs such a
  /// session out only once per enable; OnEnable resets it.
  /// </summary>
  bool loggedOutOldSession = false;
  public UIInputField forgotPassEmailField;
  public Panel forgotPassPanel;
  private void OnApplicationQuit() {
    SFS.Logout();
    SFS.Disconnect();
  }
  private void Awake() {
    FBWrapper.Initialize();
  }
  private void OnEnable() {
    PlayerPrefs.DeleteKey("SavedUserID");
    UserStatics.ResetData();
    loggedOutOldSession = false;
    SFSGuestLogin();
    loadAndSaveUserNamePass();

    loginButton.onClick.AddListener(OnLoginSaveButtonClick);
    facebookLoginButton.onClick.AddListener(FBConnect);
    guestLoginButton.onClick.AddListener(OnGuestButtonClicked);
    signupButton.onClick.AddListener(OnSignUpButtonClick);
    quitButton.onClick.AddListener(OnQuit);
  }

  private void OnDisable() {
    loginButton.onClick.RemoveListener(OnLoginSaveButtonClick);
    facebookLoginButton.onClick.RemoveListener(FBConnect);
    guestLoginButton.onClick.RemoveListener(OnGuestButtonClicked);
    signupButton.onClick.RemoveListener(OnSignUpButtonClick);
    quitButton.onClick.RemoveListener(OnQuit);
  }

  private void loadAndSaveUserNamePass() {
    // Credentials are filled in only when all three keys exist. Login deletes RememberMeIsOn and
    // SavedPassword when the box is unticked, so the username is still stored but is not shown
    // next time.
    if(PlayerPrefs.HasKey("SavedUserName") && PlayerPrefs.HasKey("SavedPassword") && PlayerPrefs.HasKey("RememberMeIsOn")) {
      rememberMe.isOn = true;
      print("Loading saved username/password");
      UserNameField.text = PlayerPrefs.GetString("SavedUserName");
      PasswordField.text = PlayerPrefs.GetString("SavedPassword");
    }
  }
  /// <summary>
  /// Passed as its own success callback, so each call moves one step further. The steps are:
  /// connect, log out a named session once, log in with an empty name and password, and switch to
  /// the registration zone. It finally hides the loading screen once it is connected, logged in and
  /// in that zone.
  /// </summary>
  private void SFSGuestLogin() {
    loadingScreen.SetActive(true);

    if(!SFS.connectedToServer) {
      SFS.Connect(SFSGuestLogin, SFSGuestLoginFailed);
    } else {
      // Example: connected and logged in as a named user in another zone, the first call schedules
      // Logout. The rerun finds no login and logs in anonymously to this zone. The next run skips
      // this branch because the flag is set, finds the zone matching and hides the loading screen.
      if(SFS.loggedIn && !string.IsNullOrEmpty(SFS.loggedInUsername) && !loggedOutOldSession) {
        loggedOutOldSession = true;
        new Delayed.Action(() => {
          SFS.Logout(SFSGuestLogin, SFSGuestLoginFailed);
        }, 0.3f);
      } else if(!SFS.loggedIn) {
        SFS.Login(string.Empty, string.Empty, zone, SFSGuestLogin, SFSGuestLoginFailed);
      } else {
        if(!SFS.currentZone.Equals(zone)) {
          SFS.SwitchZone(zone, SFSGuestLogin, SFSGuestLoginFailed);
        } else {
          loadingScreen.SetActive(false);
        }
      }
    }
  }

  /// <summary>
  /// Errors containing "erver" are replaced by a heavy-load message. Other errors are used as a
  /// localization key, with the generic error text as fallback. Retry restarts SFSGuestLogin from
  /// whatever state the connection is in.
  /// </summary>
  private void SFSGuestLoginFailed(string error) {
    if(error.Contains("erver")) {
      error = Localization.GetString("server_under_heavy_load_try_again_later", "Our servers are under heavy load right now, please try again in a while");
    }
    Popup.Show(
      Localization.CommonStrings.errorTitle,
      Localization.GetString(error, Localization.CommonStrings.errorMessage),
      Localization.GetString("retry", "Retry"),
      () => {
        Popup.Dismiss();
        SFSGuestLogin();
      }
    );
  }

  /// <summary>
  /// While FBWrapper is not ready, this calls itself again after one second until it is. After that
  /// it fetches the user details and logs in with the account email; either failure hides the
  /// loading screen.
  /// </summary>
  public void FBConnect() {
    if(FBWrapper.initialized) {
      loadingScreen.SetActive(true);
      FBWrapper.Login(() => {
        FBWrapper.GetUserDetails(() => {
          Login(FBWrapper.user.email, string.Empty, true);
        }, FBConnectFailed);
      }, FBConnectFailed);
    } else {
      Debug.Log("Waiting for FB plugin to initialize");
      Delayed.Function(FBConnect, 1f);
    }
  }

  private void FBConnectFailed() {
    loadingScreen.SetActive(false);
    Popup.Show(Localization.GetString("could_not_connect_to_facebook", "Could not connect to Facebook"), Localization.CommonStrings.tryAgainLater, Localization.CommonStrings.ok, Popup.Dismiss);
  }

  IEnumerator WaitForFbToken() {
    yield return null;
  }
  private void FBTokenReceived(string token) {
    FBWrapper.GetUserDetails(() => {
      Login(FBWrapper.user.email, string.Empty, true);
    }, FBConnectFailed);
  }

  /// <summary>
  /// Username is checked before password, so only one prompt shows. The password goes to
  /// PassEncryptUrl, and the login continues in OnReceiveingEncryptedPass.
  /// </summary>
  public void OnLoginSaveButtonClick() {
    if(string.IsNullOrEmpty(UserNameField.text)) {
      Toast.Show(Localization.GetStringFormat("enterX", "Enter {0}", "email"));
    } else if(string.IsNullOrEmpty(PasswordField.text)) {
      Toast.Show(Localization.GetStringFormat("enterX", "Enter {0}", "password"));
    } else {
      loadingScreen.SetActive(true);
      WWWForm form = new WWWForm();
      form.AddField("pass", PasswordField.text);
      new RestAPI.Post(GameStatics.PassEncryptUrl, form, OnReceiveingEncryptedPass, OnFailToReceiveEncryptedPass);
    }
  }

  /// <summary>
  /// The reply's status must be the string "true"; its message is then used as the password for
  /// Login. A false status or a JSON parse exception goes to the failure popup, which shows the
  /// same text whatever string it receives.
  /// </summary>
  void OnReceiveingEncryptedPass(string response) {
    Logs.Add.Info(response);
    try {
      PassWebResponse passWebResponse = JsonUtility.FromJson<PassWebResponse>(response);
      if(passWebResponse.status.Equals("true"))
        Login(UserNameField.text, passWebResponse.message, false);
      else
        OnFailToReceiveEncryptedPass(passWebResponse.message);
    } catch(System.Exception e) {
      OnFailToReceiveEncryptedPass(e.Message);
    }
  }

  void OnFailToReceiveEncryptedPass(string response) {
    loadingScreen.SetActive(false);
    Popup.Show(
        Localization.CommonStrings.errorTitle,
        string.Format("{0}\n{1}", Localization.CommonStrings.errorMessage, Localization.CommonStrings.tryAgainLater),
        Localization.CommonStrings.ok,
        Popup.Dismiss
    );
  }

  /// <summary>
  /// With fbLogin the email argument is not used, and every profile field comes from
  /// FBWrapper.user. Either way the reply returns through OnLogin or OnLoginFail.
  /// </summary>
  void Login(string email, string pass, bool fbLogin = false) {
    if(!SFS.connectedToServer) {
      SFSGuestLogin();
    }

    SFSObject dataObj = new SFSObject();
    dataObj.PutUtfString("ip", CustomUtility.GetIPAddress());
    dataObj.PutUtfString("deviceType", DeviceType);
    dataObj.PutUtfString("browserType", BrowserType);

    if(fbLogin) {
      dataObj.PutUtfString("userName", FBWrapper.user.id);
      dataObj.PutUtfString("email", FBWrapper.user.email);
      dataObj.PutUtfString("fname", FBWrapper.user.firstName);
      dataObj.PutUtfString("lname", FBWrapper.user.lastName);
      dataObj.PutUtfString("avtar", FBWrapper.user.avatarUrl);
      dataObj.PutUtfString("registerfrom", "facebook");
      SFS.CallExtension("SocialMediaLogin", dataObj, OnLogin, OnLoginFail);
    } else {
      dataObj.PutUtfString("userName", email);
      dataObj.PutUtfString("password", pass);
      SFS.CallExtension("UserLogin", dataObj, OnLogin, OnLoginFail);
    }

    // Preferences are written once the request is sent, before the server answers. SavedUserName
    // always comes from the username field, including for FBWrapper login.
    if(rememberMe.isOn) {
      PlayerPrefs.SetInt("RememberMeIsOn", 1);
    } else if(PlayerPrefs.HasKey("RememberMeIsOn")) {
      PlayerPrefs.DeleteKey("RememberMeIsOn");
    }

    PlayerPrefs.SetString("SavedUserName", UserNameField.text);
    if(rememberMe.isOn)
      PlayerPrefs.SetString("SavedPassword", PasswordField.text);
    else
      PlayerPrefs.DeleteKey("SavedPassword");
    print("saved password");
  }

  /// <summary>
  /// A false loginStatus is handled as a failure carrying the server's message. On success the
  /// session is logged in again under the returned username, with no password. The scene loads only
  /// inside that second callback, and a redirectTo outside the two cases loads nothing.
  /// </summary>
  void OnLogin(SFSObject dataObj) {
    bool loginStatus = dataObj.GetBool("loginStatus");
    string msg = dataObj.GetUtfString("message");

    if(!loginStatus) {
      OnLoginFail(msg);
      return;
    }

    UserStatics.id = dataObj.GetInt("userId");
    UserStatics.username = dataObj.GetUtfString("userName");
    UserStatics.lastTableOfLastSession = dataObj.GetUtfString("lastJoinedTable");
    UserStatics.isGuest = false;
    Logs.Add.Info(UserStatics.username);
    SFS.Logout(() => {
      SFS.Login(UserStatics.username, string.Empty, zone, () => {
        switch(redirectTo) {
          case RedirectTo.POKER:
            SceneManager.LoadSceneAsync(GameStatics.lobbyScene);
            break;
          case RedirectTo.QUAVORIX:
            SceneManager.LoadSceneAsync("QuavoRixLobby");
            break;
        }
      }, null);
    }, null);
    // Runs right after Logout is requested, before either callback fires.
    PlayerPrefs.SetInt("SavedUserID", UserStatics.id);
  }

  /// <summary>
  /// Matches substrings in order. "Invalid password" contains "ass" and shows the wrong-password
  /// text. A text with "ame" but without "ass" shows the not-registered text. Anything else is used
  /// as a localization key.
  /// </summary>
  void OnLoginFail(string error) {
    loadingScreen.SetActive(false);
    if(error.Contains("ass")) {
      error = Localization.GetString("user_pass_wrong", "You've entered an incorrect password");
    } else if(error.Contains("ame")) {
      error = Localization.GetString("user_name_wrong", "You're not registered with us");
    } else {
      error = Localization.GetString(error, Localization.CommonStrings.errorMessage);
    }
    Popup.Show(
      Localization.CommonStrings.errorTitle,
      error,
      Localization.CommonStrings.ok,
      Popup.Dismiss
    );
  }

  #region forgot Password
  private class PassWebResponse {
    public string message;
    public string status;
  }

  private string forgotPassWebServiceUrl(string email) {
    return "http://" + ServerConfig.webServicesAddress + "/index.php/Webservice_controller/forgot_pass?email=" + email;
  }

  /// <summary>
  /// Only text accepted by Validation.IsEmail is sent; either callback hides the loading screen
  /// again.
  /// </summary>
  public void OnForgotPasswordBtnClick() {
    if(!Validation.IsEmail(forgotPassEmailField.text)) {
      Toast.Show(Localization.GetString("enter_valid_email", "Enter a valid email"));
      return;
    }

    new RestAPI.Get(forgotPassWebServiceUrl(forgotPassEmailField.text), OnForgotPassReqSuccess, OnForgotPassReqFail);
    loadingScreen.SetActive(true);
  }

  private void OnForgotPassReqSuccess(string response) {
    loadingScreen.SetActive(false);
    Logs.Add.Info("Forgot Pass Response: " + response);
    ForgotPassWebServiceResponse responseObj = JsonUtility.FromJson<ForgotPassWebServiceResponse>(response);
    // This reply uses a "result" field, not "status"; anything but "true" sends the server message
    // to the failure popup. The panel closes in both cases.
    if(responseObj.result.Equals("true")) {
      Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("received_your_request_check_email", "Request received, please checck your email to proceed further."), "Ok", Popup.Dismiss);
    } else {
      OnForgotPassReqFail(responseObj.message);
    }
    forgotPassPanel.Deactivate();
  }

  private void OnForgotPassReqFail(string error) {
    loadingScreen.SetActive(false);
    Logs.Add.Info("Forgot Pass Req Failed: " + error);
    Popup.Show(
      Localization.CommonStrings.errorTitle,
      Localization.GetString(error, Localization.CommonStrings.errorMessage),
      Localization.CommonStrings.ok,
      Popup.Dismiss
    );
  }

  private class ForgotPassWebServiceResponse {
    public string message;
    public string result;
  }
  #endregion

  /// <summary>
  /// Sets guest id 0 and the name "Guest", then loads the scene picked by redirectTo with no
  /// further server login.
  /// </summary>
  public void OnGuestButtonClicked() {
    UserStatics.isGuest = true;
    UserStatics.id = 0;
    UserStatics.username = "Guest";
    switch(redirectTo) {
      case RedirectTo.POKER:
        SceneManager.LoadSceneAsync(GameStatics.lobbyScene);
        break;
      case RedirectTo.QUAVORIX:
        SceneManager.LoadSceneAsync("QuavoRixLobby");
        break;
    }
  }

  public void OnSignUpButtonClick() {
    SceneManager.LoadSceneAsync(GameStatics.signupScene);
  }
  public void OnQuit() {
    Popup.Show(
     Localization.GetString("exit_guardian_angels", "Exit Guardian Angels?"),
     Localization.GetString("quit_message", "Are you sure want to quit game?"),
     Localization.CommonStrings.yes, Application.Quit,
     Localization.CommonStrings.no, Popup.Dismiss
   );
  }
}
