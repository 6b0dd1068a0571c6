/*
 * Fetches the player's tournament history from the server whenever the panel is activated and
 * fills three sections: a rotating card for upcoming registered tournaments, the best past result,
 * and the won/lost record. The reply is kept in data, and upcomingIndex picks which upcoming entry
 * is on screen. A coroutine advances that index every five seconds while the panel stays active.
 * Both the success and the failure reply restart the rotation, the failure with a history built
 * from an empty object. Unregistering pauses the rotation so the entry behind the popup cannot
 * change, then sends the request and reloads the history on success.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class MyTournaments : MonoBehaviour {

    public ServerConnection serverConnection;

    public Panel panel;
    public LoadingIndicator loadingIndicator;

    [Header("Upcoming")]
    public Panel upcomingPanel;
    public AnimationBase upcomingUpdateAnimation;
    public uString upcomingName;
    public uImage upcomingImage;
    public uDateTime upcomingLiveTime;
    public uDateTime upcomingRegEndTime;
    public uString upcomingEnrolled;
    public uNumber upcomingBuyIn;
    public Button unregisterButton;

    [Header("Best")]
    public Panel bestPanel;
    public uString bestName;
    public uImage bestImage;
    public uDateTime bestWinTime;
    public uNumber bestRank;
    public uNumber bestPrize;

    [Header("Record")]
    public Panel recordPanel;
    public uNumber won;
    public uNumber lost;
    public uNumber winRate;

    /// <summary>
    /// Last history reply; null until the first reply or failure arrives, and every section of
    /// UpdateView treats null as empty.
    /// </summary>
    private SFSHandlers.TournamentHistoryData data;
    /// <summary>
    /// Position, in the parallel current-tour arrays, of the upcoming entry on screen; -1 means no
    /// entry has been chosen yet.
    /// </summary>
    private int upcomingIndex;

    private void OnEnable() {
        panel.Activated += GetMyTournaments;
    }

    private void OnDisable() {
        panel.Activated -= GetMyTournaments;
    }

    /// <summary>
    /// Uses the connection component when one is assigned, otherwise the static SFS call; both send
    /// the reply to the same two handlers.
    /// </summary>
    private void GetMyTournaments() {
        if (serverConnection != null)
            serverConnection.SendMessageToServerAwaited("TournamentHistory", LobbyMain.room, SFSHandlers.TournamentHistoryData.OutObject(), OnGetMyTournaments, OnGetMyTournamentsFail);
        else
            SFS.CallExtension("TournamentHistory", SFSHandlers.TournamentHistoryData.OutObject(), OnGetMyTournaments, OnGetMyTournamentsFail);
        // The "gMyTour" indicator entry is removed by whichever reply handler runs.
        loadingIndicator.AddProccessSingle("gMyTour", "HIDDEN");
        // Redraws at once from the previous reply while the request is pending; before any reply,
        // data is null and each section is cleared.
        UpdateView();
    }

    /// <summary>
    /// upcomingIndex is set to -1 because UpdateView increments before reading, so the first pass shows entry
    /// 0. Stopping first keeps a single rotation running.
    /// </summary>
    private void OnGetMyTournaments(SFSObject dataObject) {
        loadingIndicator.RemoveProccess("gMyTour");
        data = new SFSHandlers.TournamentHistoryData(dataObject);
        upcomingIndex = -1;
        StopCoroutine("UpdateView_c");
        StartCoroutine("UpdateView_c");
    }

    private void OnGetMyTournamentsFail(string error) {
        loadingIndicator.RemoveProccess("gMyTour");
        // The rotation restarts on a history built from an empty SFSObject instead of keeping the
        // previous reply.
        data = new SFSHandlers.TournamentHistoryData(new SFSObject());
        upcomingIndex = -1;
        StopCoroutine("UpdateView_c");
        StartCoroutine("UpdateView_c");
        Toast.Show(Localization.CommonStrings.ErrorMessage(error));
    }

    private IEnumerator UpdateView_c() {
        while(panel.isActive) {
            if(upcomingUpdateAnimation != null) {
                upcomingUpdateAnimation.StopAnim();
                upcomingUpdateAnimation.StartAnim();
                // Waiting half the animation length swaps the content at the animation's midpoint.
                yield return new WaitForSeconds(upcomingUpdateAnimation.Duration / 2);
            }

            UpdateView();

            // With exactly one upcoming name there is nothing to rotate, so the loop ends after
            // showing it; it also ends once the panel is no longer active.
            if(data == null || data.currentTourName.Length == 1)
                yield break;
            else 
                yield return new WaitForSeconds(5f);
        }
    }

    private void UpdateView() {
        // upcomingIndex goes back to -1 so rotation restarts from entry 0 once entries appear.
        if(data == null || data.currentTourId.Length == 0) {
            upcomingIndex = -1;
            upcomingName.Value = "--";
            upcomingImage.url = string.Empty;
            upcomingLiveTime.stringValue = string.Empty;
            upcomingRegEndTime.stringValue = string.Empty;
            upcomingEnrolled.Value = "- / -";
            upcomingBuyIn.Value = 0;
            upcomingPanel.Deactivate();
        } else {
            upcomingIndex++;

            // The wrap also covers a list that shrank on reload while upcomingIndex pointed past its end.
            if(upcomingIndex >= data.currentTourId.Length || upcomingIndex < 0)
                upcomingIndex = 0;

            upcomingName.Value      = data.currentTourName[upcomingIndex];
            // The image name from the reply is appended to the base tournament image URL.
            upcomingImage.url       = GameStatics.BaseURLTournamentImages + data.currentTourImage1[upcomingIndex];
            upcomingLiveTime.stringValue    = data.currentTourStartTime[upcomingIndex];
            upcomingRegEndTime.stringValue  = data.currentTourRegEndTime[upcomingIndex];
            // Shows, for example, "12 / 50" from this entry's enrolled count and maximum player
            // count.
            upcomingEnrolled.Value  = string.Format("{0} / {1}", data.currentTourEnrolledPlayerCount[upcomingIndex], data.currentTourMaxAllowedPlayer[upcomingIndex]);
            upcomingBuyIn.Value     = data.currentTourBuyIn[upcomingIndex];
            upcomingPanel.Activate();
        }

        // A bestTourId of 0 means there is no best result to show.
        if(data == null || data.bestTourId == 0) {
            bestName.Value = string.Empty;
            bestWinTime.stringValue = string.Empty;
            bestRank.Value = 0;
            bestPrize.Value = 0;
            bestPanel.Deactivate();
        } else {
            bestName.Value          = data.bestTourName;
            bestImage.url           = GameStatics.BaseURLTournamentImages + data.bestTourImage1;
            bestWinTime.stringValue = data.bestTourPlayDate;
            bestRank.Value          = data.bestTourRank;
            bestPrize.Value         = data.bestTourPrize;
            bestPanel.Activate();
        }

        if(data == null || (data.wonTourCount == 0 && data.playedTourCount == 0)) {
            won.Value = 0;
            lost.Value = 0;
            winRate.Value = 0;
			recordPanel.Deactivate();
        } else {
            won.Value = data.wonTourCount;
            // Losses are derived rather than sent: with 3 won of 12 played this shows 9 lost and a
            // win rate of 3 * 100 / 12 = 25.
            lost.Value = data.playedTourCount - data.wonTourCount;
            winRate.Value = data.wonTourCount * 100f / data.playedTourCount;
            recordPanel.Activate();
        }
    }

    /// <summary>
    /// upcomingIndex must point into the current list. Stopping the rotation pins upcomingIndex to the entry the popup
    /// refers to until the user confirms or cancels.
    /// </summary>
    public void OnUnregisterButtonClick() {
        // Rejects a click made before any entry was shown (index -1) or after the list shrank
        // below the index.
        if(upcomingIndex >= 0 && upcomingIndex < data.currentTourId.Length) {
            StopCoroutine("UpdateView_c");
            Popup.Show(Localization.GetString("are_you_sure", "Are you sure?"), 
                       Localization.GetString("cancel_register_string", "Are you sure, cancel this registeration?"),
                       Localization.CommonStrings.yes, ConfirmUnregister, 
                       Localization.CommonStrings.no, CancelUnregister);
        } else {
            Toast.Show(Localization.CommonStrings.errorMessage);
        }
    }

    /// <summary>
    /// Uses the upcomingIndex that was pinned when the button was clicked. The button stays disabled until a
    /// reply or failure, which blocks repeat requests, and rotation resumes at once.
    /// </summary>
    public void ConfirmUnregister() {
        if(serverConnection != null)
            serverConnection.SendMessageToServerAwaited("RegisterUnregisterTournament", LobbyMain.room, SFSHandlers.RegisterUnregisterTournamentData.OutObject(data.currentTourId[upcomingIndex], false, false), OnUnregister, OnUnregisterFail);
        else
            SFS.CallExtension("RegisterUnregisterTournament", SFSHandlers.RegisterUnregisterTournamentData.OutObject(data.currentTourId[upcomingIndex], false, false), OnUnregister, OnUnregisterFail);
        unregisterButton.interactable = false;

        Popup.Dismiss();
        // Resumes rotation without resetting upcomingIndex, so the next UpdateView moves on from
        // the pinned entry.
        StartCoroutine("UpdateView_c");
    }

    public void CancelUnregister() {
        Popup.Dismiss();
        StartCoroutine("UpdateView_c");
    }

    private void OnUnregister(SFSObject obj) {
        unregisterButton.interactable = true;
        Toast.Show(Localization.GetString("registration_was_canceled_amount_refund_to_your_account", "Your registration was canceled. Amount will be refunded to your account"));
        // Requests the history again so the upcoming list shows the server's state after the
        // cancellation.
        GetMyTournaments();
    }

    /// <summary>
    /// Only re-enables the button; the history is not reloaded on failure.
    /// </summary>
    private void OnUnregisterFail(string obj) {
        unregisterButton.interactable = true;
        Toast.Show(Localization.CommonStrings.errorMessage);
    }
}
