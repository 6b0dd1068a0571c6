/*
 * Sends a support request from an email and message form. Opening the screen prefills the username
 * label and email from the current user. Sending checks the email format and a non-empty message
 * before calling the server. The send button stays disabled until either response arrives.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class Lobby_HelpRequest : MonoBehaviour {

	public Text usernameText;
	public InputField emailText;
	public InputField contentText;
	public Button SendRequestDetail;

	private void OnEnable(){
		SendRequestDetail.onClick.AddListener(RequestHelpDetail);
	}

	private void OnDisable(){
		SendRequestDetail.onClick.RemoveListener(RequestHelpDetail);
	}

	public void OnRequestScreenOpen(){
		if (usernameText != null) {
			usernameText.text = UserStatics.username;
		}

		if(emailText != null){
			emailText.text = UserStatics.email;
		}
	}

	private void RequestHelpDetail(){
		if(!Validation.IsEmail(emailText.text)){
			Toast.Show (Localization.GetString("enter_valid_email","Enter a valid email"));
			return;
		}

		if(string.IsNullOrEmpty(contentText.text)){
			Toast.Show (Localization.GetString("enter_message","Enter message"));
			return;
		}

		SFS.CallExtension ("UserHelpRequest", SFSHandlers.UserHelpRequestData.OutObject(emailText.text,contentText.text), onGetRequestHelpDetail, onGetRequestHelpDetailFail);
		// Disabled only after the call is made, so a second click cannot send a duplicate while
		// one is pending.
		SendRequestDetail.interactable = false;
	}

	private void onGetRequestHelpDetail(SFSObject dataResponse){
		SendRequestDetail.interactable = true;
		Popup.Show (Localization.CommonStrings.successTitle, Localization.GetString("received_your_request_check_email","We have recieved your request, check your email inbox to proceed further"), Localization.CommonStrings.ok, Popup.Dismiss);
		// Only the message is cleared on success; the email stays for the next request.
		contentText.text = string.Empty;
	}

	private void onGetRequestHelpDetailFail(string error){
		SendRequestDetail.interactable = true;
		// The server's error string is used as the localization key, with the generic error
		// message as the fallback.
		Popup.Show (Localization.CommonStrings.errorTitle, Localization.GetString(error,Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
	}
}
