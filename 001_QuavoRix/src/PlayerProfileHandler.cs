/*
 * Shows the profile popup for non-guest users, with username and email from UserStatics and a
 * fixed mask in place of the password. Each of the three edit buttons opens one shared edit panel
 * with a single editor object visible and a localized title naming the field.
 */
using UnityEngine;

public class PlayerProfileHandler : MonoBehaviour {
  public GameObject playerProfileObj;
  public Panel editProfileObj;
  public uString editProfileTitleTxt;
  public uString username, email, password;
  public GameObject editPlayer_idObj, editEmailObj, editPasswordObj;
  public UnityEngine.UI.Button editPlayerIdBtn;
  public UnityEngine.UI.Button editEmailBtn;
  public UnityEngine.UI.Button editPasswordBtn;

  private void OnEnable() {
    editPlayerIdBtn.onClick.AddListener( () => EditBtnClick(0));
    editEmailBtn.onClick.AddListener(() => EditBtnClick(1));
    editPasswordBtn.onClick.AddListener(() => EditBtnClick(2));
  }
  /// <summary>
  /// RemoveAllListeners is used because the lambdas added in OnEnable have no stored reference to
  /// remove one by one. It clears only listeners added from code, not those set in the inspector.
  /// </summary>
  private void OnDisable() {
    editPlayerIdBtn.onClick.RemoveAllListeners();
    editEmailBtn.onClick.RemoveAllListeners();
    editPasswordBtn.onClick.RemoveAllListeners();
  }

  public void OpenProfilePopup() {
    if(UserStatics.isGuest) return;
    username.Value = UserStatics.username;
    email.Value = UserStatics.email;
    password.Value = "******";
    playerProfileObj.SetActive(true);
  }
  public void Close() {
    if(playerProfileObj != null) {
      playerProfileObj.SetActive(false);
    }
  }
  /// <summary>
  /// All three editors are hidden first, so only the chosen one shows: 0 is player id, 1 is email
  /// and 2 is password. Any other value leaves all of them hidden and the panel not activated.
  /// </summary>
  public void EditBtnClick(int i) {
    editPlayer_idObj.SetActive(false);
    editEmailObj.SetActive(false);
    editPasswordObj.SetActive(false);
    switch(i) {
      case 0:
        editProfileTitleTxt.Value = string.Format("{0} - {1} {2}", Localization.GetString("profile"), Localization.GetString("edit"), Localization.GetString("player_id"));
        editPlayer_idObj.SetActive(true);
        editProfileObj.Activate();
        break;
      case 1:
        editProfileTitleTxt.Value = string.Format("{0} - {1} {2}", Localization.GetString("profile"), Localization.GetString("edit"), Localization.GetString("email"));
        editEmailObj.SetActive(true);
        editProfileObj.Activate();
        break;
      case 2:
        editProfileTitleTxt.Value = string.Format("{0} - {1} {2}", Localization.GetString("profile"), Localization.GetString("edit"), Localization.GetString("password"));
        editPasswordObj.SetActive(true);
        editProfileObj.Activate();
        break;

    }
  }
}
