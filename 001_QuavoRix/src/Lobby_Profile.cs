/*
 * Runs the lobby profile screen, which shows the signed-in user's details and lets them edit the
 * username with avatar, email, password, nationality, date of birth and mobile number in separate
 * panels. Each save builds an SFSObject holding userId and a keyName that names the field, then
 * calls the EditProfile extension. Its callbacks update the labels and the loading indicator, and
 * some also refresh UserStatics. UserStatics is the shared state: server responses write into it,
 * and the labels are copied from it. OnEnable subscribes to broadcast extension responses and
 * wires all panels' buttons once, and OnDisable unsubscribes.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Lobby_Profile : MonoBehaviour {

	public LoadingIndicator loadingIndicator;
	public PlayerProfilePanel lobbyProfilePanel;

	#region Profile Details Panel

	[Header("Profile Details")]
	public uString username;
	public uImage avatarImage;
	public uString email;
	public uString nationality;
	public uString dob;
	public uString mobile;
	/// <summary>
	/// Set after the first AssignButtons run, so later OnEnable calls don't add the listeners and
	/// panel handlers a second time.
	/// </summary>
	bool buttonsAssigned;

	#endregion



	#region Edit Username / Avatar Panel

	[Header("Edit Username/Avatar")]
	public UnityEngine.UI.InputField usernameField;
	public UIInputField UIusernameField;
	public UIList avatarsList;
	public Panel editUsernamePanel;
	/// <summary>
	/// Avatar chosen for the next username/avatar save. The value -99 means no avatar is selected,
	/// and the save then stops with a prompt.
	/// </summary>
	int selectedAvatarId = -99;
	public UnityEngine.UI.Button saveUsernameBtn;
	/// <summary>
	/// True only while a save that carries a new username is in flight. The success handler reads
	/// it to log the user out.
	/// </summary>
	bool changingUsername;

	#endregion



	#region Edit Email Panel

	[Header("Edit Email")]
	public UnityEngine.UI.InputField emailField;
	public UIInputField UIemailField;
	public Panel editEmailPanel;
	public UnityEngine.UI.Button saveEmailBtn;
	/// <summary>
	/// Address sent with the pending email save. The success handler stores this value rather than
	/// whatever the field holds by then, and both handlers clear it.
	/// </summary>
	string tempEmail;

	#endregion



	#region Edit Password Panel

	[Header("Edit Password")]
	public UnityEngine.UI.InputField currentPassField;
	public UnityEngine.UI.InputField newPassField;
	public UnityEngine.UI.InputField confirmPassField;
	public UIInputField UIcurrentPassField;
	public UIInputField UInewPassField;
	public UIInputField UIconfirmPassField;
	public Panel editPassPanel;
	public UnityEngine.UI.Button savePassBtn;
	/// <summary>
	/// Server-encrypted forms of the current and new passwords, filled by two independent requests.
	/// The change request goes out once both are non-empty.
	/// </summary>
	string oldEncryptedPass, newEncryptedPass;

	#endregion



	#region Edit Nationality Panel

	[Header("Edit Nationality")]
	public UIList nationsList;
	public UnityEngine.UI.InputField nationSearchField;
	public Panel editNationPanel;
	public UnityEngine.UI.Button saveNationBtn;

	#endregion



	#region Edit DOB Panel

	[Header("Edit DOB")]
	public DatePicker dobPicker;
	public Panel editDobPanel;
	public UnityEngine.UI.Button saveDobBtn;

	#endregion



	#region Edit Mobile Panel

	[Header("Edit Mobile")]
	public UnityEngine.UI.InputField mobileField;
	public Panel editMobilePanel;
	public UnityEngine.UI.Button saveMobileBtn;

	#endregion



	void OnEnable() {
		print("Guest" + UserStatics.isGuest);
		if (lobbyProfilePanel != null) {
			lobbyProfilePanel.username.Value = UserStatics.username;
		}
		// Paired with the removal in OnDisable, so a re-enabled object holds one subscription
		// rather than one per enable.
		SFS.ExtensionResponseReceived += SFS_ExtensionResponseReceived;
		AssignButtons();
	}

	void OnDisable() {
		SFS.ExtensionResponseReceived -= SFS_ExtensionResponseReceived;
	}

	/// <summary>
	/// Routes broadcast extension responses by command name and ignores any other command. History
	/// is passed on only when it belongs to the signed-in user and its status is true.
	/// </summary>
	void SFS_ExtensionResponseReceived(string cmd, SFSObject dataObject) {
		if (cmd.Equals("UserHistory")) {
			var data = new SFSHandlers.UserHistoryData(dataObject);
			if (data.userId == UserStatics.id && data.status) {
				lobbyProfilePanel.OnGetHistory(dataObject);
			}
		}
		else if (cmd.Equals("AvatarUpdate")) {
			OnAvatarUpdate(dataObject);
		}
		else if (cmd.Equals("GetUserProfileDetails")) {
			// A GetUserProfileDetails response arriving here goes through the same handler as the
			// direct call's callback, and it also clears the "gProfile" indicator entry.
			OnGetUserProfileSuccess(dataObject);
			if (loadingIndicator != null) {
				loadingIndicator.RemoveProccess("gProfile");
			}
		}
		else if (cmd.Equals("UserProfileInfo")) {
			if (loadingIndicator != null) {
				loadingIndicator.RemoveProccess("gProfile");
			}

			// Copies the profile fields into UserStatics, then refreshes every label from there.
			// The username label takes the stored username, because this handler does not change
			// it.
			var data = new SFSHandlers.UserProfileInfoExtData(dataObject);
			UserStatics.avatarid = data.userAvatarId;
			UserStatics.avatar = data.userAvatarThumb;
			UserStatics.avatar2 = data.userAvatar;
			UserStatics.email = data.emailId;
			UserStatics.dob = data.dob;
			UserStatics.nationalityId = data.nationalityId;
			UserStatics.nationality = data.userNationality;
			UserStatics.mobile = data.mobile;
			this.username.Value = UserStatics.username;
			this.email.Value = UserStatics.email;
			this.nationality.Value = UserStatics.nationality;
			this.dob.Value = UserStatics.dob;
			this.mobile.Value = UserStatics.mobile;
			this.avatarImage.url = UserStatics.avatarUrl;
		}
	}

	void OnAvatarUpdate(SFSObject dataObject) {
		var data = new SFSHandlers.AvatarUpdateData(dataObject);
		UserStatics.avatar2 = data.updatedAvatar;
		UserStatics.avatar = data.updatedAvatarThumb;
	}

	/// <summary>
	/// Does nothing for guests or when no panel is assigned. Otherwise it shows the instance panel
	/// for the current user, whereas OpenProfilePopup goes through the static entry point.
	/// </summary>
	public void UpdateProfliePopup() {
		if (UserStatics.isGuest) { return; }
		if (lobbyProfilePanel == null) { return; }
		lobbyProfilePanel.Show(UserStatics.username, 0);
	}

	public void OpenProfilePopup() {
		if (UserStatics.isGuest) { return; }
		PlayerProfilePanel.ShowStatic(UserStatics.username, 0);
	}

	#region Common Logout/Profile Label

	/// <summary>
	/// Asks for confirmation first. Only OK reaches LogoutConfirm, which just loads the login
	/// scene; the username path calls SFS.Logout before it.
	/// </summary>
	public void Logout() {
		Popup.Show(Localization.GetString("are_you_sure", "Are you sure?"),
			Localization.GetString("you_will_lose_running_games", "You will lose all the running games."),
			Localization.CommonStrings.ok, LogoutConfirm,
			Localization.CommonStrings.cancel, Popup.Dismiss);
	}

	public void LogoutConfirm() {
		SceneManager.LoadSceneAsync(GameStatics.loginScene);
	}

	/// <summary>
	/// Requests the full profile for the current user id. Either callback removes the "userDetails"
	/// indicator entry.
	/// </summary>
	public void GetUserProfileDetails() {
		var sfsObj = new SFSObject();
		sfsObj.PutInt("userId", UserStatics.id);
		SFS.CallExtension("GetUserProfileDetails", sfsObj, OnGetUserProfileSuccess, OnGetUserProfileFailure);
		loadingIndicator.AddProccess("userDetails", "Getting your details...");
	}

	/// <summary>
	/// When status is true, writes every returned field to UserStatics and refreshes the labels.
	/// When it is false, hands the server message to the failure handler, so both paths share the
	/// same popup and logging.
	/// </summary>
	void OnGetUserProfileSuccess(SFSObject dataObject) {
		var data = new SFSHandlers.GetUserProfileDetailsData(dataObject);
		loadingIndicator.RemoveProccess("userDetails");
		if (data.status) {
			Logs.Add.Info("User Profile Loaded");
			UserStatics.username = data.userName;
			UserStatics.avatarid = data.userAvatarId;
			UserStatics.avatar = data.userAvatarThumb;
			UserStatics.avatar2 = data.userAvatar;
			UserStatics.email = data.emailId;
			UserStatics.dob = data.dob;
			UserStatics.nationalityId = data.nationalityId;
			UserStatics.nationality = data.nationalityName;
			UserStatics.mobile = data.mobile;
			this.username.Value = UserStatics.username;
			this.email.Value = UserStatics.email;
			this.nationality.Value = UserStatics.nationality;
			this.dob.Value = UserStatics.dob;
			this.mobile.Value = UserStatics.mobile;
			this.avatarImage.url = UserStatics.avatarUrl;
		} else {
			OnGetUserProfileFailure(data.message);
		}
	}

	/// <summary>
	/// Guests only get the log line. Signed-in users also get a popup whose button leads to the
	/// login screen.
	/// </summary>
	void OnGetUserProfileFailure(string error) {
		loadingIndicator.RemoveProccess("userDetails");
		if (!UserStatics.isGuest) {
			Popup.Show(Localization.GetString("oops"),
				Localization.GetString("profileLoadFail"),
				Localization.GetString("login_btn"),
				OpenLoginScreen);
		}
		Logs.Add.Info("Failed to load user profile : " + error);
	}

	public void OpenLoginScreen() {
		loadingIndicator.AddProccess("login", "HIDDEN");
		Popup.Dismiss();
		SceneManager.LoadSceneAsync(GameStatics.loginScene);
	}

	#endregion



	#region Button Assing

	/// <summary>
	/// Wires all six edit panels in one pass, and the flag makes later calls do nothing.
	/// </summary>
	void AssignButtons() {
		if(!buttonsAssigned) {
			AssignUsernameButtons();
			AssignEmailButtons();
			AssignPasswordButtons();
			AssignNationButtons();
			AssignDobButtons();
			AssignMobileButtons();
			buttonsAssigned = true;
		}
	}

	#endregion



	#region Username/Avatar Panel

	/// <summary>
	/// Adds the UIInputField wrapper to the input field's GameObject at runtime. With no
	/// usernameField, the UIusernameField set in the inspector is used instead.
	/// </summary>
	void AssignUsernameButtons() {
		if (usernameField != null) {
			UIusernameField = usernameField.gameObject.AddComponent<UIInputField>();
		}
		editUsernamePanel.Activated += OnOpenEditUsernamePanel;
		saveUsernameBtn.onClick.AddListener(OnSaveUsernameBtnClick);
	}

	/// <summary>
	/// Pre-fills the current username. If an avatar list exists, it fetches the avatars again every
	/// time the panel opens.
	/// </summary>
	public void OnOpenEditUsernamePanel() {
		UIusernameField.text = UserStatics.username;
		if (avatarsList != null) {
			LoadAvatars();
		}
	}

	#region Avatar List
	void LoadAvatars() {
		SFS.CallExtension("GetAllAvtars", SFSHandlers.GetAllAvatarsData.OutObject(),
			OnLoadAvatarsSuccess, OnLoadAvatarsFailure);
		loadingIndicator.AddProccess("avatars", "Loading Avatars...");
	}

	
	/// <summary>
	/// Reads the three arrays in step by index, so imageName and imageThumb must be at least as
	/// long as imageId. An item's toggle starts on only when its id equals the stored avatar id,
	/// which preselects the current avatar.
	/// </summary>
	void OnLoadAvatarsSuccess(SFSObject dataObject) {
		loadingIndicator.RemoveProccess("avatars");
		var data = new SFSHandlers.GetAllAvatarsData(dataObject);
		avatarsList.ClearItems();
		for (int i = 0; i < data.imageId.Length; i++) {
			AvatarItem item = avatarsList.AddNewItem().GetComponent<AvatarItem>();
			item.id = data.imageId[i];
			item.url = data.imageName[i];
			item.thumbnailUrl = data.imageThumb[i];
			item.toggle.isOn = (UserStatics.avatarid == item.id);
		}
	}

	/// <summary>
	/// Closes the panel, because with an avatar list present a username save needs a toggled
	/// avatar.
	/// </summary>
	void OnLoadAvatarsFailure(string error) {
		loadingIndicator.RemoveProccess("avatars");
		Toast.Show(Localization.GetStringFormat("xLoadFail", "Failed to load {0}", "avatars"));
		editUsernamePanel.Deactivate();
	}
	#endregion

	public void OnSaveUsernameBtnClick() {
		if (String.IsNullOrEmpty(UIusernameField.text)) {
			Toast.Show(Localization.GetStringFormat("enterX", "Enter {0}", "username"));
			return;
		}
		// Without an avatar list the current avatar is kept. With one, the first toggled item
		// wins, and no toggle leaves -99. Example: toggles off, on (id 7), on (id 9) give 7.
		selectedAvatarId = UserStatics.avatarid;
		if (avatarsList != null) {
			selectedAvatarId = -99;
			AvatarItem avatar = null;
			for (int i = 0; i < avatarsList.items.Count; i++) {
				avatar = avatarsList.items[i].GetComponent<AvatarItem>();
				if (avatar.toggle.isOn) {
					selectedAvatarId = avatar.id;
					break;
				}
			}
		}
		if (selectedAvatarId == -99) {
			Toast.Show(Localization.GetStringFormat("selectX", "Select {0}", "avatar"));
			return;
		}
		// A different name needs confirmation, because the success path then logs out. An
		// unchanged name is sent at once, with only the avatar possibly new.
		changingUsername = false;
		if (!UIusernameField.text.Equals(UserStatics.Username.Value)) {
			changingUsername = true;
            Popup.Show(Localization.GetString("are_you_sure", "Are you sure?"),
                Localization.GetString("to_change_username_log_out", "You're about to change your username, you will be logged out from game."),
				Localization.CommonStrings.ok, () => {
					Popup.Dismiss();
					SendProfileUpdateRequest();
				},
				Localization.CommonStrings.cancel, Popup.Dismiss);
		} else {
			SendProfileUpdateRequest();
		}
	}

	/// <summary>
	/// The keyName tells EditProfile which field is being edited. Here the name and the avatar id
	/// travel together, with the id sent as a string.
	/// </summary>
	void SendProfileUpdateRequest() {
		var obj = new SFSObject();
		obj.PutInt("userId", UserStatics.id);
		obj.PutUtfString("keyName", "user_name");
		obj.PutUtfString("userName", UIusernameField.text);
		obj.PutUtfString("avtarId", selectedAvatarId.ToString());
		SFS.CallExtension("EditProfile", obj, OnUsernameChangeSuccess, OnUsernameChangeFailure);
		loadingIndicator.AddProccess("editUsername", "Updating username...");
	}

	/// <summary>
	/// After a name change, closes the session with SFS.Logout and then loads the login scene.
	/// </summary>
	void OnUsernameChangeSuccess(SFSObject dataObj) {
		loadingIndicator.RemoveProccess("editUsername");
		Toast.Show(Localization.GetString("updated"));
		editUsernamePanel.Deactivate();
		if(changingUsername) {
			changingUsername = false;
			SFS.Logout(null, null);
			LogoutConfirm();
		}
	}

	void OnUsernameChangeFailure(string error) {
		loadingIndicator.RemoveProccess("editUsername");
		// Formats the failure text with an empty argument, so no field name appears in it.
		Toast.Show(string.Format(Localization.GetString("failedToUpdateX"), string.Empty));
	}

	#endregion



	#region Email Panel

	void AssignEmailButtons() {
		if (emailField != null) {
			UIemailField = emailField.gameObject.AddComponent<UIInputField>();
		}
		editEmailPanel.Activated += OnOpenEditEmailPanel;
		saveEmailBtn.onClick.AddListener(OnSaveEmailBtnClick);
	}


	void OnOpenEditEmailPanel() {
		UIemailField.text = UserStatics.email;
	}

	void OnSaveEmailBtnClick() {
		// Sends only an address that passes Validation.IsEmail. Any other input gets a toast and
		// nothing else.
		if (!Validation.IsEmail(UIemailField.text)) {
			Toast.Show(Localization.GetString("enterValidEmail"));
			return;
		}
		tempEmail = UIemailField.text;
		var obj = new SFSObject();
		obj.PutInt("userId", UserStatics.id);
		obj.PutUtfString("keyName", "email");
		obj.PutUtfString("emailId", UIemailField.text);
		SFS.CallExtension("EditProfile", obj, OnEmailChangeSuccess, OnEmailChangeFailure);
		loadingIndicator.AddProccess("editEmail", "Updating your email...");
	}

	/// <summary>
	/// Commits the address that was saved when the request went out, then clears it.
	/// </summary>
	void OnEmailChangeSuccess(SFSObject dataObj) {
		UserStatics.email = tempEmail;
		email.Value = tempEmail;
		tempEmail = string.Empty;
		loadingIndicator.RemoveProccess("editEmail");
		Toast.Show(string.Format(Localization.GetString("xUpdated"), Localization.GetString("email_text")));
		editEmailPanel.Deactivate();
	}

	void OnEmailChangeFailure(string error) {
		tempEmail = string.Empty;
		loadingIndicator.RemoveProccess("editEmail");
		Toast.Show(string.Format(Localization.GetString("failedToUpdateX"), Localization.GetString("email_text")));
	}

	#endregion



	#region Password Panel

	void AssignPasswordButtons() {
		if (currentPassField != null) {
			UIcurrentPassField = currentPassField.gameObject.AddComponent<UIInputField>();
			UInewPassField = newPassField.gameObject.AddComponent<UIInputField>();
			UIconfirmPassField = confirmPassField.gameObject.AddComponent<UIInputField>();
		}
		editPassPanel.Activated += OnOpenEditPasswordPanel;
		savePassBtn.onClick.AddListener(OnSavePasswordBtnClick);
	}

	void OnOpenEditPasswordPanel() {
		UIcurrentPassField.text = string.Empty;
		UInewPassField.text = string.Empty;
		UIconfirmPassField.text = string.Empty;
		oldEncryptedPass = string.Empty;
		newEncryptedPass = string.Empty;
	}

	/// <summary>
	/// Runs its checks in order and stops at the first failure: current filled, new filled, new
	/// passing HasLengthBetween 6 and 15 and not HasEmptyChars, confirm filled, confirm equal to
	/// new. Example: "abc12" fails the length check and shows the requirements popup.
	/// </summary>
	void OnSavePasswordBtnClick() {
		if (string.IsNullOrEmpty(UIcurrentPassField.text)) {
			Toast.Show(Localization.GetString("enter_current_pass", "Enter current passeord"));
			return;
		}
		if (string.IsNullOrEmpty(UInewPassField.text)) {
			Toast.Show(Localization.GetString("enter_new_pass", "Enter new passeord"));
			return;
		}
		if (!Validation.HasLengthBetween(UInewPassField.text, 6, 15) || 
			Validation.HasEmptyChars(UInewPassField.text)) {
			Popup.Show(Localization.GetString("oops"),
				Localization.GetString("passReq") + "\n" +
				Localization.GetString("passReq1") + "\n" +
				Localization.GetString("passReq2"),
				Localization.GetString("ok"),
				Popup.Dismiss);
			return;
		}
		if (string.IsNullOrEmpty(UIconfirmPassField.text)) {
			Toast.Show(Localization.GetString("enter_confirm_pass", "Enter confirm password"));
			return;
		}
		if (!UInewPassField.text.Equals(UIconfirmPassField.text)) {
			Toast.Show(Localization.GetString("confirm_pass_not_matched", "Confirm password not matched"));
			return;
		}
		// Clears both results, so a value left from an earlier attempt cannot make one handler
		// send early with a stale partner.
		oldEncryptedPass = newEncryptedPass = string.Empty;
		// The two encryption requests run in parallel and may finish in either order.
		new RestAPI.EncryptedPassword(GameStatics.PassEncryptUrl, UIcurrentPassField.text, OnEncryptCurrentPasswordSuccess, OnPasswordChangeFailure);
		new RestAPI.EncryptedPassword(GameStatics.PassEncryptUrl, UInewPassField.text, OnEncryptNewPasswordSuccess, OnPasswordChangeFailure);
		// One indicator entry per encryption request; each success handler removes its own, the
		// failure handler both.
		loadingIndicator.AddProccess("editPass1", "HIDDEN");
		loadingIndicator.AddProccess("editPass2", "HIDDEN");
	}

	/// <summary>
	/// Whichever encryption finishes second sends the change request. Example: current finishes
	/// first while newEncryptedPass is still empty, so it waits. The new-password handler then sees
	/// oldEncryptedPass set and sends.
	/// </summary>
	void OnEncryptCurrentPasswordSuccess(string pass) {
		loadingIndicator.RemoveProccess("editPass1");
		oldEncryptedPass = pass;
		if (!string.IsNullOrEmpty(newEncryptedPass)) {
			SendChangePasswordRequest();
		}
	}

	/// <summary>
	/// Mirrors the current-password handler: the check on oldEncryptedPass decides whether this
	/// call is the second to finish.
	/// </summary>
	void OnEncryptNewPasswordSuccess(string pass) {
		loadingIndicator.RemoveProccess("editPass2");
		newEncryptedPass = pass;
		if (!string.IsNullOrEmpty(oldEncryptedPass)) {
			SendChangePasswordRequest();
		}
	}

	void SendChangePasswordRequest() {
		var obj = new SFSObject();
		obj.PutInt("userId", UserStatics.id);
		obj.PutUtfString("keyName", "password");
		obj.PutUtfString("oldPassword", oldEncryptedPass);
		obj.PutUtfString("newPassword", newEncryptedPass);
		SFS.CallExtension("EditProfile", obj, OnPasswordChangeSuccess, OnPasswordChangeFailure);
		loadingIndicator.AddProccess("editPass3", "HIDDEN");
	}

	void OnPasswordChangeSuccess(SFSObject dataObj) {
		loadingIndicator.RemoveProccess("editPass3");
		Toast.Show(string.Format(Localization.GetString("xUpdated"), Localization.GetString("password")));
		editPassPanel.Deactivate();
	}

	/// <summary>
	/// Shared by both encryption requests and by the EditProfile call, so it removes all three
	/// entries whichever step failed. The error text is looked up as a localization key, with the
	/// generic message as the fallback.
	/// </summary>
	void OnPasswordChangeFailure(string error) {
		loadingIndicator.RemoveProccess("editPass1");
		loadingIndicator.RemoveProccess("editPass2");
		loadingIndicator.RemoveProccess("editPass3");
		Toast.Show(Localization.GetString(error, Localization.CommonStrings.errorMessage));
	}

	#endregion



	#region Nationality Panel

	/// <summary>
	/// Wires each piece only if it is assigned, so a scene without the nationality panel still
	/// works.
	/// </summary>
	void AssignNationButtons() {
		if (editNationPanel != null) {
			editNationPanel.Activated += OnOpenEditNationPanel;
		}
		if (saveNationBtn != null) {
			saveNationBtn.onClick.AddListener(SaveNationality);
		}
		if (nationSearchField != null) {
			nationSearchField.onValueChanged.AddListener(FilterNations);
		}
	}

	void OnOpenEditNationPanel() {
		nationSearchField.text = string.Empty;
		LoadNationalities();
	}

	/// <summary>
	/// Fetches the list only while it is empty. Later openings reuse the items and reapply the
	/// filter, which shows every country because the search box was just cleared.
	/// </summary>
	void LoadNationalities() {
		if (nationsList.items.Count == 0) {
			var obj = new SFSObject();
			SFS.CallExtension("GetNationality", obj, OnLoadNationalitiesSuccess, OnLoadNationalitiesFailure);
			loadingIndicator.AddProccess("getNatonality", "Loading Flags...");
		} else {
			FilterNations(nationSearchField.text);
		}
	}

	/// <summary>
	/// Reads ids, names and flag file names as parallel arrays by index, and joins each flag file
	/// name onto GameStatics.BaseURLFlags. Only the first 20 items get OnContentActivated right
	/// away. The stored nationality's item starts toggled on.
	/// </summary>
	void OnLoadNationalitiesSuccess(SFSObject dataObj) {
		loadingIndicator.RemoveProccess("getNatonality");
		var idArray = dataObj.GetIntArray("nationalityId");
		var namesArray = dataObj.GetUtfStringArray("countryName");
		var flagsArray = dataObj.GetUtfStringArray("flagImage");
		nationsList.ClearItems();
		for (int i = 0; i < idArray.Length; i++) {
			var item = nationsList.AddNewItem().GetComponent<NationalityItem>();
			item.id = idArray[i];
			item.countryName = namesArray[i];
			item.flagUrl = GameStatics.BaseURLFlags + flagsArray[i];
			if (i < 20) {   // Load only initial 20
				item.OnContentActivated();
			}
			item.toggle.isOn = (UserStatics.nationalityId == item.id);
		}
		FilterNations(nationSearchField.text);
	}

	void OnLoadNationalitiesFailure(string error) {
		loadingIndicator.RemoveProccess("getNatonality");
		Toast.Show(Localization.CommonStrings.errorMessage);
		editNationPanel.Deactivate();
	}

	/// <summary>
	/// Matches the country name against the text as a case-insensitive substring. For example,
	/// "ind" becomes "IND" and keeps any name containing it, while an empty string keeps every item
	/// visible. Afterwards the template's first child is moved back to the origin.
	/// </summary>
	void FilterNations(string s) {
		s = s.ToUpper();
		for (int i = 0; i < nationsList.items.Count; i++) {
			nationsList.items[i].SetActive(
				nationsList.items[i].GetComponent<NationalityItem>()
				.countryName.ToUpper().Contains(s));
		}
		nationsList.template.GetChild(0).localPosition = Vector3.zero;
	}

	/// <summary>
	/// Takes the static last-toggled NationalityItem as the choice. If none is recorded, it shows a
	/// prompt and sends nothing.
	/// </summary>
	void SaveNationality() {
		if (NationalityItem.lastToggledItem == null) {
			Toast.Show(string.Format(Localization.GetString("selectX"), Localization.GetString("country")));
			return;
		}
		var obj = new SFSObject();
		obj.PutInt("userId", UserStatics.id);
		obj.PutUtfString("keyName", "nationality");
		obj.PutUtfString("nationalityId", NationalityItem.lastToggledItem.id.ToString());
		SFS.CallExtension("EditProfile", obj, OnNationalityChangeSuccess, OnNationalityChangeFailure);
		loadingIndicator.AddProccess("editNatonality", "Updating Natioanlity...");
	}

	/// <summary>
	/// Refetches the full profile so the nationality label is taken from the server, then closes
	/// the panel.
	/// </summary>
	void OnNationalityChangeSuccess(SFSObject dataObj) {
		loadingIndicator.RemoveProccess("editNatonality");
		Toast.Show(string.Format(Localization.GetString("xUpdated"), Localization.GetString("usr_nation")));
		GetUserProfileDetails();
		editNationPanel.Deactivate();

	}

	void OnNationalityChangeFailure(string error) {
		loadingIndicator.RemoveProccess("editNatonality");
		Toast.Show(string.Format(Localization.GetString("failedToUpdateX"), Localization.GetString("usr_nation")));
	}

	#endregion



	#region DOB Panel

	void AssignDobButtons() {
		if (editDobPanel != null) {
			editDobPanel.Activated += OnOpenEditDobPanel;
		}
		if (saveDobBtn != null) {
			saveDobBtn.onClick.AddListener(OnSaveDobBtnClick);
		}
	}

	/// <summary>
	/// Starts from today's date and replaces it with the stored date of birth if that parses,
	/// swallowing any parse error. Example: "1990-05-17" gives date 17, month 5, year 1990.
	/// </summary>
	void OnOpenEditDobPanel() {
		var d = DateTime.Now;
		try {
			d = DateTime.Parse(UserStatics.dob);
		} catch { }
		dobPicker.date = d.Day;
		dobPicker.month = d.Month;
		dobPicker.year = d.Year;
	}

	void OnSaveDobBtnClick() {
		// Builds a zero-padded year-month-day string. Example: year 1990, month 5, date 7 gives
		// "1990-05-07".
		var dob = string.Format("{0:0000}-{1:00}-{2:00}", dobPicker.year, dobPicker.month, dobPicker.date);
		var obj = new SFSObject();
		obj.PutInt("userId", UserStatics.id);
		obj.PutUtfString("keyName", "dob");
		obj.PutUtfString("dob", dob);
		SFS.CallExtension("EditProfile", obj, OnDobChangeSuccess, OnDobChangeFailure);
		loadingIndicator.AddProccess("editDOB", "Updating Date of Birth...");
	}

	/// <summary>
	/// Like the other field saves, reloads the profile so the labels are refreshed from the server.
	/// </summary>
	void OnDobChangeSuccess(SFSObject dataObj) {
		loadingIndicator.RemoveProccess("editDOB");
		Toast.Show(string.Format(Localization.GetString("xUpdated"), Localization.GetString("dob")));
		GetUserProfileDetails();
		editDobPanel.Deactivate();
	}

	void OnDobChangeFailure(string error) {
		loadingIndicator.RemoveProccess("editDOB");
		Toast.Show(string.Format(Localization.GetString("failedToUpdateX"), Localization.GetString("dob")));
	}

	#endregion



	#region Mobile Panel

	/// <summary>
	/// Null checks let a scene omit the mobile panel or its button.
	/// </summary>
	void AssignMobileButtons() {
		if (editMobilePanel != null) {
			editMobilePanel.Activated += OnOpenEditMobilePanel;
		}
		if (saveMobileBtn != null) {
			saveMobileBtn.onClick.AddListener(OnSaveMobileBtnClick);
		}
	}

	void OnOpenEditMobilePanel() {
		mobileField.text = UserStatics.mobile;
	}

	void OnSaveMobileBtnClick() {
		// Refuses an empty number, and sends any other text unchanged.
		if(String.IsNullOrEmpty(mobileField.text)) {
			Toast.Show(Localization.GetStringFormat("enterX", "Enter {0}", "mobile_number"));
			return;
		}
		var obj = new SFSObject();
		obj.PutInt("userId", UserStatics.id);
		obj.PutUtfString("keyName", "mobile");
		obj.PutUtfString("mobile", mobileField.text);
		SFS.CallExtension("EditProfile", obj, OnMobileChangeSuccess, OnMobileChangeFailure);
		loadingIndicator.AddProccess("editMobile", "Updating Mobile Number...");
	}

	/// <summary>
	/// Reloads the profile, and closes the panel only if one is assigned.
	/// </summary>
	void OnMobileChangeSuccess(SFSObject dataObj) {
		loadingIndicator.RemoveProccess("editMobile");
		Toast.Show(string.Format(Localization.GetString("xUpdated"), Localization.GetString("mobileNo")));
		GetUserProfileDetails();
		if (editMobilePanel != null) {
			editMobilePanel.Deactivate();
		}
	}

	void OnMobileChangeFailure(string error) {
		loadingIndicator.RemoveProccess("editMobile");
		Toast.Show(string.Format(Localization.GetString("failedToUpdateX"), Localization.GetString("mobileNo")));
	}

	#endregion
}
