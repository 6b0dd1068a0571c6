/*
 * On start, registers a hidden loading process for one second, then, if a table name from the last
 * session is stored, asks whether to rejoin it. Yes requests a game start for that table, and both
 * answers dismiss the popup and clear the stored name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JoinLastTable : MonoBehaviour
{
    // Start is called before the first frame update
    IEnumerator Start()
    {
        LoadingIndicator.StaticInstance.AddProccess("JoinLastTable", "HIDDEN");
        yield return new WaitForSeconds(1f);
        LoadingIndicator.StaticInstance.RemoveProccess("JoinLastTable");

        if (!string.IsNullOrEmpty(UserStatics.lastTableOfLastSession))
        {
            Popup.Show(
                Localization.GetString("continue_last_session", "Continue Last Session?"),
                Localization.GetString("join_last_table", "Join Last Table") + ": " + UserStatics.lastTableOfLastSession + "?",
                Localization.CommonStrings.yes,
                JoinLastSessionTable,
                Localization.CommonStrings.no,
                DontJoinLastSessionTable);
        }
    }

    void JoinLastSessionTable()
    {
        Popup.Dismiss();

        bool isPrivateTable = false;
        // Names beginning with "PR" are flagged as private, e.g. "PR123" requests with
        // isPrivateTable true.
        if(UserStatics.lastTableOfLastSession[0].Equals('P') && UserStatics.lastTableOfLastSession[1].Equals('R'))
        {
            isPrivateTable = true;
        }

        GameRoom.RequestGameStart(new TableRequestData() { roomName = UserStatics.lastTableOfLastSession, isPrivateTable = isPrivateTable });
            // Cleared so that a later Start of this component finds no name and shows no prompt.
            UserStatics.lastTableOfLastSession = string.Empty;
    }

    void DontJoinLastSessionTable()
    {
        Popup.Dismiss();
        UserStatics.lastTableOfLastSession = string.Empty;
    }
}
