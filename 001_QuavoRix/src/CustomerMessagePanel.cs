/*
 * Sends the user's typed help request to the server and reports the result in popups. Empty text
 * only shows a toast. Otherwise the user's email and the text go out as an awaited
 * "UserHelpRequest" to the last joined room. The send button stays disabled until the success or
 * the failure callback turns it back on, and only success clears the field.
 */
using Sfs2X.Entities.Data;
using SFSHandlers;
using UnityEngine;
using UnityEngine.UI;

public class CustomerMessagePanel : MonoBehaviour
{
    public ServerConnection serverConnection;

    public Panel panel;
    public Button sendButton;
    public UIInputField msgField;

    #region Init

    private void OnEnable()
    {
        panel.Activated += Panel_Activated; ;
        sendButton.onClick.AddListener(OnSendClick);
        // Turning the button back on here means that if the panel was disabled while a request was
        // pending, it does not come back with a dead button.
        sendButton.interactable = true;
    }

    private void OnDisable()
    {
        panel.Activated -= Panel_Activated; ;
        sendButton.onClick.RemoveListener(OnSendClick);
    }

    private void Panel_Activated()
    {

    }
    #endregion

    private void OnSendClick()
    {
        if (string.IsNullOrEmpty(msgField.text))
        {
            Toast.Show(Localization.GetString("enter_message"));
            return;
        }

        serverConnection.SendMessageToServerAwaited(
            "UserHelpRequest",
            serverConnection.lastJoinedRoom,
            UserHelpRequestData.OutObject(UserStatics.email, msgField.text),
            OnGetRequestHelpDetail,
            OnGetRequestHelpDetailFail);
        // Disabled right after sending so a second click cannot send a duplicate request. Both
        // response handlers turn it back on.
        sendButton.interactable = false;
    }

    #region Response
    private void OnGetRequestHelpDetail(SFSObject dataResponse)
    {
        sendButton.interactable = true;
        msgField.text = string.Empty;
        Popup.Show(Localization.CommonStrings.successTitle,
            Localization.GetString("received_your_request_check_email",
            "We have recieved your request, check your email inbox to proceed further"),
            Localization.CommonStrings.ok, Popup.Dismiss);
    }

    private void OnGetRequestHelpDetailFail(string error)
    {
        sendButton.interactable = true;
        // The server's error string is used as the localization key, with the common error message
        // as the second argument, as the fallback text is passed on the success popup.
        Popup.Show(Localization.CommonStrings.errorTitle,
            Localization.GetString(error, Localization.CommonStrings.errorMessage),
            Localization.CommonStrings.ok, Popup.Dismiss);
    }
    #endregion
}
