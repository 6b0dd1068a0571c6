/*
 * Shows tournament popups driven by three server messages: a start notification with a countdown,
 * a started notice with an optional join button, and a cancellation notice with only an OK button.
 * The started and cancelled messages first close the shared popup so a stale countdown does not
 * stay open. The started path stores the table name in startedTournamentTable, and the join button
 * later passes it to TournamentLobby.JoinTournament, so the button acts on the most recent started
 * popup. Each kind of popup can be turned off through its show flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Logs;
using System;

public class TournamentNotifier : MonoBehaviour
{
    public ServerConnection serverConnection;

    public UIPopUp popup;
    public UITimeTicker popupTimer;

    public Text popupTitleText;
    public Text popupBodyText;
    public Text popupBodyTextRed;

    public uString title;
    public uString msg1;
    public uString msg2;

    public Button joinButton;

    public bool showStartNotification = true;
    public bool showStarted = true;
    public bool showCancelled = true;

    string startedTournamentTable = string.Empty;

    void OnEnable()
    {
        if (serverConnection != null)
        {
            serverConnection.ServerMessageReceived += ServerConnection_ServerMessageReceived;
        }
        else
        {
            SFS.ExtensionResponseReceived += SFS_ExtensionResponseReceived;
        }
        // joinButton and popupTimer are used without null checks, so both must be assigned, unlike
        // the three optional Text fields.
        joinButton.onClick.AddListener(OnJoinBtnClick);
    }

    void OnDisable()
    {
        if (serverConnection != null)
        {
            serverConnection.ServerMessageReceived -= ServerConnection_ServerMessageReceived;
        }
        else
        {
            SFS.ExtensionResponseReceived -= SFS_ExtensionResponseReceived;
        }
        joinButton.onClick.RemoveListener(OnJoinBtnClick);
    }

    private void ServerConnection_ServerMessageReceived(string cmd, string roomName, Sfs2X.Entities.Data.SFSObject dataObj)
    {
        SFS_ExtensionResponseReceived(cmd, dataObj);
    }

    void SFS_ExtensionResponseReceived(string cmd, SFSObject dataObj)
    {
        switch (cmd)
        {
            case "TournamentNotification":
                if (showStartNotification)
                {
                    ShowStartPopup(dataObj);
                }
                break;

            case "RegisteredTournamentCalcelled":
                // The popup is closed even when showCancelled is false, so an open countdown for
                // the cancelled tournament goes away either way.
                popup.Close(true);

                if (showCancelled)
                {
                    OnRegisteredTournamentCalcelled(dataObj);
                }
                break;

            case "TournamentCommences":
                popup.Close(true);
                if (showStarted)
                {
                    ShowStartedPopup(dataObj);
                }
                    break;
        }
    }

    //Handle tournament notification
    public void ShowStartPopup(SFSObject dataObj)
    {
        string tournamentName = dataObj.GetUtfStringSafe("tournamentName");
        string timeString = dataObj.GetUtfStringSafe("tourStartTime");

        System.DateTime startTime = DateTimeExt.ParseGMTToLocal(ref timeString);

        ShowStartPopup(tournamentName, startTime);
    }

    public void ShowStartPopup(string tournamentName, System.DateTime startTime)
    {
        Logs.Add.Info(string.Format("Show Tournament Start Popup: {0} {1}", tournamentName, startTime));

        title.Value = Localization.GetString("unity_coming_soon", "Coming Soon!");
        // The minutes are the gap from now to startTime, rounded by the "0" format: a start 12.6
        // minutes away shows 13, and a start that has already passed shows a negative number.
        msg1.Value = Localization.GetStringFormat("tournStartMsg", "Tournament {0} will start in {1} minutes", tournamentName, (startTime.Subtract(System.DateTime.Now).TotalMinutes.ToString("0")));
        msg2.Value = string.Empty;

        if (popupTitleText)
        {
            popupTitleText.text = title.Value;
        }

        if (popupBodyText)
        {
            popupBodyText.text = msg1.Value;
        }

        if (popupBodyTextRed)
        {
            popupBodyTextRed.text = msg2.Value;
        }

        popupTimer.gameObject.SetActive(true);
        popupTimer.countdown = true;
        popupTimer.StartClock(startTime);

        // The join button is hidden here, and only the started popup can show it, and then only
        // when entry is allowed.
        joinButton.gameObject.SetActive(false);

        popup.Open(true);
    }

    public void ShowStartedPopup(SFSObject dataObj)
    {
        string tournamentName = dataObj.GetUtfStringSafe("tournamentName");
        string timeString = dataObj.GetUtfStringSafe("tourStartTime");
        string tournamentTable = dataObj.GetUtfStringSafe("tourTableName");
        string message = dataObj.GetUtfStringSafe("tourMsg");
        bool entryAllowed = dataObj.GetBoolSafe("tourEntryAllowed");
        // A missing tourEntryAllowed key counts as allowed, so only an explicit false hides the
        // join button.
        if (!dataObj.ContainsKey("tourEntryAllowed"))
        {
            entryAllowed = true;
        }
        System.DateTime startTime = DateTimeExt.ParseGMTToLocal(ref timeString);

        ShowStartedPopup(tournamentName, tournamentTable, startTime, entryAllowed, message);
    }

    public void ShowStartedPopup(string tournamentName, string tableName, System.DateTime startTime, bool entryAllowed, string message)
    {
        Logs.Add.Info(string.Format("Show Tournament Started Popup: {0} {1}", tournamentName, startTime));

        // The table name is kept for OnJoinBtnClick; it is stored even when entry is not allowed,
        // but the button is then hidden.
        this.startedTournamentTable = tableName;

        if (entryAllowed)
        {
            title.Value = Localization.GetString("hurry_up", "Hurry Up!");
        }
        else
        {
            title.Value = Localization.CommonStrings.errorTitle;
        }
        msg1.Value = string.Format(Localization.GetString("tour_0_has_started", "Tournament {0} has started!"), tournamentName);
        // The server's message is passed as both the lookup key and the fallback text, following
        // the key-then-default pattern of the other calls.
        msg2.Value = Localization.GetString(message, message);

        if (popupTitleText)
        {
            popupTitleText.text = title.Value;
        }

        if (popupBodyText)
        {
            popupBodyText.text = msg1.Value;
        }

        if (popupBodyTextRed)
        {
            popupBodyTextRed.text = msg2.Value;
        }

        // The countdown belongs only to the start notification, so it is hidden here.
        popupTimer.gameObject.SetActive(false);

        joinButton.gameObject.SetActive(entryAllowed);

        popup.Open(true);
    }

    void OnJoinBtnClick()
    {
        popup.Close(true);

        // This goes through TournamentLobby's static instance, so a TournamentLobby must exist in
        // the scene for the join to run.
        TournamentLobby.JoinTournament(startedTournamentTable);
    }

    //Handling tournament cancellation
    void OnRegisteredTournamentCalcelled(SFSObject dataObj)
    {
        string tournamentName = dataObj.GetUtfStringSafe("tournamentName");

        // Uses the separate Popup dialog rather than the notifier's popup, which the message
        // handler has already closed.
        Popup.Show(Localization.GetString("tournament_cancelled", "Tournament Cancelled!"),
            string.Format(Localization.GetString("tournament_0_cancelled", "Tournament {0} has been cancelled. Your registration amount will be refunded to your account shortly."), tournamentName),
            Localization.CommonStrings.ok, () =>
            {
                Popup.Dismiss();
            });
    }
}
