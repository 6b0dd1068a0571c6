using System.Linq;
using Tests;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TournamentNotifierTests
{
    // The room join's recent table shows the started popup (no join when entry is closed); the coming-soon popup shows its
    // countdown again; TournamentCommences joins the table (a tournament table request for the window); a cancellation pops up.
    [Fact]
    public void NotificationsShowPopupsAndCommencesAutoJoins()
    {
        GameRoomsManager.pendingRequests.Clear();
        Client.Start(GameStatics.lobbyScene);
        Client.Run("reply GetRecentTournamentTable {\"tournamentName\":\"Spring\",\"tourStartTime\":\"2031-05-01 18:00:00\",\"tourTableName\":\"Tour_11_1\",\"tourMsg\":\"closed\",\"tourEntryAllowed\":false}", "wait 1");
        var n = Object.FindObjectOfType<TournamentNotifier>();
        Assert.Equal(("Error", false), (n.title.Value, n.joinButton.gameObject.activeSelf));
        Client.Run("push TournamentNotification {\"tournamentName\":\"Night\",\"tourStartTime\":\"2031-05-02 20:00:00\"}", "wait 0.2");
        Assert.Equal(("Coming Soon!", true), (n.title.Value, n.popupTimer.gameObject.activeSelf));
        Client.Run("push TournamentCommences {\"tournamentName\":\"Night\",\"tourStartTime\":\"2031-05-02 20:00:00\",\"tourTableName\":\"Tour_12_3\"}", "wait 0.2");
        var r = GameRoomsManager.pendingRequests.Single();
        GameRoomsManager.pendingRequests.Clear();
        Assert.Equal(("Tour_12_3", true, true), (r.roomName, r.isTournamentTable, n.joinButton.gameObject.activeSelf));
        Client.Run("push RegisteredTournamentCalcelled {\"tournamentName\":\"Chip\"}", "wait 0.2");
        Assert.Equal(("Tournament Cancelled!", false), (Object.FindObjectOfType<Popup>().title.text, n.popup.gameObject.activeSelf));
    }
}
